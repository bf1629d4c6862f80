/*
 * Matches active account catalog entries whose Code equals the given number.
 */
using FacturacionApi.Models.Entities.Accounting;

namespace FacturacionApi.Models.Entities.Specifications.Accounting
{
    public class GetAccountingByCode : BaseSpecifications<AccountCatalog>
    {
        public GetAccountingByCode(int code) : base(x => x.Code == code && x.IsActive == true)
        {

        }
    }
}
