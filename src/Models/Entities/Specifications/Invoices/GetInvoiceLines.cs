using FacturacionApi.Features.Invoices.InvoiceMainFeature.Queries.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoiceLines
    {
        public GetInvoiceLines()
        {
        }
    }
}
