/*
 * Selects active invoice correlatives by warehouse id alone; the filter has no enterprise
 * condition.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Correlative
{
    public class GetCorrelativeByWarehouseAndEnterprise : BaseSpecifications<InvoiceCorrelative>
    { 
        public GetCorrelativeByWarehouseAndEnterprise(int WareHouse): base(x=> x.WareHouseId == WareHouse && x.IsActive == true)
        {

        }

    }
}
