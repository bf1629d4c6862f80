/*
 * Lists active discounts of one warehouse flagged IsGlobalDiscount, without loading Product as
 * GetAllDiscountByWareHouse does.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Discounts
{
    public class GetAllGlobalDiscounts : BaseSpecifications<Discount>
    {
        public GetAllGlobalDiscounts(int wareHouseId) : base(x => x.WareHouseId == wareHouseId && x.IsActive == true && x.IsGlobalDiscount == true)
        {
        }
    }
}
