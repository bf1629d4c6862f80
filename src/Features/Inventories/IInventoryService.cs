/*
 * Records an inventory transaction, reporting success as a bool, and reads a product's kardex for
 * a user.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Inventories
{
    public interface IInventoryService
    {
        Task<bool> CreateInventoryTransaccion(InventoryTransaccionDTO transaccion, bool SaveChanges);
        Task<Response> GetKardexByProductId(string userId, int productId);
    }
}
