/*
 * Identity user that adds Name and MiddleName to the standard ASP.NET Core Identity user fields.
 */
using Microsoft.AspNetCore.Identity;

namespace FacturacionApi.Models.Entities.Auth
{
    public class User:IdentityUser
    {
        public string Name { get; set; }
        public string MiddleName { get; set; }
        public User()
        {            
        }
    }
}
