
/*
 * A plain class with only an empty constructor; it defines no filter and is not a specification.
 */
namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetInvoiceLines
    {
        public GetInvoiceLines()
        {
        }
    }
}
