/*
 * Single invoice line with product, quantity, unit price, cost, discount and tax data. The
 * constructor works out how much tax is already included in the line's tax-inclusive price.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class InvoiceLine
    {

        public InvoiceLine()
        {

        }

        public InvoiceLine(int productId,string productName, int quantity, 
                           decimal price,int taxType,
                           decimal taxRate, decimal costPrice, decimal discount) {
            ProductId = productId;
            ProductName = productName;
            Quantity = quantity;
            Price = price;
            TaxTypesId = taxType;
            TaxRate = taxRate;
            CostPrice = costPrice;
            Discount = discount;

            // A rate of 1 means no tax, so the division is skipped and TaxTotal is 0.
            if (taxRate == 1)
            {
                TaxTotal = 0;
            }
            else
            {
                decimal taxlessPrice = price * quantity;

                // The rate is a multiplier and the price includes tax. For example, price 115,
                // quantity 2 and rate 1.15 give 230 - 230/1.15 = 30. A rate of 0 makes the decimal
                // division throw DivideByZeroException.
                TaxTotal = taxlessPrice - (taxlessPrice / taxRate);
            }
            
        }
        /// <summary>
        /// Unlike the other entities, this class does not inherit BaseClass and declares its own
        /// Id.
        /// </summary>
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Quantity { get; set; }
        public decimal Price { get; set; }
        public int TaxTypesId { get; set; }
        public TaxTypes TaxTypes { get; set; }
        public decimal TaxRate { get; set; }
        public decimal TaxTotal { get; set; }
        public decimal CostPrice { get; set; }
        public decimal Discount { get; set; }
    }
}
