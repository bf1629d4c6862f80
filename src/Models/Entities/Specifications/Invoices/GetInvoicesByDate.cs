/*
 * Selects paid invoices created within an inclusive range of days, with no warehouse or user
 * condition.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoicesByDate : BaseSpecifications<Invoice>
    {
        public GetInvoicesByDate(DateTime initial, DateTime final):base(x=> x.CreatedDate.Date >= initial.Date && x.CreatedDate.Date <= final.Date && x.Status == InvoiceStatus.Paid)
        {
        }
    }
}
