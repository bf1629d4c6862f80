/*
 * One product in a request: id, quantity, price as double, purchase price and discount as decimal,
 * and a service flag.
 */
namespace FacturacionApi.Features.Invoices
{
    public class ProductRequestDTO
    {
        public int id { get; set; }
        public int quantity { get; set; }
        public double price { get; set; }
        public decimal purcharsePrice { get; set; }
        public decimal discount { get; set; }
        public bool isAService { get; set; }
    }
}
