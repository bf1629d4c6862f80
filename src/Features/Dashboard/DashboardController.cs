/*
 * Exposes one authorized GET endpoint, api/Dashboard/GetDashboard, which passes the userId query
 * value to the dashboard service and returns its Response unchanged.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FacturacionApi.Features.Dashboard
{
    [Route("api/[controller]")]
    [ApiController]
    public class DashboardController : ControllerBase
    {
        private readonly IDashboardService _dashboardService;
        public DashboardController(IDashboardService dashboardService)
        {
            _dashboardService = dashboardService;
        }

        /// <summary>
        /// Callers must be authenticated, but the userId is still bound from the query string and
        /// not read from the token's claims.
        /// </summary>
        [Authorize]
        [HttpGet("GetDashboard")]
        public async Task<Response> GetInvoicesByWareHouse(string userId)
        {
            var response = await _dashboardService.GetDashboard(userId);
            return response;
        }


    }
}
