/*
 * Finds the active customer-enterprise link rows of one enterprise and asks for each row's
 * Costumers navigation to be loaded.
 */
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Costumer
{
    public class CostumerByEnterpriseSpecification : BaseSpecifications<CostumersWithEnterpriseDetail>
    {
        public CostumerByEnterpriseSpecification(int enterpriseId) : base(x => x.EnterpriseId == enterpriseId && x.IsActive == true)
        {
            AddInclude(p => p.Costumers);
        }

    }
}
