/*
 * Lists active permission detail rows of an enterprise; a user appears once per matching row.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUsersByEnterprise : BaseSpecifications<UserPermisionDetail>
    {
        public GetUsersByEnterprise(int enterprise) : base(x => x.EnterpriseId == enterprise && x.IsActive == true)
        {

        }
    }
}
