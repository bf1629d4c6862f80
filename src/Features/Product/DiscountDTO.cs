/*
 * Carries a product discount: its Name, Total, product and user ids, and date and quantity limits
 * that the two Has flags turn on. A global flag sits next to ProductId, and nothing here ties the
 * two together.
 */
using FacturacionApi.Features.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FacturacionApi.Features.Product
{
    public class DiscountDTO
    {  
        public DateTime FinalDate { get; set; }
        public bool HasDateRestriction { get; set; }
        public bool HasQuantityRestriction { get; set; }
        public DateTime InitialDate { get; set; }
        public int MaxQuantities { get; set; }
        public string Name { get; set; }
        public string ProductId { get; set; }
        /// <summary>
        /// ProductName is the only nullable string here; the others are declared non-nullable.
        /// </summary>
        public string? ProductName { get; set; }
        public string UserId { get; set; }     
        public decimal Total { get; set; }
        public int Id { get; set; }
        public bool isGlobalDiscount { get; set; }
    }
}
