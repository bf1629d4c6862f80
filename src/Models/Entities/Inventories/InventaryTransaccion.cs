/*
 * Inventory movement for one product, recorded as either a credit or a debit quantity at a given
 * Price. InventaryTypes holds the two type codes that the constructor compares against to choose
 * which quantity to keep.
 */
using chat.Models.Entities;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Inventories
{
    public class InventaryTransaccion : BaseClass
    {


        public InventaryTransaccion() { 
        
        }

        public InventaryTransaccion(int productId, decimal price, int credit, int debit, int type, string name, string description) { 
            ProductId = productId;
            Price = price;
            Type = type;
            TransaccionDate = DateTime.Now;
            IsActive = true;
            Name = name;
            Description = description;
            // Only the quantity that matches the type is kept, and the other is set to 0. For a
            // type matching neither code, both stay at their default of 0. For example, type 2
            // with credit 5 stores Credit 0 and Debit 0.
            if (type == InventaryTypes.CreditType)
            {
                Credit = credit;
                Debit = 0;
            }
            else if (type == InventaryTypes.DebitType) {
                Debit = debit;
                Credit = 0;
            }
        }
        public int ProductId { get; set; }
        public Models.Entities.Products Product { get; set; }
        public decimal Price { get; set; }
        public int Credit { get; set; }
        public int Debit { get; set; }
        public int Type { get; set; }
        public DateTime TransaccionDate { get; set; }

    }

    public static class InventaryTypes
    {
        /// <summary>
        /// These are mutable static fields, not constants, so the constructor compares against
        /// whatever values they hold at that moment.
        /// </summary>
        public static int CreditType = 0;
        public static int DebitType = 1;
    }
}
