/*
 * Builds the dashboard Response for the given user id.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Dashboard
{
    public interface IDashboardService
    {
        Task<Response> GetDashboard(string userId);
    }
}
