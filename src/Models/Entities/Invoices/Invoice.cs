/*
 * Invoice header. It holds the SAR correlative number, the key of the InvoiceCorrelative range it
 * came from, the customer, warehouse and user, and its lines, payments and total discount. The
 * constructor fills these from the sale and chooses the invoice date. It uses the caller's date
 * string when that parses, and otherwise the current time in the given time zone. New invoices
 * start active, printable and with status Paid.
 */
using chat.Models.Entities;
using FacturacionApi.Features.Factorys;
using FacturacionApi.Features.Invoices;
using FacturacionApi.Features.SarCorrelative;
using FacturacionApi.Models.Entities.Users;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace FacturacionApi.Models.Entities.Invoices
{
    public class Invoice : BaseClass
    {

        public Invoice()
        {
        }

        public Invoice(int correlative, int correlativeId,
                       string sarNumber, int costumerId,
                       string name, IReadOnlyList<InvoiceLine> invoiceLines,
                       int wareHouseId, string PayMetodh, string? observations,
                       TimeZoneInfo tzi, decimal discount, string invoiceDate,
                        string userId, bool isSarLegalCorrelative) {
            Correlative = correlative;
            SarNumber = sarNumber;
            CostumerId = costumerId;
            InvoiceLines = invoiceLines;
            // Observations may be null, so Description can be null for invoices without notes.
            Description = observations;
            Name = name;
            InvoiceCorrelativeId = correlativeId;
            InvoiceTermOfPay = PayMetodh;
            IsActive = true;
            WareHouseId = wareHouseId;
            isPrintAvailable = true;
            TotalDiscount = discount;
            // A null or empty date string skips parsing and goes straight to the current time in
            // tzi.
            if (!String.IsNullOrEmpty(invoiceDate))
            {
                try
                {
                    // Convert.ToDateTime parses with the current culture and keeps the result as
                    // is, with no time-zone conversion. Any parse failure is caught and replaced
                    // by the current time in tzi.
                    UpdateDate = Convert.ToDateTime(invoiceDate);
                }
                catch (Exception)
                {

                    // On this path and the one below, tzi must not be null, or ConvertTime throws
                    // ArgumentNullException.
                    UpdateDate = TimeZoneInfo.ConvertTime(DateTime.Now, tzi);
                }
                
            }
            else
            {
                UpdateDate = TimeZoneInfo.ConvertTime(DateTime.Now, tzi);
            }
            
            UserId = userId;
            this.isSarLegalCorrelative = isSarLegalCorrelative;
        }
        
        /// <summary>
        /// Set to the server's local time and offset whenever an instance is created. It is
        /// separate from UpdateDate, which carries the invoice date chosen in the constructor.
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; } = DateTimeOffset.Now;    
        public int Correlative { get; set; }
        public string SarNumber { get; set; }
        public int CostumerId { get; set; }
        public Costumers Costumer { get; set; }
        public DateTime UpdateDate { get; set; }
        public int InvoiceCorrelativeId { get; set; }
        public InvoiceCorrelative InvoiceCorrelative { get; set; }
        public IReadOnlyList<InvoiceLine> InvoiceLines { get; set; }
        public IReadOnlyList<PayInvoiceDetail> PayInvoiceDetail { get; set; }
        public string InvoiceTermOfPay { get; set; }
        public int WareHouseId { get; set; }
        /// <summary>
        /// Defaults to Paid in both constructors.
        /// </summary>
        public InvoiceStatus Status { get; set; } = InvoiceStatus.Paid ; 

        public bool isPrintAvailable { get; set; }
        public decimal TotalDiscount { get; set; }

        public string UserId { get; set; }
        public bool isSarLegalCorrelative { get; set; }
    }


}
