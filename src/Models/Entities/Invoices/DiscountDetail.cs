/*
 * Discount applied to one product on an invoice. Its money amount is derived from a Discount
 * rule's percentage, the product price and the requested quantity.
 */
using chat.Models.Entities;
using FacturacionApi.Features.Invoices;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class DiscountDetail : BaseClass
    {
        public DiscountDetail ()
        {

        }

        public DiscountDetail(Discount discount, Models.Entities.Products product, ProductRequestDTO item) { 
            // The result is money, not a percent. For example, price 50, quantity 3 and a 10 rule
            // give 50*3*10/100 = 15.
            decimal total = (product.Price * item.quantity * discount.DiscountAssigned)/100;
            Name = discount.Name;
            Description = $"Por la compra de {item.quantity} unidades de {product.Name}";
            DiscountId = discount.Id;
            ProductId = product.Id;
            // Math.Round to 2 places uses banker's rounding, so 2.345 becomes 2.34 and 2.355
            // becomes 2.36.
            DiscountAssigned = Math.Round(total, 2);
            IsActive = true;
        }

        public int DiscountId { get; set; }
        public Discount Discount { get; set; }
        /// <summary>
        /// The constructor does not set InvoiceId, so it stays 0 unless it is assigned afterwards.
        /// </summary>
        public int InvoiceId { get; set; }
        public Invoice Invoice { get; set; }
        public int ProductId { get; set; }
        public Models.Entities.Products Product { get; set; }
        public decimal DiscountAssigned { get; set; }
    }
}
