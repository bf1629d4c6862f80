/*
 * Holds one role name; Register matches RoleName against the requested role.
 */
using FacturacionApi.Features.Common;
namespace FacturacionApi.Features.Common
{
    public class UserRoles
    {
        public string RoleName { get; set; }
    }
}
