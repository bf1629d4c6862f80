/*
 * Lists active payment details of one invoice, loading PayTypeEnterprise but not its PayTipe.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetPayTypeByInvoice : BaseSpecifications<PayInvoiceDetail>
    {
        public GetPayTypeByInvoice(int invoiceId) : base(x => x.InvoiceId == invoiceId && x.IsActive == true)
        {
            AddInclude(x => x.PayTypeEnterprise);
        }
    }
}
