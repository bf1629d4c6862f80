/*
 * Selects a warehouse's active invoices updated from the given date up to now, with customer and
 * lines loaded.
 */
using FacturacionApi.Features.Factorys;
using FacturacionApi.Models.Entities.Invoices;
namespace FacturacionApi.Models.Entities.Specifications.Dashboard
{
    public class GetInvoicesForDashboard : BaseSpecifications<Invoice>
    {
        /// <summary>
        /// DateTime.Now sits inside the expression, so the upper bound is read when the query runs,
        /// not when the specification is built.
        /// </summary>
        public GetInvoicesForDashboard(int wareHouseId, DateTime date):base(x=> x.WareHouseId == wareHouseId && x.IsActive == true && x.UpdateDate >= date && x.UpdateDate <= DateTime.Now)
        {
            AddInclude(p => p.Costumer);
            AddInclude(p => p.InvoiceLines);
        }
    }
}
