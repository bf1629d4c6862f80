/*
 * Lists every active user permission detail of one warehouse, whatever the user or email.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserPermisionsByWareHouse : BaseSpecifications<UserPermisionDetail>
    {
        public GetUserPermisionsByWareHouse(int wareHouse) : base(x => x.WareHouseId == wareHouse && x.IsActive == true)
        {

        }

    }
}
