/*
 * Adds suppliers and reads supplier values or the suppliers of the user's enterprise.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Supplier
{
    public interface ISupplierService
    {
        Task<Response> AddSupplier(SupplierDTO request);
        Task<Response> GetSupplierValues(string userId);
        Task<Response> GetSuppliersByEnterprise(string userId);
    }
}
