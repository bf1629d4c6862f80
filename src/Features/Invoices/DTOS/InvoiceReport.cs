/*
 * Pairs invoice rows with per-payment totals for one report.
 */
namespace FacturacionApi.Features.Invoices.DTOS
{
    public class InvoiceReport
    {
        public List<InvoiceListResponseDTO> Invoices { get; set; }
        public List<PayReportDTO> Pays { get; set; }
    }
}
