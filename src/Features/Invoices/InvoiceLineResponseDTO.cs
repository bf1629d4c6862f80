/*
 * Builds one display line of an invoice from a stored InvoiceLine and its tax type. Quantity ×
 * Price is treated as a tax-inclusive amount, and the tax is backed out by dividing by tax.Rate;
 * Precio adds the per-unit discount back onto the stored price.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Features.Invoices

{
    public class InvoiceLineResponseDTO
    {
        public InvoiceLineResponseDTO(InvoiceLine line, TaxTypes tax)
        {
            ProductoNombre = line.ProductName;
            Cantidad = line.Quantity;
            Precio = line.Price + Math.Round(line.Discount/line.Quantity, 2);
            NombreImpuesto = tax.Name;
            SubTotal = decimal.Round(line.Quantity * line.Price, 2);
            // Example: Quantity 2, Price 57.50 and Rate 1.15 give 115.00, tax 115 − 100 = 15.00,
            // Total 115.00 and a SubTotal of 100.00.
            TotalImpuesto = decimal.Round(SubTotal - (SubTotal / tax.Rate), 2);
            Total = SubTotal;
            SubTotal = Total - TotalImpuesto;
            Discount = line.Discount;
        }
        public string ProductoNombre { get; set; }
        public int Cantidad { get; set; }
        public decimal Precio { get; set; }
        public decimal SubTotal { get; set; }
        public string NombreImpuesto { get; set; }
        public decimal TotalImpuesto { get; set; }
        public decimal Total { get; set; }
        public string Status { get; set; }
        public decimal Discount { get; set; }

    }
}
