/*
 * Request to change an invoice's payments, identified by invoice id, with a description, user id
 * and payment list.
 */
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;

namespace FacturacionApi.Features.Invoices.DTOS
{
    public class PayUpdate
    {
        public int invoiceId { get; set; }
        public string description { get; set; }
        public string userId { get; set; }

        public List<PayTypeResponse> payEnterpriseResponse { get; set; }
    }
}
