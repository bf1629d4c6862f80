/*
 * Like GetInvoicesByWareHouse but without the UserId condition, so every user's invoices in the
 * warehouse within the UpdateDate day range match.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoicesByWareHouseAdmin : BaseSpecifications<Invoice>
    {
        public GetInvoicesByWareHouseAdmin(int wareHouseId, DateTime initial, DateTime final) : base(x => x.WareHouseId == wareHouseId && x.UpdateDate.Date >= initial.Date && x.UpdateDate.Date <= final.Date)
        {
            AddInclude(p => p.Costumer);
            AddInclude(p => p.InvoiceLines);
        }
    }
}
