/*
 * Matches active permission details whose UserId equals the given identifier, in any enterprise or
 * warehouse.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserPermisionDetailByUniqueIdentifiquer : BaseSpecifications<UserPermisionDetail>
    {
        public GetUserPermisionDetailByUniqueIdentifiquer(string uniqueId) : base(x => x.UserId == uniqueId && x.IsActive == true)
        {

        }
    }
}
