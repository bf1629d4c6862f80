/*
 * Carries one payment line of an invoice request; VerifyIfPayIsCorrect matches its id against the
 * enterprise's pay types and sums its total.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Invoices
{
    public class invoicePayDetailDTO
    {
        public int id { get; set; }
        public decimal value { get; set; }
        public decimal total { get; set; }
    }
}
