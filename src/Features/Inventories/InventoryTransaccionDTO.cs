/*
 * Carries the data for one inventory movement and defines the movement type names that GetKardex
 * matches against transaction names.
 */
using Microsoft.AspNetCore.Components.Routing;

namespace FacturacionApi.Features.Inventories
{
    public class InventoryTransaccionDTO
    {
        /// <summary>
        /// The type parameter comes before credit and debit. A null or empty description falls back
        /// to name.
        /// </summary>
        public InventoryTransaccionDTO(int productId, decimal price,int type, int credit, int debit, string name, string description)
        {
            this.productId = productId;
            this.price = price;
            this.type = type;
            Credit = credit;
            Debit = debit;
            this.name = name;
            if (string.IsNullOrEmpty(description))
                Description = name;
            else
                Description = description;
        }

        public int productId { get; set; }
        public decimal price { get; set; }
        public int type { get; set; }
        public int Credit { get; set; }
        public int Debit { get; set; }
        public string name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Transfer has no matching branch in GetKardex, so transfer movements add no kardex row.
    /// </summary>
    public static class InventoryTransaccions
    {
        public static string Sale = "Sale";
        public static string Buy = "Buy";
        public static string AdjustmentAdd = "AdjustmentAdd";
        public static string AdjustmentReduce = "AdjustmentReduce";
        public static string InvoiceRevert = "InvoiceRevert";
        public static string Transafer = "Transfer";
    }
}
