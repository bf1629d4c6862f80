/*
 * Matches active discounts for a product in any warehouse; the Discounts version of this name also
 * requires a warehouse.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetDiscountByProductId : BaseSpecifications<Discount>
    {
        public GetDiscountByProductId(int productId) : base(x=> x.ProductId == productId && x.IsActive)
        {
        }
    }
}
