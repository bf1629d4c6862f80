/*
 * Matches active permission details by email alone, with no enterprise or warehouse condition.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserPermisionDetailByEmail : BaseSpecifications<UserPermisionDetail>
    {
        public GetUserPermisionDetailByEmail(string email) : base(x => x.Email == email && x.IsActive == true)
        {

        }
    }
}
