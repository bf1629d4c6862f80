/*
 * Lists an enterprise's active payment-type links with PayTipe loaded; filter and include equal
 * GetPayTypeEnterprise.
 */
namespace FacturacionApi.Models.Entities.Specifications.PayTypes
{
    public class GetPayTypesByEnterprise : BaseSpecifications<FacturacionApi.Models.Entities.Location.PayTypeEnterprise>
    {
        public GetPayTypesByEnterprise(int enterprise) : base(x=> x.EnterpriseId == enterprise && x.IsActive == true)
        {
            AddInclude(p => p.PayTipe);
        }
    }
}
