/*
 * One report row holding a payment's name, its type and a decimal total.
 */
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;

namespace FacturacionApi.Features.Invoices.DTOS
{
    public class PayReportDTO
    {
        public string payName { get; set; }
        public decimal total { get; set; }
        public string payType { get; set; }
    }

}
