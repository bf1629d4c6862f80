/*
 * Matches customers by exact Name with no IsActive or enterprise condition, so inactive records
 * match too.
 */
using FacturacionApi.Models.Entities.Specifications;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Costumer
{
    public class CostumerByNameSpec : BaseSpecifications<Costumers>
    {
        public CostumerByNameSpec(string name):base(x=>x.Name == name)
        {

        }
    }
}
