/*
 * Implements login, registration and a two-step password reset on top of ASP.NET Core Identity.
 * Each user also has a UserPermisionDetail row, stored through the unit of work and found by
 * email, that holds enterprise, warehouse, point of sale, correlative and role. Login and
 * registration pass that row to ITokenService.CreateToken and report each assignment as a "1"/"0"
 * flag in UserDTO. Identity reset tokens are base64-encoded for the mailed link and decoded again
 * in ForgetPasswordConfirm. Results come back in Response with Data on success or Message on
 * failure, and login, registration and the recovery mail each write a log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Mail;
using FacturacionApi.Models.Entities.Auth;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.Specifications.Users;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Identity;
using System.Text;
using FacturacionApi.Features.Auth.TokenService;
using System.Security.Claims;
using FacturacionApi.Features.EnterpriseConfiguration;
using FacturacionApi.Features.Logger;
using FacturacionApi.Features.Configuration;

namespace FacturacionApi.Features.Auth
{
    public class AuthService : IAuthService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly UserManager<User> _userManager;
        private readonly SignInManager<User> _signInManager;
        private readonly ITokenService _tokenService;
        private readonly IComonService _comonService;
        private readonly IEnterpriseConfigurationService _enterpriseService;
        private readonly IMailService _mailService;
        private readonly ILogger _logger;
        private readonly IConfigurationService _configuration;
        public AuthService(IUnitOfWork unitOfWork,
            UserManager<User> userManager,
            SignInManager<User> signInManager,
            ITokenService tokenService,
            IComonService comonService,
            IEnterpriseConfigurationService enterpriseService,
            IMailService mailService,
            ILogger logger,
            IConfigurationService configuration
            )
        {
            _unitOfWork = unitOfWork;
            _userManager = userManager;
            _signInManager = signInManager;
            _tokenService = tokenService;
            _comonService = comonService;
            _enterpriseService = enterpriseService;
            _mailService = mailService;
            _logger = logger;
            _configuration = configuration;
        }

        /// <summary>
        /// Step one of the reset. An unknown email returns a Message; otherwise Identity generates
        /// a reset token, which is mailed to the user.
        /// </summary>
        public async Task<Response> ForguetPasswordRequest(string email)
        {
            var user = await _userManager.FindByEmailAsync(email);

            if (user == null)
            {
                return new Response
                {
                    Message = "Usuario no encontrado",
                };
            }
            string token = await _userManager.GeneratePasswordResetTokenAsync(user);
            Response response = await SendRecoveryMail(user, token);

            // SendRecoveryMail leaves Message empty only when sending succeeded, so an empty
            // Message means success and any text is passed back as the failure.
            if (string.IsNullOrEmpty(response.Message))
            {
                return new Response
                {
                    Data = "Exito"
                };
            }
            return new Response
            {
                Message = response.Message
            };
        }

        /// <summary>
        /// Step two of the reset: token is the base64 string from the mailed link, and pass is the
        /// new password.
        /// </summary>
        public async Task<Response> ForgetPasswordConfirm(string email, string pass, string token)
        {
            var user = await _userManager.FindByEmailAsync(email);

            if (user == null)
            {
                return new Response()
                {
                    Message = "Usuario o contrasena no validos"
                };
            }

            // Reverses the encoding in SendRecoveryMail, from base64 back to the UTF-8 token text,
            // so ResetPasswordAsync receives exactly the token Identity generated. The two methods
            // must change together.
            var tokenByte = Convert.FromBase64String(token);
            var decodedToken = Encoding.UTF8.GetString(tokenByte);
            var result = await _userManager.ResetPasswordAsync(user, decodedToken, pass);
            if (result.Succeeded)
            {
                return new Response
                {
                    Data = "Se cambio de forma correcta"
                };
            }
            // Identity error descriptions are joined with no separator between them.
            var error = new StringBuilder();
            foreach (var item in result.Errors)
            {
                error.Append(item.Description);
            }
            return new Response
            {
                Message = error.ToString()
            };
        }

        private async Task<Response> SendRecoveryMail(User user, string token)
        {

            // The Identity token is sent as base64 of its UTF-8 bytes.
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(token));
            string subject = "Solicitud de recuperación de Contraseña";
            string recipients = user.Email;
            string principalbody = "Si ha solicitado la restauración de su contraseña favor haga click en el siguiente enlace para que pueda hacer el cambio <p>\r\n            " +
                                    "https://app.example/site/#/recovery?token=" + encoded + "</p>\r\n            " +
                                    "si usted no ha solicitado este cambio solo ignore este mensaje <br>.\r\n            " +
                                    "Saludos.";
            MailDTO mail = new MailDTO();
            mail.subject = subject;
            mail.body = principalbody;
            mail.toEmail = recipients;
            mail.Attachment = "";
            mail.ContainsAttachment = true;
            mail.AttachmentName = "";
            Response responseMail = new Response();
            // An exception from the mail service is caught and its text stored in Message, so
            // callers see a failed Response instead of an exception.
            try
            {
                responseMail = await _mailService.SendMail(mail,0);

            }
            catch (Exception ex)
            {
                responseMail.Message = ex.Message;
            }
            // The log entry is written after the send attempt, whether or not it succeeded, with
            // warehouse id 0.
            string massageLog = "Restablecio la contraseña";
            var loggerDTO = new LoggerDTO(massageLog, 156, user.Name, "AuthService", "Login", 0);
            await _logger.CreateLogerTransaccion(loggerDTO);
            return responseMail;
        }

        /// <summary>
        /// Checks the password, then builds the session. The permission row sets the has* flags and
        /// the token contents, and the warehouse list is fetched with that new token.
        /// </summary>
        public async Task<Response> Login(LoginDTO request)
        {
            var user = await _userManager.FindByEmailAsync(request.Email);

            if (user == null)
            {
                return new Response()
                {
                    Message = "Usuario o contrasena no validos"
                };
            }

            // Verifies the password without issuing a sign-in cookie, and lockoutOnFailure false
            // means failed attempts are not counted toward lockout.
            var result = await _signInManager.CheckPasswordSignInAsync(user, request.Password, false);
            if (!result.Succeeded)
            {
                return new Response()
                {
                    Message = "Usuario o contrasena no validos"
                };
            }
            var role = await _userManager.GetRolesAsync(user);

            // Returns a new, unsaved permission object when the email has no stored row, so login
            // can still finish for such users.
            var userDetail = await getUserPermisionDetail(user.Email);

            // Only the first Identity role is used; a user with no roles is treated as Vendedor.
            string RoleAssigned = role.FirstOrDefault();
            if (string.IsNullOrEmpty(RoleAssigned))
            {
                RoleAssigned = Roles.Vendedor;
            }
            int notAssignablePropertie = 0;
            // Overwrites Email, Role and UserId on the permission object with the Identity values
            // before the token is built. Nothing here saves these changes back.
            userDetail.Email = user.Email;
            userDetail.Role = RoleAssigned;
            userDetail.UserId = user.Id;

            // The pattern match gives an empty name when no warehouse exists for WareHouseId.
            string warehouseName = (await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userDetail.WareHouseId)) is WareHouse warehouse ? warehouse.ComercialName : "";
            // Each has* flag is "1" when its id differs from 0 and "0" otherwise. For example,
            // EnterpriseId 10 and PointOfSaleId 0 give hasEnterprise "1" and hasPointOfSale "0".
            var userResponse = new UserDTO
            {
                Email = user.Email,
                UserName = user.UserName,
                Name = user.Name,
                warehouseName = warehouseName,
                hasEnterprise = (userDetail.EnterpriseId != notAssignablePropertie) ? Properties.SuccessResponse : Properties.FailureResponse,
                hasWareHouse = (userDetail.WareHouseId != notAssignablePropertie) ? Properties.SuccessResponse : Properties.FailureResponse,
                hasPointOfSale = (userDetail.PointOfSaleId != notAssignablePropertie) ? Properties.SuccessResponse : Properties.FailureResponse,
                hasCorrelative = (userDetail.CorrelativeId != notAssignablePropertie) ? Properties.SuccessResponse : Properties.FailureResponse,
                Token = _tokenService.CreateToken(userDetail)
            };
            string massageLog = "Ingreso al sistema";
            var loggerDTO = new LoggerDTO(massageLog, 156, userDetail.Name, "AuthService", "Login",userDetail.WareHouseId);
            await _logger.CreateLogerTransaccion(loggerDTO);
            // Must run after the token is created, because the warehouse lookup takes
            // userResponse.Token as its input.
            userResponse.wareHouseList = await _enterpriseService.GetWareHouseByEnterprise(userResponse.Token);
            userResponse.exceptionUserPermisionsList = await _configuration.GetUserPermisionsExceptions(user.Id,userDetail.WareHouseId);
            return new Response
            {
                Data = userResponse
            };
        }

        /// <summary>
        /// Stores a new permission row. It copies email, name, enterprise, warehouse, role and user
        /// id from request, sets correlative and point of sale to 0, marks the row active and gives
        /// it a fresh Guid. Complete saves the row before it is returned.
        /// </summary>
        public async Task<UserPermisionDetail> createUserPermisionsFirstTime(UserPermisionDetail request)
        {
            UserPermisionDetail userPermision = new UserPermisionDetail();
            userPermision.Email = request.Email;
            userPermision.CorrelativeId = 0;
            userPermision.PointOfSaleId = 0;
            userPermision.IsActive = true;
            userPermision.Name = request.Name;
            userPermision.Description = "New User";
            userPermision.userUniqueIdentifiquer = Guid.NewGuid();
            userPermision.EnterpriseId = request.EnterpriseId;
            userPermision.WareHouseId = request.WareHouseId;

            userPermision.Role = request.Role;
            userPermision.UserId = request.UserId;

            _unitOfWork.Repository<UserPermisionDetail>().AddEntity(userPermision);
            await _unitOfWork.Complete();

            return userPermision;
        }

        /// <summary>
        /// Finds the permission row through an email specification.
        /// </summary>
        private async Task<UserPermisionDetail> getUserPermisionDetail(string email)
        {

            var spec = new GetUserPermisionDetailByEmail(email);
            var userPermisionDetail = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(spec);

            if (userPermisionDetail == null)
            {
                return new UserPermisionDetail();
            }

            return userPermisionDetail;

        }

        /// <summary>
        /// Creates the Identity user, assigns a role and stores a first permission row, then
        /// returns a UserDTO with a token. registedByMySelf decides both the role rule and the
        /// enterprise and warehouse flags.
        /// </summary>
        public async Task<Response> Register(RegisterDTO register, bool registedByMySelf, int defaultEnterprise, int defaultWarehose)
        {
            var user = new User
            {
                Email = register.email,
                Name = register.name,
                MiddleName = register.middlename,
                UserName = register.email,
                PhoneNumber = register.cellphone
            };

            // The email serves as both Email and UserName. On failure each error is prefixed with
            // a comma, so errors "A" and "B" give ",A,B".
            var result = await _userManager.CreateAsync(user, register.password);
            if (!result.Succeeded)
            {

                string error = "";
                foreach (var item in result.Errors)
                {
                    error = error + "," + item.Description;
                }
                return new Response
                {
                    Message = error
                };
            }

            string RoleAssigned = "";
            // A self-registered user always becomes Administrador. Otherwise register.role must
            // exactly match a RoleName from GetAllRoles, or the user falls back to Vendedor.
            if (registedByMySelf)
            {
                RoleAssigned = Roles.Administrador;
                await _userManager.AddToRoleAsync(user, Roles.Administrador);
            }
            else
            {
                List<UserRoles> rolesValidos = _comonService.GetAllRoles();
                var findRole = rolesValidos.Find(x => x.RoleName == register.role);
                if (findRole == null)
                {
                    RoleAssigned = Roles.Vendedor;
                }
                else
                {
                    RoleAssigned = findRole.RoleName;
                }
                await _userManager.AddToRoleAsync(user, RoleAssigned);
            }

            //Creacion de permisos de usuario a modulos

            UserPermisionDetail userPermision = new UserPermisionDetail();
            // The permission row takes the role chosen above and the default enterprise and
            // warehouse ids. Name is the name and middle name joined by a space.
            userPermision.Email = user.Email;
            userPermision.Role = RoleAssigned;
            userPermision.EnterpriseId = defaultEnterprise;
            userPermision.WareHouseId = defaultWarehose;

            userPermision.UserId = user.Id;
            userPermision.Name = user.Name + " " + user.MiddleName;
            // The row is saved before the token is built from this local object. In the response
            // below, hasEnterprise and hasWareHouse are "0" for self-registered users and "1"
            // otherwise, whatever ids were passed.
            await createUserPermisionsFirstTime(userPermision);

            //retornando objeto
            var userResponse = new UserDTO
            {
                Email = user.Email,
                UserName = user.UserName,
                Name = user.Name,
                hasEnterprise = registedByMySelf ? Properties.FailureResponse : Properties.SuccessResponse,
                hasWareHouse = registedByMySelf ? Properties.FailureResponse : Properties.SuccessResponse,
                hasPointOfSale = Properties.FailureResponse,
                hasCorrelative = Properties.FailureResponse,
                Token = _tokenService.CreateToken(userPermision)
            };
            string massageLog = "Se registro de forma correcta";
            // The registration log entry uses warehouse id 0.
            var loggerDTO = new LoggerDTO(massageLog, 156, user.Name, "AuthService", "Login", 0);
            await _logger.CreateLogerTransaccion(loggerDTO);

            return new Response
            {
                Data = userResponse
            };
        }

    }
}
