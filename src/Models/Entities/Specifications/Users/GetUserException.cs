/*
 * Matches a user's active permission exceptions in one warehouse, by UserId and the WareHouse
 * number.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserException : BaseSpecifications<PermisionExceptionDetail>
    {
        public GetUserException(string userId, int wareHose) : base(x =>  x.UserId == userId && x.WareHouse == wareHose && x.IsActive == true)
        {

        }

    }
}
