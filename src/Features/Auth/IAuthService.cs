/*
 * Authentication contract covering login, a password reset split into a request by email and a
 * confirmation taking email, new password and token, and user registration.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Auth
{
    public interface IAuthService
    {
        Task<Response> Login(LoginDTO request);
        Task<Response> ForguetPasswordRequest(string email);
        Task<Response> ForgetPasswordConfirm(string email, string pass, string token);
        Task<UserPermisionDetail> createUserPermisionsFirstTime(UserPermisionDetail request);
        Task<Response> Register(RegisterDTO register, bool registedByMySelf, int defaultEnterprise, int defaultWarehose);
    }
}
