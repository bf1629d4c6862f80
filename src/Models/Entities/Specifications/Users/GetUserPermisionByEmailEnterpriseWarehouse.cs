/*
 * Matches active permission details for an email in one enterprise and one warehouse; all three
 * values must match.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Users
{
    public class GetUserPermisionByEmailEnterpriseWarehouse : BaseSpecifications<UserPermisionDetail>
    {
        public GetUserPermisionByEmailEnterpriseWarehouse(int enterprise, string email, int wareHose) : base(x => x.EnterpriseId == enterprise && x.Email == email && x.WareHouseId == wareHose && x.IsActive == true)
        {

        }

    }
}
