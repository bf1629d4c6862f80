/*
 * Exposes HTTP endpoints for login, self-registration, two-step password recovery, reading the
 * signed-in user and checking whether an email is taken. Login, registration and recovery pass
 * their input to IAuthService and return its Response as is. That Response carries Data on success
 * and Message on failure, so these endpoints answer 200 either way and clients must inspect
 * Message. GetUser and ValidateEmail query UserManager directly.
 */
using System;
using System.Linq;
using System.Security.Claims;
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Auth;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace FacturacionApi.Features.Auth
{
    /// <summary>
    /// [controller] is replaced by the class name without its Controller suffix, so the base route
    /// is api/Auth.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private readonly UserManager<User> _userManager;
        private readonly ITokenService _tokenService;

        private readonly IAuthService _authService;

        public AuthController(UserManager<User> userManager, ITokenService tokenService, IAuthService authService)
        {
            _userManager = userManager;
            _tokenService = tokenService;
            _authService = authService;
        }

        [HttpPost("login")]
        public async Task<ActionResult<Response>> Login(LoginDTO login)
        {
            // Unknown email and wrong password both come back as the same Message.
            Response res = await _authService.Login(login);
            return res;
        }

        [HttpPost("register")]
        public async Task<ActionResult<Response>> Register([FromBody] RegisterDTO register)
        {
            // The public endpoint always registers as self-registered, which AuthService turns
            // into the Administrador role with enterprise and warehouse ids of 0.
            bool RegistedByMySelf = true;
            int defaultEnterprise = 0;
            int warehose = 0;
            Response res = await _authService.Register(register, RegistedByMySelf,defaultEnterprise, warehose);
            return res;
        }

        /// <summary>
        /// Step one of recovery: mails a reset link for the email given in the query string.
        /// </summary>
        [HttpGet("recovery-password")]
        public async Task<ActionResult<Response>> RecoveryPassword(string email)
        {
            Response res = await _authService.ForguetPasswordRequest(email);
            return res;
        }

        /// <summary>
        /// Step two: the values are read from form fields, and token must be the base64 text
        /// carried in the mailed link.
        /// </summary>
        [HttpPost("recovery-password-confirm")]
        public async Task<ActionResult<Response>> RecoveryPasswordConfirm([FromForm] string email, [FromForm] string pass, [FromForm] string token)
        {
            Response res = await _authService.ForgetPasswordConfirm(email, pass, token);
            return res;
        }

        [Authorize]
        [HttpGet]
        public async Task<ActionResult<UserDTO>> GetUser()
        {
            // Works only when the bearer token carries a ClaimTypes.Email claim, because the user
            // is looked up by that value.
            var Email = HttpContext.User?.Claims?.FirstOrDefault(x => x.Type == ClaimTypes.Email)?.Value;
            
            var user = await _userManager.FindByEmailAsync(Email);
            return new UserDTO
            {
                Email = user.Email,               
                Name = user.Name
            };
        }

        [HttpGet("validateEmail")]

        public async Task<ActionResult<bool>> ValidateEmail(string email)
        {
            var user = await _userManager.FindByEmailAsync(email);
            // True when an Identity account already exists for the email.
            return user != null;
        }
        [Authorize]
        [HttpGet("test")]
        public ActionResult test()
        {
            string token = "";
            if (!HttpContext.Request.Headers.ContainsKey("Authorization"))
            {
                return Unauthorized();
            }
            // Only the first Authorization header value is read, and token stays empty unless that
            // value starts with "Bearer ".
            string sessionToken = HttpContext.Request.Headers["Authorization"][0];

            if (sessionToken.StartsWith("Bearer "))
            {
                token = sessionToken.Substring("Bearer ".Length);
            }


            _tokenService.GetTokenResponse(token);

            // Echoes the text after the Bearer prefix, or an empty string.
            return Ok(token);
        }
    }
}
