/*
 * Shared access helpers for checking a user's role against an allowed role list, loading a user's
 * permission detail, and supplying predefined role lists.
 */
using FacturacionApi.Models.Entities.Users;
using Microsoft.AspNetCore.Authorization;

namespace FacturacionApi.Features.Common
{
    public interface IComonService
    {
        Response VerifyIfUserHasThisAccess(List<UserRoles> Roles, string userRol);
        UserPermisionDetail GetUserPermisionDetail(string userId);
        List<UserRoles> GetSuperAdminAndAdminRole();
        List<UserRoles> GetSuperAdminRole();
        List<UserRoles> GetAllRoles();
    }
}
