/*
 * Token contract that builds a token string from a user's permission detail, and validates or
 * reads one back.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Features.Auth.TokenService
{
    public interface ITokenService
    {
        String CreateToken(UserPermisionDetail userPermision);
        bool GetTokenResponse(string token);
        UserPermisionDetail GetTokenInfo(string token);
    }
}
