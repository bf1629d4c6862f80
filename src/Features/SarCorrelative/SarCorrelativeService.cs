/*
 * Manages invoice correlative records (initial, final and current numbers with a CAI) and the
 * dropdown lists of points of sale and correlatives for a user's warehouse. Each public method
 * resolves a permission record from a user id, runs domain checks, and returns the first Response
 * whose Message is non-empty. All but GetCorrelative also require the admin or super-admin role.
 * Results go out in Data, and writes are committed through the unit of work's Complete, whose
 * returned count decides success. Adding a correlative also stores the new correlative id on the
 * caller's permission record and returns a fresh token built from that record.
 */
using FacturacionApi.Features.Auth;
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Specifications.Correlative;
using FacturacionApi.Models.Entities.Specifications.PointOfSale;
using FacturacionApi.Models.Entities.Specifications.Users;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;

namespace FacturacionApi.Features.SarCorrelative
{
    /// <summary>
    /// Implements ISARCorrelativeService and keeps no state of its own between calls beyond the
    /// injected collaborators.
    /// </summary>
    public class SARCorrelativeService : ISARCorrelativeService
    {
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Supplies the verification steps and the parsing of a complete correlative string that
        /// the service runs in sequence.
        /// </summary>
        private readonly SARCorrelativeDomain _correlativeDomain;
        /// <summary>
        /// Used both to read the caller's data in the private lookup below and to issue the token
        /// returned by AddCorrelative.
        /// </summary>
        private readonly ITokenService _tokenService;
        /// <summary>
        /// Provides the permission lookup and the check of a role against the admin and super-admin
        /// role set.
        /// </summary>
        private readonly IComonService _commonService;
        public SARCorrelativeService(IUnitOfWork unit, SARCorrelativeDomain sARCorrelative, ITokenService tokenService, IComonService commonService)
        {
            _unitOfWork = unit;
            _correlativeDomain = sARCorrelative;
            _tokenService = tokenService;
            _commonService = commonService;

        }
        /// <summary>
        /// Checks run in a fixed order: caller is valid, caller has an admin role, the full
        /// correlative is well formed; only then is completeInitialCorrelative split into three
        /// parts.
        /// </summary>
        public async Task<Response> AddCorrelative(CorrelativeDTO correlative)
        {
            UserPermisionDetail userPermisions = _commonService.GetUserPermisionDetail(correlative.userId);
            Response verifyUser = _correlativeDomain.VerifyUser(userPermisions);
            if (!string.IsNullOrEmpty(verifyUser.Message)) { return verifyUser; }

            Response verifyAdmin = _commonService.VerifyIfUserHasThisAccess(_commonService.GetSuperAdminAndAdminRole(), userPermisions.Role);
            if (!string.IsNullOrEmpty(verifyAdmin.Message)) { return verifyAdmin; }
            Response responseCompleteCorrelative = _correlativeDomain.VerifyFullCorrelativeIsCorrect(correlative);
            if (!string.IsNullOrEmpty(responseCompleteCorrelative.Message)) { return responseCompleteCorrelative; }

            string establecimiento = _correlativeDomain.GetEstablecimientoPoint(correlative.completeInitialCorrelative);
            string emisionPoint = _correlativeDomain.GetEmisionPoint(correlative.completeInitialCorrelative);
            string documentType = _correlativeDomain.GetDocumentType(correlative.completeInitialCorrelative);
            // Any empty part means the initial correlative string could not be parsed, so nothing
            // is saved.
            if (string.IsNullOrEmpty(documentType) || string.IsNullOrEmpty(emisionPoint) || string.IsNullOrEmpty(establecimiento))
            {
                return new Response
                {
                    Message = "El campo de correlativo inicial es invalido"
                };
            }
            // A correlative can only be created once the caller's warehouse has at least one point
            // of sale.
            var spec = new GetPointOfSaleByWareHouse(userPermisions.WareHouseId);
            var pointOfSaleCorrrelative = await _unitOfWork.Repository<PointOfSale>().GetAllWithSpec(spec);
            if (!pointOfSaleCorrrelative.Any())
            {
                return new Response
                {
                    Message = "No hay un punto de emision, debe configurar uno primero antes de crear un correlativo"
                };
            }
            var pointOfSale = pointOfSaleCorrrelative.FirstOrDefault();

            // Only the first returned point of sale is examined; if it is null or its WareHouseId
            // differs from the caller's, nothing is saved and the generic error at the end is
            // returned.
            if (pointOfSale != null && pointOfSale.WareHouseId == userPermisions.WareHouseId)
            {
                var correlativeToAdd = new InvoiceCorrelative(correlative, userPermisions.WareHouseId, establecimiento, emisionPoint, documentType, correlative.name);

                _unitOfWork.Repository<InvoiceCorrelative>().AddEntity(correlativeToAdd);
                // A count above zero is taken as a successful insert; zero returns the
                // save-failure message.
                int addedSuccessfully = await _unitOfWork.Complete();
                if (addedSuccessfully > 0)
                {
                    // Read after the first Complete so the saved record's Id is used;
                    // GenerateToken stores this id again on a reloaded record.
                    userPermisions.CorrelativeId = correlativeToAdd.Id;
                    await _unitOfWork.Complete();
                    // Every setup flag is reported as done, UserName is filled with the email, and
                    // the token carries the new correlative id.
                    var userResponse = new UserDTO
                    {
                        Email = userPermisions.Email,
                        UserName = userPermisions.Email,
                        hasEnterprise = Properties.SuccessResponse,
                        hasWareHouse = Properties.SuccessResponse,
                        hasPointOfSale = Properties.SuccessResponse,
                        hasCorrelative = Properties.SuccessResponse,
                        Token = await GenerateToken(userPermisions)
                    };
                    return new Response
                    {
                        Data = userResponse
                    };
                }
                else
                {
                    return new Response
                    {
                        Message = "No se pudo guardar el correlativo"
                    };
                }


            }
            return new Response
            {
                Message = "Existe un error al tratar de guardar el correlativo "
            };

        }
        /// <summary>
        /// Uses the token-based lookup defined below rather than the common service, and has no
        /// admin role check.
        /// </summary>
        public async Task<Response> GetCorrelative(string userId)
        {
            UserPermisionDetail userPermision = GetUserPermisionDetail(userId);
            Response response = _correlativeDomain.VerifyUserToGetCorrelative(userPermision);
            if (!string.IsNullOrEmpty(response.Message))
            {
                return response;
            }
            var spec = new GetCorrelativeByWarehouseAndEnterprise(userPermision.WareHouseId);
            var correlativeResponse = await _unitOfWork.Repository<InvoiceCorrelative>().GetAllWithSpec(spec);
            // Only a null result gives the error; an empty list still succeeds with an empty list
            // in Data.
            if (correlativeResponse == null)
            {
                return new Response
                {
                    Message = "No se pudo encontrar un correlativo "
                };
            }
            var correlativeToSend = new List<CorrelativeDTO>();
            foreach (var item in correlativeResponse)
            {
                var correlativeDTO = new CorrelativeDTO
                {
                    InitialCorrelative = item.InitialCorrelative,
                    FinalCorrelative = item.FinalCorrelative,
                    InitialDate = item.InitialDate.Date,
                    FinalDate = item.FinalDate.Date,
                    completeInitialCorrelative = item.completeInitialCorrelative,
                    completeFinalCorrelative = item.completeFinalCorrelative,
                    CAI = item.CAI,
                    name = item.Name,
                    ActualCorrelative = item.ActualCorrelative,
                    Id = item.Id
                };
                correlativeToSend.Add(correlativeDTO);
            }
            return new Response
            {
                Data = correlativeToSend
            };
        }


