/*
 * Selects paid invoices of one warehouse created within a range of days, loading their lines.
 */
using FacturacionApi.Models.Entities.Invoices;

namespace FacturacionApi.Models.Entities.Specifications.Invoices
{
    public class GetByWarehoseAndDate : BaseSpecifications<Invoice>
    {
        /// <summary>
        /// Comparing .Date on both sides makes the range whole inclusive days: an invoice created
        /// late on the final day still matches.
        /// </summary>
        public GetByWarehoseAndDate(int wareHouseId, DateTime initialDate, DateTime finalDate) : base(x => x.WareHouseId == wareHouseId && x.CreatedDate.Date >= initialDate.Date && x.CreatedDate.Date <= finalDate.Date && x.Status == InvoiceStatus.Paid)
        {
            AddInclude(p => p.InvoiceLines);
        }
    }
}
