/*
 * Request bodies for login and registration; RegisterDTO.role is read only when the registration
 * is not self-service.
 */
namespace FacturacionApi.Features.Auth
{
    public class LoginDTO
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }

    public class RegisterDTO
    {
        public string name { get; set; }
        public string middlename { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string cellphone { get; set; }
        public string role { get; set; }
    }
}
