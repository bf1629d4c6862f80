/*
 * Matches customers by exact RTN, regardless of IsActive or enterprise.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Costumer
{
    public class CostumerByRTN : BaseSpecifications<Costumers>
    {
        public CostumerByRTN(string rtn) : base(x => x.RTN == rtn)
        {

        }
    }
}
