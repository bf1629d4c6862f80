/*
 * Lists one user's invoices in a warehouse within an inclusive UpdateDate day range, of any status
 * or IsActive value, with customer and lines loaded.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoicesByWareHouse : BaseSpecifications<Invoice>
    {
        public GetInvoicesByWareHouse(int wareHouseId, DateTime initial, DateTime final,string userId):base(x=> x.WareHouseId == wareHouseId && x.UpdateDate.Date >= initial.Date && x.UpdateDate.Date <= final.Date && x.UserId == userId)
        {
            AddInclude(p=>p.Costumer);
            AddInclude(p=>p.InvoiceLines);
        }
    }
}
