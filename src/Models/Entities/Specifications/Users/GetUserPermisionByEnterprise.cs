/*
 * Matches an email's active permission details in one enterprise, in any warehouse since
 * WareHouseId is not compared.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserPermisionByEnterprise : BaseSpecifications<UserPermisionDetail>
    {
        public GetUserPermisionByEnterprise(int enterprise, string email) : base(x => x.EnterpriseId == enterprise && x.Email == email && x.IsActive == true)
        {

        }
    }
}
