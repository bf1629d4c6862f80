/*
 * Payment applied to an invoice: an amount paid through one PayTypeEnterprise payment type, with
 * the user, notes, warehouse and a timestamp. One constructor builds it from separate values and
 * the other from an invoicePayDetailDTO. The DTO's total and id supply Total and
 * PayTypeEnterpriseId. Both constructors put the payment method text in Description and take Date
 * from ClockFactory.CreateActualDateTime.
 */
using chat.Models.Entities;
using FacturacionApi.Features.Factorys;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Models.Entities.Location;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class PayInvoiceDetail : BaseClass
    {


        public PayInvoiceDetail()
        {

        }

        /// <summary>
        /// payEnterpriseId is the PayTypeEnterprise key, and invoiceId links the payment to its
        /// invoice.
        /// </summary>
        public PayInvoiceDetail(int invoiceId, int payEnterpriseId, string name, string payMethod, decimal total, string userId, string notes,int warehouseId) {
            InvoiceId = invoiceId;
            PayTypeEnterpriseId = payEnterpriseId;
            Name = name;
            Description = payMethod;
            Total = total;
            IsActive = true;
            UserId = userId;
            Notes = notes;
            Date = ClockFactory.CreateActualDateTime();
            WareHouseId = warehouseId;
        }

        /// <summary>
        /// The amount and the payment type key come from the DTO, so the caller supplies only the
        /// invoice, user and warehouse details.
        /// </summary>
        public PayInvoiceDetail(invoicePayDetailDTO payDetail, string name,int invoiceId, string payMethod, string userId, string notes, int wareHouseId) { 
            Total = payDetail.total;
            InvoiceId = invoiceId;
            PayTypeEnterpriseId = payDetail.id;
            Name = name;
            Description = payMethod;
            IsActive = true;
            UserId = userId;
            Notes = notes;
            Date = ClockFactory.CreateActualDateTime();
            WareHouseId = wareHouseId;
        }

        public decimal Total { get; set; }



        /// <summary>
        /// ForeignKey on the key property names the Invoice navigation it belongs to.
        /// </summary>
        [ForeignKey("Invoice")]
        public int InvoiceId { get; set; }
        /// <summary>
        /// Invoice's PayInvoiceDetail list is the other side of this relation.
        /// </summary>
        public Invoice Invoice { get; set; }

        
        public int PayTypeEnterpriseId { get; set; }
        public PayTypeEnterprise PayTypeEnterprise { get; set; }
        public string UserId { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }
        public int WareHouseId { get; set; }



    }
}
