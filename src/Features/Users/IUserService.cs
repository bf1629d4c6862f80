/*
 * Lists and adds users, and reads users and warehouses filtered by role for the given user id.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Users
{
    public interface IUserService
    {
        Task<Response> GetUsers(string userId);
        Task<Response> AddUser(UserNewDTO request);
        Task<Response> GetUserByRole(string userId);
        Task<Response> GetWarehouseByRole(string userId);
    }
}
