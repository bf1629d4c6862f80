/*
 * Selects every active proforma invoice header, with no further filter, and loads its ProformLine
 * navigation.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoiceProformSpec : BaseSpecifications<InvoiceProformHeader>
    {
        public GetInvoiceProformSpec():base(x=> x.IsActive)
        {
            AddInclude(p => p.ProformLine);
        }
    }
}
