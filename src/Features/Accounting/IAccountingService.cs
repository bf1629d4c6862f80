/*
 * Contract for recording an accounting transaction against an account and warehouse, returning a
 * Response.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Accounting
{
    public interface IAccountingService
    {
        Task<Response> AddTransaccion(int Account, int total, int WareHouse, int type, string Message);
    }

}
