/*
 * Proforma line that stores the code, quantity, unit price, discount and total exactly as passed.
 * The constructor computes nothing, so the caller must work out Total before building the line.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class InvoiceProformLine : BaseClass
    {


        public InvoiceProformLine()
        {
            
        }

        public InvoiceProformLine(string name,string code,int quantity,decimal price, decimal total, decimal discount) {
            Name = name;
            Description = name;
            Code = code;
            Quantity = quantity;
            Price = price;
            Total = total;
            Discount = discount;
            IsActive = true;
        }
        public string Code { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public decimal Total { get; set; }
        public decimal Discount { get; set; }

    }
}
