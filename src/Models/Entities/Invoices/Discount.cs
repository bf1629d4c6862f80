/*
 * Discount rule for a product in a warehouse, where DiscountAssigned is a percentage. Optional
 * limits are switched on by flags. HasDateRestriccion goes with InitialDate and FinalDate, and
 * HasQuantityRestriccion goes with MaxQuantities and ActualQuantity. IsGlobalDiscount is an extra
 * flag stored as given.
 */
using chat.Models.Entities;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Models.Entities.Location;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class Discount : BaseClass
    {


        /// <summary>
        /// This is the only constructor. Every field is copied from the arguments, Description
        /// repeats the name and the rule starts active.
        /// </summary>
        public Discount (string name, int wareHouseId,int productId, DateTime initialDate, DateTime finalDate, int maxQuantities, int actualQuantity,bool hasQuantityRestriccion,bool hasDateRestriccion, decimal discountAssigned, bool isGlobalDiscount)
        {
            WareHouseId = wareHouseId;
            ProductId = productId;
            InitialDate = initialDate;
            FinalDate = finalDate;
            MaxQuantities = maxQuantities;
            // ActualQuantity is taken from the caller rather than reset to zero, so a rule can be
            // created with units already counted.
            ActualQuantity = actualQuantity;
            HasQuantityRestriccion = hasQuantityRestriccion;
            HasDateRestriccion = hasDateRestriccion;
            DiscountAssigned = discountAssigned;
            Name = name;
            Description = Name;
            IsActive = true;
            IsGlobalDiscount = isGlobalDiscount;
        }

        
        public int WareHouseId { get; set; }        
        public WareHouse WareHouse { get; set; }        
        public int ProductId { get; set; }       
        public Models.Entities.Products Product { get; set; }
        public DateTime InitialDate { get; set; }
        public DateTime FinalDate { get; set; }
        public int MaxQuantities { get; set; }
        public int ActualQuantity { get; set; }
        public bool HasQuantityRestriccion { get; set; }
        public bool HasDateRestriccion { get; set; }
        /// <summary>
        /// DiscountDetail reads this as a percentage: it multiplies price by quantity by this value
        /// and divides by 100.
        /// </summary>
        public decimal DiscountAssigned { get; set; }
        public bool IsGlobalDiscount { get; set; }
    }
}