        /// <summary>
        /// Reloads the permission record by email, copies the CorrelativeId set on the passed
        /// object, saves, and builds the token from the reloaded record so the token reflects the
        /// stored values; it expects a record to exist for that email.
        /// </summary>
        private async Task<string> GenerateToken(UserPermisionDetail permision)
        {
            var spec = new GetUserPermisionDetailByEmail(permision.Email);
            var permisionToEdit = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(spec);
            permisionToEdit.CorrelativeId = permision.CorrelativeId;
            await _unitOfWork.Complete();
            return _tokenService.CreateToken(permisionToEdit);
        }
        /// <summary>
        /// Returns the caller's warehouse points of sale as dropdown entries; none found gives an
        /// empty list, not an error.
        /// </summary>
        public async Task<Response> GetPointOfSaleValues(string userId)
        {
            UserPermisionDetail userPermision = _commonService.GetUserPermisionDetail(userId);
            Response response = _correlativeDomain.VerifyUserToGetPointOfSale(userPermision);
            if (!string.IsNullOrEmpty(response.Message))
            {
                return response;
            }
            Response verifyRole = _commonService.VerifyIfUserHasThisAccess(_commonService.GetSuperAdminAndAdminRole(), userPermision.Role);
            if (!string.IsNullOrEmpty(verifyRole.Message))
            {
                return verifyRole;
            }


            var spec = new GetPointOfSaleByWareHouse(userPermision.WareHouseId);
            var responsePointOfSale = await _unitOfWork.Repository<PointOfSale>().GetAllWithSpec(spec);
            var values = new List<DropDownData>();
            if (responsePointOfSale.Any())
            {

                foreach (var item in responsePointOfSale)
                {
                    // The id becomes the string value, e.g. a point of sale with Id 7 named "Caja
                    // 1" gives value "7", viewValue "Caja 1".
                    values.Add(new DropDownData { value = Convert.ToString(item.Id), viewValue = item.Name });
                }
            }
            return new Response { Data = values };
        }
        /// <summary>
        /// Same shape as GetPointOfSaleValues but lists the warehouse's correlatives; the value
        /// strings are the ids AddNewUserTalonario takes in talonario.
        /// </summary>
        public async Task<Response> GetTalonariosSarValues(string userId)
        {
            UserPermisionDetail userPermision = _commonService.GetUserPermisionDetail(userId);
            Response response = _correlativeDomain.VerifyUserToGetPointOfSale(userPermision);
            if (!string.IsNullOrEmpty(response.Message))
            {
                return response;
            }
            Response verifyRole = _commonService.VerifyIfUserHasThisAccess(_commonService.GetSuperAdminAndAdminRole(), userPermision.Role);
            if (!string.IsNullOrEmpty(verifyRole.Message))
            {
                return verifyRole;
            }


            var spec = new GetCorrelativeByWarehouseAndEnterprise(userPermision.WareHouseId);
            var responseTalonario = await _unitOfWork.Repository<InvoiceCorrelative>().GetAllWithSpec(spec);
            var values = new List<DropDownData>();
            if (responseTalonario.Any())
            {

                foreach (var item in responseTalonario)
                {
                    values.Add(new DropDownData { value = Convert.ToString(item.Id), viewValue = item.Name });
                }

            }
            return new Response { Data = values };
        }

