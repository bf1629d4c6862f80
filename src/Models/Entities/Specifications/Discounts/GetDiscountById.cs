/*
 * Matches an active discount by Id only if it belongs to the given warehouse; another warehouse's
 * id yields nothing.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Discounts
{
    public class GetDiscountById : BaseSpecifications<Discount>
    {
        public GetDiscountById(int wareHouseId, int id) : base(x=> x.WareHouseId == wareHouseId && x.Id == id && x.IsActive == true)
        {


        }
    }
}
