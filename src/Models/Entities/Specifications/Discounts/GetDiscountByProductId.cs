/*
 * Matches active discounts for one product within one warehouse; nothing in the filter limits this
 * to a single row.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Discounts
{
    public class GetDiscountByProductId : BaseSpecifications<Discount>
    {
        public GetDiscountByProductId(int wareHouseId,int productId) : base(x=> x.WareHouseId == wareHouseId && x.ProductId == productId && x.IsActive == true)
        {
        }
    }
}
