/*
 * Issues and reads signed JWTs that carry a user's email, name, enterprise, warehouse, point of
 * sale, correlative, role and id. The signing key comes from Token:Key and the issuer from
 * Token:Issuer. CreateToken writes a token that lasts one day. GetTokenResponse only answers
 * whether a token is valid. GetTokenInfo validates a token and maps its claims back into a
 * UserPermisionDetail. Both readers build their checks through GetValidationParameters, and both
 * turn every exception into a negative result instead of throwing.
 */
using FacturacionApi.Models.Entities.Users;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Auth.TokenService
{
    public class TokenService : ITokenService
    {


        /// <summary>
        /// Built once from Token:Key. Only CreateToken uses it; validation rebuilds a key from
        /// configuration on every call.
        /// </summary>
        private readonly SymmetricSecurityKey _key;

        private readonly IConfiguration _configuration;
        public TokenService(IConfiguration configuration)
        {
            _configuration = configuration;
            // Encoding.UTF8.GetBytes throws ArgumentNullException when Token:Key is absent, so the
            // service cannot be constructed without that setting.
            _key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_configuration["Token:Key"]));
        }


        /// <summary>
        /// Each identifier is written in its string form, and GetTokenInfo reads those strings back
        /// with Convert.ToInt32. Email and name use the registered JWT claim names.
        /// </summary>
        public string CreateToken(UserPermisionDetail userPermision)
        {
            var claims = new List<Claim>
            {
                new Claim(JwtRegisteredClaimNames.Email, userPermision.Email),
                new Claim(JwtRegisteredClaimNames.Name, userPermision.Name),
                new Claim(Claims.Enterprise, Convert.ToString(userPermision.EnterpriseId)),
                new Claim(Claims.WareHouse, Convert.ToString(userPermision.WareHouseId)),
                new Claim(Claims.PointOfSale,Convert.ToString(userPermision.PointOfSaleId)),
                new Claim(Claims.Correlative,Convert.ToString(userPermision.CorrelativeId)),
                new Claim(Claims.Role,Convert.ToString(userPermision.Role)),
                new Claim(Claims.UserId,Convert.ToString(userPermision.UserId)),
            };
            var creds = new SigningCredentials(_key, SecurityAlgorithms.HmacSha512Signature);

            // Expiry is one day from the server's local clock. No audience is set, which matches
            // validation that skips the audience check.
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(claims),
                Expires = DateTime.Now.AddDays(1),
                SigningCredentials = creds,
                Issuer = _configuration["Token:Issuer"]
            };

            var tokenHandler = new JwtSecurityTokenHandler();
            var token = tokenHandler.CreateToken(tokenDescriptor);

            return tokenHandler.WriteToken(token);
        }

        public string GetFullToken()
        {
            return "";
        }

        public bool GetTokenResponse(string token)
        {
            bool response = false;

            // Returns true only when the token passes its signature, issuer and lifetime checks. A
            // malformed, expired or foreign token raises an exception, and the catch turns it into
            // false.
            try
            {
                string Key = _configuration["Token:Key"];
                string issuer = _configuration["Token:Issuer"];
                response = ValidateToken(token, Key, issuer);
            }
            catch (Exception ex)
            {
                response = false;
            }

            return response;
        }

        /// <summary>
        /// Returns true only if ValidateToken does not throw. Every failure reaches the caller as
        /// an exception.
        /// </summary>
        private static bool ValidateToken(string authToken, string simetricKey, string validIssuer)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            var validationParameters = GetValidationParameters(simetricKey, validIssuer);

            tokenHandler.ValidateToken(authToken, validationParameters, out _);
            return true;
        }
        /// <summary>
        /// Lifetime and issuer are checked, and audience is not. The library's default clock skew
        /// of five minutes applies, so a token is still accepted for a short time after it expires.
        /// </summary>
        private static TokenValidationParameters GetValidationParameters(string simetricKey, string validIssuer)
        {
            return new TokenValidationParameters()
            {
                ValidateLifetime = true,
                ValidateAudience = false,
                ValidateIssuer = true,
                ValidIssuer = validIssuer,
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(simetricKey)),

            };
        }

        /// <summary>
        /// Validates the token, then copies its claims into a UserPermisionDetail. Any failure
        /// returns an empty instance rather than throwing.
        /// </summary>
        public UserPermisionDetail GetTokenInfo(string token)
        {
            try
            {
                string email = string.Empty;

                var userInfo = new UserPermisionDetail();
                var handler = new JwtSecurityTokenHandler();
                var validationParameters = GetValidationParameters(_configuration["Token:Key"], _configuration["Token:Issuer"]);
                handler.ValidateToken(token, validationParameters, out SecurityToken validatedToken);
                // Claims are read from the raw JWT, so their types are the names CreateToken
                // wrote, not the mapped types the handler places on its principal.
                var jsonToken = (JwtSecurityToken)validatedToken;
                var claims = jsonToken.Claims.ToList();



                // FirstOrDefault returns null for a missing claim, and reading .Value on it then
                // throws. The catch below turns that into an empty result.
                email = claims.FirstOrDefault(x => x.Type == Claims.Email).Value;

                if (string.IsNullOrEmpty(email))
                {
                    return new UserPermisionDetail();
                }



                // Find also returns null for a missing claim, and Convert.ToInt32 throws
                // FormatException on text that is not a number. Both cases end in the catch.
                userInfo.EnterpriseId = Convert.ToInt32(claims.Find(x => x.Type == Claims.Enterprise).Value);
                userInfo.WareHouseId = Convert.ToInt32(claims.Find(x => x.Type == Claims.WareHouse).Value);
                userInfo.PointOfSaleId = Convert.ToInt32(claims.Find(x => x.Type == Claims.PointOfSale).Value);
                userInfo.CorrelativeId = Convert.ToInt32(claims.Find(x => x.Type == Claims.Correlative).Value);
                userInfo.Email = email;
                userInfo.Name = claims.Find(x => x.Type == JwtRegisteredClaimNames.Name).Value;
                userInfo.UserId = claims.FirstOrDefault(x => x.Type == Claims.UserId).Value;
                var role = claims.Find(x => x.Type == Claims.Role).Value;

                // A token whose role claim is empty is given the Vendedor role.
                if(string.IsNullOrEmpty(role))
                {
                    userInfo.Role = Roles.Vendedor;
                }
                else
                {
                    userInfo.Role = role;
                }

                return userInfo;
            }
            catch (Exception ex)
            {

                return new UserPermisionDetail();
            }


        }

    }
}
