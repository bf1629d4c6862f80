/*
 * Matches active inventory transactions for one product, with no other condition in the filter.
 */
namespace FacturacionApi.Models.Entities.Specifications.Inventory
{
    public class GetInventoryTransaccionByProductId : BaseSpecifications<Inventories.InventaryTransaccion>
    {
        public GetInventoryTransaccionByProductId(int productId) : base(x => x.ProductId == productId && x.IsActive == true)
        {
        }
    }
}
