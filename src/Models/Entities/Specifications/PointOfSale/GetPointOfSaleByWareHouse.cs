/*
 * Lists the active points of sale belonging to one warehouse, with no related data loaded.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.PointOfSale
{
    public class GetPointOfSaleByWareHouse : BaseSpecifications<FacturacionApi.Models.Entities.Invoices.PointOfSale>
    {
        public GetPointOfSaleByWareHouse(int WareHouse) : base(x => x.WareHouseId == WareHouse && x.IsActive == true)
        {

        }
    }
}