        /// <summary>
        /// When GetTokenResponse is false, an empty UserPermisionDetail is returned rather than
        /// null, so the following verification receives an object with empty values.
        /// </summary>
        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            var userLogged = _tokenService.GetTokenResponse(userId);
            if (!userLogged)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }
        /// <summary>
        /// Assigns a point of sale and a correlative to the user named by userEmail, on behalf of
        /// the admin identified by userId.
        /// </summary>
        public async Task<Response> AddNewUserTalonario(UserTalonario request)
        {
            // The two requested ids are checked before the caller is even looked up.
            Response verifyValues = _correlativeDomain.VerifyHasWarePointOfSaleWareHouse(request.pointOfSale, request.talonario);
            if (!string.IsNullOrEmpty(verifyValues.Message)) { return verifyValues; }

            UserPermisionDetail userPermision = _commonService.GetUserPermisionDetail(request.userId);
            Response response = _correlativeDomain.VerifyUserToGetPointOfSale(userPermision);
            if (!string.IsNullOrEmpty(response.Message))
            {
                return response;
            }
            Response verifyRole = _commonService.VerifyIfUserHasThisAccess(_commonService.GetSuperAdminAndAdminRole(), userPermision.Role);
            if (!string.IsNullOrEmpty(verifyRole.Message))
            {
                return verifyRole;
            }

            // Each loaded entity is passed with the caller's WareHouseId to its own domain check
            // before any change is made.
            var pointOfSale = await _unitOfWork.Repository<PointOfSale>().GetByIdAsync(request.pointOfSale);
            Response verifyPointOfSale = _correlativeDomain.VerifyPointOfSale(pointOfSale, userPermision.WareHouseId);
            if (!string.IsNullOrEmpty(verifyPointOfSale.Message)) { return verifyPointOfSale; }
            var talonario = await _unitOfWork.Repository<InvoiceCorrelative>().GetByIdAsync(request.talonario);
            Response verifyTalonario = _correlativeDomain.VerifyTalonario(talonario, userPermision.WareHouseId);
            if (!string.IsNullOrEmpty(verifyTalonario.Message)) { return verifyTalonario; }
            // The target user is found by email and may be the caller.
            var spec = new GetUserPermisionDetailByEmail(request.userEmail);
            var user = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(spec);
            Response verifyIfUsercanAddPointOfSale = _correlativeDomain.VerifyIfCanModifyUserPermision(user);
            if (!string.IsNullOrEmpty(verifyIfUsercanAddPointOfSale.Message)) { return verifyIfUsercanAddPointOfSale; }
            // Both ids are overwritten together; previous values are not kept.
            user.PointOfSaleId = request.pointOfSale;
            user.CorrelativeId = request.talonario;
            _unitOfWork.Repository<UserPermisionDetail>().UpdateEntity(user);
            var addedSuccessfully = await _unitOfWork.Complete();
            // Zero or fewer saved rows means the update did not persist.
            if (addedSuccessfully <= 0)
            {
                return new Response { Message = "Error al tratar de actuazar los datos" };
            }
            var message = "";

            // When the caller changed their own record, the message asks them to close and reopen
            // the session for the change to show.
            if (userPermision.Email == request.userEmail)
            {
                message = "Los datos se han actualizado pero se ha asignado otros datos usted mismo por lo tanto debe cerrar y volver a abrir sesion para que los cambios se vean reflejados";
            }
            else
            {
                message = "Los datos se han guardado";
            }

            return new Response
            {
                Data = message
            };
        }
    }
    /// <summary>
    /// Request body for AddNewUserTalonario: userId identifies the admin making the change,
    /// userEmail the user being changed.
    /// </summary>
    public class UserTalonario
    {

        /// <summary>
        /// Point of sale id, loaded with GetByIdAsync and written to the target user's
        /// PointOfSaleId.
        /// </summary>
        public int pointOfSale { get; set; }

        /// <summary>
        /// Invoice correlative id, loaded with GetByIdAsync and written to the target user's
        /// CorrelativeId.
        /// </summary>
        public int talonario { get; set; }

        public string userEmail { get; set; }
        public string userId { get; set; }
    }
}
