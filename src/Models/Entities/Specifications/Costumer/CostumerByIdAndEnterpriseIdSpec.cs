/*
 * Matches the active link row for one customer in one enterprise; unlike the enterprise-wide
 * specification it includes no navigation.
 */
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Users;
namespace FacturacionApi.Models.Entities.Specifications.Costumer
{
    public class CostumerByIdAndEnterpriseIdSpec : BaseSpecifications<CostumersWithEnterpriseDetail>
    { 
        public CostumerByIdAndEnterpriseIdSpec(int costumerId,int enterpriseId):base(x=> x.EnterpriseId == enterpriseId && x.IsActive == true && x.CostumersId == costumerId)
        {

        }
    }
}
