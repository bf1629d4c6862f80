/*
 * Shapes the dashboard totals, plus a flat list of sold lines. Each line keeps the invoice's
 * UpdateTime for sorting and a short-date string for display.
 */
using FacturacionApi.Features.Invoices;

namespace FacturacionApi.Features.Dashboard
{
    public class DashboardResponseDTO
    {
        
        public int invoicesCount { get; set; }
        public decimal totalTax { get; set; }
        public decimal totalPay { get; set; }
        public decimal estimatedProfit { get; set; }
        public List<recentProducts> recentProducts { get; set; }
    }
    public class recentProducts
    {
        public string ProductName { get; set; }
        public decimal Price { get; set; }
        public int Quantity { get; set; }
        public DateTime UpdateTime { get; set; }
        public string Date { get; set; }
    }
}
