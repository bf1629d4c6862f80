/*
 * Fetches an invoice by Id within one warehouse, ignoring IsActive, and loads its customer and
 * invoice lines.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetByIdAndWareHouse : BaseSpecifications<Invoice>
    {
        public GetByIdAndWareHouse(int id,int wareHouseId) : base(x=> x.WareHouseId == wareHouseId && x.Id == id)
        { 
            AddInclude(p=>p.Costumer);
            AddInclude(p=>p.InvoiceLines);
        }
    }
}
