/*
 * Lists a user's active payment details in one warehouse between two instants, loading the payment
 * type through PayTypeEnterprise.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetPayByUserWareHouse : BaseSpecifications<PayInvoiceDetail>
    {
        /// <summary>
        /// Date is compared as a full timestamp, not .Date, so a final value at midnight leaves out
        /// later payments that day.
        /// </summary>
        public GetPayByUserWareHouse(int wareHouse,string userId, DateTime initial,DateTime final) : base(x => x.WareHouseId == wareHouse && x.UserId == userId && x.Date >= initial && x.Date <= final && x.IsActive == true)
        {
            AddInclude(x => x.PayTypeEnterprise.PayTipe);
        }
    }
}
