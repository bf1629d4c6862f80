/*
 * Holds the parameters of an invoice report query: a date range, a user and two text filters, with
 * no validation.
 */
using System;

namespace FacturacionApi.Features.Invoices
{
    public class InvoiceReportRequest
    {
        public DateTime initialDate { get; set; }
        public DateTime finalDate { get; set; }
        public string userId { get; set; }
        public string userFilter { get; set; }
        public string warehouseFilter { get; set; }
    }
}
