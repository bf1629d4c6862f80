/*
 * Lists active discounts of one warehouse, global or not, and asks for each discount's Product to
 * be loaded.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Discounts
{
    public class GetAllDiscountByWareHouse : BaseSpecifications<Discount>
    {
        public GetAllDiscountByWareHouse(int wareHouseId) : base(x => x.WareHouseId == wareHouseId && x.IsActive == true)
        {
            AddInclude(p => p.Product);
        }
    }
}
