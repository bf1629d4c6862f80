/*
 * Holds the input for creating an invoice: a customer number, three payment amounts, product
 * lines, optional payment details and two delivery flags, with no behaviour of its own.
 */
using System.Collections.Generic;
using System.Net.Mail;

namespace FacturacionApi.Features.Invoices
{
    public class InvoiceRequest 
    {
        public string userId {  get; set; }
        public int costumerRTN { get; set; }
        public decimal payCash { get; set; }
        public decimal payCredit { get; set; }
        public decimal payOther { get; set; }
        public string observations { get; set; }
        public List<ProductRequestDTO> productsList { get; set; }
        public List<invoicePayDetailDTO>? invoicePayDetail { get; set; }
        public bool SendMail { get; set; }
        public bool Print { get; set; }
        /// <summary>
        /// The date is kept as nullable text, so any parsing or fallback when it is absent happens
        /// outside this class.
        /// </summary>
        public string? InvoiceDate { get; set; }
        
    }
}
