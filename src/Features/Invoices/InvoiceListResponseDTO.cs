/*
 * Shapes one stored invoice into a list row. The constructor reads the invoice, its InvoiceLines
 * and Costumer, and its payment details, and splits the payments into cash, credit and other
 * totals through GetPayDescription. It then derives the paid percentage from those totals.
 * Cancelled invoices (status Anulada) keep their row but have their amounts zeroed and their
 * customer name marked.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Features.Invoices
{
    public class InvoiceListResponseDTO
    {

        public InvoiceListResponseDTO()
        {

        }
        public InvoiceListResponseDTO(Models.Entities.Invoices.Invoice invoice, List<PayInvoiceDetail> payDetail,
            List<PayTypeResponse> list, string createdBy)
        {
            payEnterpriseResponse = list;
            var getPayInfo = GetPayDescription(payDetail);
            sarNumber = invoice.Name;
            invoiceId = invoice.Id;
            wareHouseId = invoice.WareHouseId;
            // The date text uses the current culture's short date and time formats of UpdateDate.
            date = invoice.UpdateDate.ToShortDateString() + " " + invoice.UpdateDate.ToShortTimeString();
            // Total is the sum of Quantity × Price over the lines; TotalDiscount is reported
            // separately in discount and is not subtracted here.
            total = getTotal(invoice.InvoiceLines.ToList());
            isPrintAvailable = true;
            // This must follow the total assignment above, since the percentage divides by total.
            payPercentaje = getPayPercentaje(getPayInfo, total);
            costumerName = invoice.Costumer.Name + " " + invoice.Costumer.MiddleName;
            payCash = getPayInfo.PayCash;
            payCredit = getPayInfo.PayCredit;
            payOthers = getPayInfo.PayOther;
            payObservations = invoice.Description;
            isActive = invoice.IsActive;
            totalTax = getTotalTax(invoice.InvoiceLines.ToList())  ;
            discount = invoice.TotalDiscount;
            // Cancelled invoices zero every amount, but discount and isActive keep their stored
            // values.
            if(invoice.Status == InvoiceStatus.Anulada)
            {
                payPercentaje = decimal.Zero;
                payCash = decimal.Zero;
                payCredit= decimal.Zero;
                payOthers= decimal.Zero;
                total = decimal.Zero;
                totalTax = decimal.Zero;
                costumerName += " (Fac. Anulada)";
            }
            
            CreatedBy = createdBy;
       

        }

        /// <summary>
        /// Buckets payments by comparing Description with PayMethod.Cash and PayMethod.Credit; any
        /// other description, including null, is summed into the other bucket.
        /// </summary>
        public PayDescription GetPayDescription(List<PayInvoiceDetail> pay)
        {
            PayDescription payDescription = new PayDescription();
            decimal cash = 0m;
            decimal credit = 0m; 
            decimal others = 0m;
            foreach (var item in pay)
            {
                if(item.Description == PayMethod.Cash)
                {
                    cash += item.Total;
                }
                else if(item.Description == PayMethod.Credit)
                {
                    credit += item.Total;
                }
                else
                {
                    others += item.Total;
                }
            }
            payDescription.PayCash = cash;
            payDescription.PayCredit = credit;
            payDescription.PayOther= others;

            return payDescription;

        }
        /// <summary>
        /// Counts cash plus other payments as paid and leaves credit out. For example, cash 60,
        /// other 20 and credit 20 on a total of 100 give 80.00. A zero total returns 0 instead of
        /// dividing.
        /// </summary>
        public decimal getPayPercentaje(PayDescription pay, decimal total)
        {
            var efectivo = pay.PayCash + pay.PayOther;
            if (total == 0m)
                return 0m;
            return Math.Round((efectivo/total)*100m, 2);
        }

        public decimal getTotal(List<InvoiceLine> lines)
        {
            return lines.Sum(x => x.Quantity * x.Price);
        }
        public decimal getTotalTax(List<InvoiceLine> lines)
        {
            // Sums each line's stored TaxTotal rather than recomputing tax from the rate.
            return lines.Sum(x => x.TaxTotal);
        }

        public string sarNumber { get; set; }
        public int invoiceId { get; set; }
        public int wareHouseId { get; set; }
        public string date { get; set; }
        public string costumerName { get; set; }
        public decimal totalTax { get; set; }
        public decimal total { get; set; }
        public bool isPrintAvailable { get; set; }
        public decimal payCash { get; set; }
        public decimal payCredit { get; set; }
        public decimal payOthers { get; set; }
        public string payObservations { get; set; }
        public decimal payPercentaje{ get; set; }
        public bool isActive { get; set; }
        public decimal discount { get; set; }
        public List<PayTypeResponse> payEnterpriseResponse { get; set; }
        public string CreatedBy { get; set; }
    }


    /// <summary>
    /// Per-method payment sums produced by GetPayDescription.
    /// </summary>
    public class PayDescription
    {
        public decimal PayCash { get; set; }
        public decimal PayCredit { get; set; }
        public decimal PayOther { get; set; }
    }
}
