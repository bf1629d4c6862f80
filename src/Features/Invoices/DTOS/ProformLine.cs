/*
 * One proforma line: id, product code, integer quantity, price, line total and discount, all
 * amounts decimal.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Features.Invoices.DTOS
{
    public class ProformLine
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Total { get; set; }
        public decimal Discount { get; set; }
    }
}
