/*
 * Carries a supplier purchase: supplier id, date and reference, plus one line per product with a
 * decimal quantity, purchase price and tax id.
 */
namespace FacturacionApi.Features.Inventories
{
    public class BuyDto
    {
        public int SupplierId { get; set; }
        public DateTime BuyDate { get; set; }
        public string Reference { get; set; }
        public List<ProductBuyLine> ProductLine { get; set; }
    }

    public class ProductBuyLine
    {
        public int ProductId { get; set; }
        public decimal Quantity { get; set; }
        public decimal PurchasePrice { get; set; }
        public int TaxId { get; set; }
    }
}
