/*
 * Writes a log transaction and reports on logged entries, using the same request type as invoice
 * reports.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Invoices;

namespace FacturacionApi.Features.Logger
{
    public interface ILogger
    {
        Task<Response> CreateLogerTransaccion(LoggerDTO transaccion);
        Task<Response> GetReport(InvoiceReportRequest request);
    }
}
