/*
 * Lists an enterprise's active payment-type links with PayTipe loaded; filter and include equal
 * GetPayTypesByEnterprise.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Models.Entities.Specifications.Enterprise
{
    public class GetPayTypeEnterprise : BaseSpecifications<PayTypeEnterprise>
    {
        public GetPayTypeEnterprise(int enterprise) : base(x => x.EnterpriseId == enterprise && x.IsActive == true)
        {
            AddInclude(p => p.PayTipe);
        }
    }
}
