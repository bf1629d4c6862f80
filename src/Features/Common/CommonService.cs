/*
 * Provides shared helpers for role checks and for loading a user's permission detail through the
 * token service. The role-list builders each return a new list, which callers pass to
 * VerifyIfUserHasThisAccess together with the caller's role name.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Models.Entities.Users;
using System.Security.Claims;
using System.Security.Principal;

namespace FacturacionApi.Features.Common
{
    public class CommonService : IComonService
    {
        public readonly ITokenService _tokenService;

        public CommonService(ITokenService tokenService)
        {
            _tokenService = tokenService;
        }

        /// <summary>
        /// Access is granted when any entry's RoleName equals userRol exactly, using case-sensitive
        /// string equality, and success is shown by an empty Message. For example, checking
        /// Roles.Vendedor against GetSuperAdminAndAdminRole() returns the permission-denied
        /// message.
        /// </summary>
        public Response VerifyIfUserHasThisAccess(List<UserRoles> Roles,string userRol)
        {
            var find = Roles.Find(x => x.RoleName == userRol);
            if (find == null)
            {
                return new Response { Message = "Su usuario no tiene permisos para realizar esta acción" };
            }
            return new Response { Message = string.Empty };
        }

        public UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            // When the token service reports no usable token for this user, a blank detail is
            // returned instead of null, so callers must judge it by its fields rather than by a
            // null check.
            bool tokenResult = _tokenService.GetTokenResponse(userId);

            if (!tokenResult)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }

        public List<UserRoles> GetSuperAdminAndAdminRole()
        {
            var roleList = new List<UserRoles>();
            roleList.Add(new UserRoles { RoleName = Roles.SuperAdmin });
            roleList.Add(new UserRoles { RoleName = Roles.Administrador });
            return roleList;
        }

        public List<UserRoles> GetAllRoles()
        {
            var roleList = new List<UserRoles>();
            roleList.Add(new UserRoles { RoleName = Roles.SuperAdmin });
            roleList.Add(new UserRoles { RoleName = Roles.Administrador });
            roleList.Add(new UserRoles { RoleName = Roles.Vendedor });
            return roleList;
        }

        public List<UserRoles> GetSuperAdminRole()
        {
            var roleList = new List<UserRoles>();
            roleList.Add(new UserRoles { RoleName = Roles.SuperAdmin });
            return roleList;
        }


    }
}
