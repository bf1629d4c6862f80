/*
 * Shapes a tax report: detailed rows per invoiced product with its tax, plus a summary per tax
 * name with base amount and tax total.
 */
namespace FacturacionApi.Features.Invoices
{
    public class TaxHeaderInformation
    {
        public List<TaxReport> taxReport { get; set; }
        public List<TaxResumeInformation> taxResume { get; set; }
    }
    /// <summary>
    /// invoiceDate is a string rather than a DateTime, and quantity is an integer while all amounts
    /// are decimal.
    /// </summary>
    public class TaxReport
    {
        public string invoiceDate { get; set; }
        public string invoiceNumber { get; set; }
        public string productName { get; set; }
        public string taxName { get; set; }
        public int quantity { get; set; }
        public decimal price { get; set; }
        public decimal totalProduct { get; set; }
        public decimal taxTotal { get; set; }

    }
    public class TaxResumeInformation
    {
        public string name { get; set; }
        public decimal baseTax { get; set; }
        public decimal taxTotal { get; set; }
    }
}
