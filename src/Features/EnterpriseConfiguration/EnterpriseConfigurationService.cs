/*
 * Handles enterprise setup for the billing API. It creates a new enterprise together with its
 * default warehouse, point of sale, location, product category, units of measure, and cash and
 * credit pay accounts. It also serves the enterprise's data, pay types and warehouses to the
 * caller. Most public methods first turn the userId into a UserPermisionDetail through the token
 * service, have the domain object validate it, and load the enterprise by that permission's
 * EnterpriseId. Results come back in a Response: a non-empty Message signals failure and Data
 * carries the payload. Methods that change the user's enterprise or warehouse end by issuing a
 * token built from a stored permission row, so the client's claims follow the database.
 */
using FacturacionApi.Features.Auth;
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Configuration;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;
using FacturacionApi.Models.Entities;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.ProductsModel;
using FacturacionApi.Models.Entities.Specifications.Enterprise;
using FacturacionApi.Models.Entities.Specifications.Users;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace FacturacionApi.Features.EnterpriseConfiguration
{
    public class EnterpriseConfigurationService : IEnterpriseConfigurationService
    {
        /// <summary>
        /// Validation rules for enterprise input, user permissions and pay type requests; callers
        /// treat a non-empty Message in its Response as a failed check.
        /// </summary>
        private readonly EnterpriseConfigurationDomain _domain;
        /// <summary>
        /// Reads the permission detail carried by a user's token and issues new tokens from
        /// permission rows.
        /// </summary>
        private readonly ITokenService _tokenService;
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Used only by ChangeWarehouse to resolve the caller's permissions.
        /// </summary>
        private readonly IComonService _comonService;
        /// <summary>
        /// Used only by ChangeWarehouse to load the user's permission exceptions for the chosen
        /// warehouse.
        /// </summary>
        private readonly IConfigurationService _configuration;
        public EnterpriseConfigurationService(EnterpriseConfigurationDomain domain, ITokenService tokenService, IUnitOfWork unitOfWork, IComonService comonService, IConfigurationService configuration)
        {
            _domain = domain;
            _tokenService = tokenService;
            _unitOfWork = unitOfWork;
            _comonService = comonService;
            _configuration = configuration;
        }
        /// <summary>
        /// Creates an enterprise for a user who passes the domain check for the creation case (the
        /// true flag). It then seeds the enterprise's default records, attaches the new ids to the
        /// user's permission and returns user data with a new token.
        /// </summary>
        public async Task<Response> AddEnterprise(EnterpriseDTO enterprise)
        {
            // Input is validated before any lookup, so a bad form never reaches the token service
            // or the database.
            Response validateResponse = _domain.ValidateEnterprise(enterprise);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }

            UserPermisionDetail userPermision = GetUserPermisionDetail(enterprise.userId);
            Response validateUserpermissions = _domain.ValidateUserPermision(userPermision, true);

            if (!string.IsNullOrEmpty(validateUserpermissions.Message))
            {
                return validateUserpermissions;
            }

            // The token-derived permission is not the tracked database row; the stored row is
            // looked up by email, so a missing record stops the flow before anything is written.
            GetUserPermisionDetailByEmail specificationsByEmail = new GetUserPermisionDetailByEmail(userPermision.Email);
            UserPermisionDetail permisions = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(specificationsByEmail);
            
            if (permisions == null)
            {
                return new Response()
                {
                    Message = "No se pudieron encontrar sus permisos, favor intente de nuevo"
                };
            }

            //Ahora crear la empresa y sus datos correspondientes 

            Enterprise enterPrise = new Enterprise(enterprise.city, enterprise.address, enterprise.phone, enterprise.comercialName, enterprise.email, enterprise.rtn, enterprise.name);
            // Saved at once because the warehouse below needs the Id the database assigns to the
            // enterprise.
            _unitOfWork.Repository<Enterprise>().AddEntity(enterPrise);
            await _unitOfWork.Complete();

            WareHouse wareHouse = new WareHouse(enterPrise.Id, enterprise.address, enterPrise.ComercialName, enterPrise.Name, enterprise.rtn, enterPrise.Email, enterPrise.CellPhone);
            // Saved before the point of sale and location are built, since both reference
            // wareHouse.Id.
            _unitOfWork.Repository<WareHouse>().AddEntity(wareHouse);
            await _unitOfWork.Complete();

            PointOfSale pointOfSale = new PointOfSale(wareHouse.Id, enterprise.name);
            _unitOfWork.Repository<PointOfSale>().AddEntity(pointOfSale);
            await _unitOfWork.Complete();

            // From here on records are only queued; the single Complete call below writes the
            // location, category, three units and both pay accounts together.
            Localization localization = new Localization(enterprise.city, wareHouse.Id);
            _unitOfWork.Repository<Localization>().AddEntity(localization);
            
            ProductsCategory productsCategory = new ProductsCategory(enterPrise.Id);
            _unitOfWork.Repository<ProductsCategory>().AddEntity(productsCategory);

            // Each enterprise starts with three units of measure named Libra, Unidad and Default.
            UnitMeasurement libra = new UnitMeasurement(enterPrise.Id, "Libra");
            UnitMeasurement unit = new UnitMeasurement(enterPrise.Id, "Unidad");
            UnitMeasurement defaultUnit = new UnitMeasurement(enterPrise.Id, "Default");

            _unitOfWork.Repository<UnitMeasurement>().AddEntity(libra);
            _unitOfWork.Repository<UnitMeasurement>().AddEntity(unit);
            _unitOfWork.Repository<UnitMeasurement>().AddEntity(defaultUnit);


            // The two default pay accounts point at the generic pay types
            // Common.Configuration.Efectivo and Common.Configuration.Credito.
            PayTypeEnterprise efectivo = new PayTypeEnterprise(Common.Configuration.Efectivo, enterPrise.Id, "Efectivo", "Cuenta para Efectivo");
            PayTypeEnterprise credit = new PayTypeEnterprise(Common.Configuration.Credito, enterPrise.Id, "Credito", "Cuenta para Creditos");

            _unitOfWork.Repository<PayTypeEnterprise>().AddEntity(efectivo);
            _unitOfWork.Repository<PayTypeEnterprise>().AddEntity(credit);


            // These ids are set on the token-derived object, not on a tracked entity;
            // GenerateToken copies them onto the stored row and saves them.
            userPermision.EnterpriseId = enterPrise.Id;
            userPermision.WareHouseId = wareHouse.Id;
            userPermision.PointOfSaleId = pointOfSale.Id;

            // A positive count of written rows is taken as success, and zero falls through to the
            // generic error. The enterprise, warehouse and point of sale saved earlier stay in
            // place in either case.
            int successresult = await _unitOfWork.Complete();

            if (successresult > 0)
            {
                // Every setup flag is reported as done, and the token is regenerated so its claims
                // carry the new enterprise, warehouse and point of sale ids.
                UserDTO userResponse = new UserDTO()
                {
                    Email = userPermision.Email,
                    UserName = userPermision.Email,
                    hasEnterprise = Properties.SuccessResponse,
                    hasWareHouse = Properties.SuccessResponse,
                    hasPointOfSale = Properties.SuccessResponse,
                    hasCorrelative = Properties.SuccessResponse,
                    Token = await GenerateToken(userPermision)

                };

                return new Response()
                {
                    Data = userResponse
                };

            }

            return new Response()
            {
                Message = "Un error ha ocurrido"
            };
        }
        #region Jalmevia 
        /// <summary>
        /// Stores a name and contact pair; only the contact is required, and the name may be empty.
        /// </summary>
        public async Task<Response> AddNewJalmeviaConfiguration(Helpers.NewJalmeviaSuscription newJalmevia)
        {
            if (string.IsNullOrEmpty(newJalmevia.contact))
            {
                return new Response()
                {
                    Message = "El contacto no puede estar vacio"
                };
            }

            // The fully qualified name tells the stored entity apart from the request type of the
            // same name in the Helpers namespace.
            FacturacionApi.Models.Entities.Location.NewJalmeviaSuscription suscriptionAccount = new FacturacionApi.Models.Entities.Location.NewJalmeviaSuscription(newJalmevia.name, newJalmevia.contact);
            _unitOfWork.Repository<FacturacionApi.Models.Entities.Location.NewJalmeviaSuscription>().AddEntity(suscriptionAccount);
            
            int successResult = await _unitOfWork.Complete();
            if (successResult > 0)
            {
                return new Response()
                {
                    Data = "Exito al guardar los datos"
                };
            }

            return new Response()
            {
                Message = "Error al guardar los datos"
            };

        }





        #endregion
        /// <summary>
        /// Links a generic pay type to the caller's enterprise under a custom name and description.
        /// Checks run in order: permission, enterprise existence, request fields, then the pay type
        /// itself.
        /// </summary>
        public async Task<Response> AddPayEnterprise(PayTypeEnterpriseRequest request)
        {
            UserPermisionDetail user = GetUserPermisionDetail(request.userId);
            Response validateResponse = _domain.ValidateUserPermision(user, false);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }

            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(user.EnterpriseId);
            if(enterprise == null)
            {
                return new Response()
                {
                    Message = "No se pudo encontrar la empresa "
                };
            }
            Response validateProperty = _domain.ValidateAddEnterprisePayType(request);
            if (!string.IsNullOrEmpty(validateProperty.Message))
            {
                return validateProperty;
            }
            // An empty description falls back to the name; for example, name "Tarjeta" with no
            // description stores "Tarjeta" for both.
            if (string.IsNullOrEmpty(request.description))
            {
                request.description = request.name;
            }
            // request.id is the generic PayTipe id, and it is also passed as the pay type
            // reference of the new record.
            PayTipe payType = await _unitOfWork.Repository<PayTipe>().GetByIdAsync(request.id);
            if(payType == null)
            {
                return new Response()
                {
                    Message = "No se encontro el tipo de pago especificado"
                };
            }
            // Any PayTipe whose Name equals PayMethod.Credit is refused with the message that a
            // credit method already exists; no lookup of existing accounts is made.
            if(payType.Name == PayMethod.Credit)
            {
                return new Response()
                {
                    Message = "Ya tiene creado un metodo de pago para creditos"
                };
            }
            PayTypeEnterprise payTypeEnterprise = new PayTypeEnterprise(request.id, enterprise.Id, request.name, request.description);
            _unitOfWork.Repository<PayTypeEnterprise>().AddEntity(payTypeEnterprise);
            int result = await _unitOfWork.Complete();
            if (result <= 0)
            {
                return new Response()
                {
                    Message = "No se pudo actualizar ningun dato"
                };
            }
            return new Response()
            {
                Data = "Se guardo de forma exitosa"
            };
        }
        /// <summary>
        /// Returns the caller's enterprise as an EnterpriseDTO; userId is left unset in the result.
        /// </summary>
        public async Task<Response> GetEnterprise(string userId)
        {

            UserPermisionDetail user = GetUserPermisionDetail(userId);
            Response validateResponse = _domain.ValidateUserPermision(user, false);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }
            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(user.EnterpriseId);
            if (enterprise == null)
            {
                return new Response()
                {
                    Message = "No se pudo encontrar la empresa "
                };
            }
            EnterpriseDTO enterpriseDTO = new EnterpriseDTO()
            {
                name = enterprise.Name,
                comercialName = enterprise.ComercialName,
                city = enterprise.City,
                address = enterprise.Address,
                email = enterprise.Email,
                phone = enterprise.CellPhone,
                rtn = enterprise.RTN
            };

            return new Response()
            {
                Data = enterpriseDTO
            };
        }

        /// <summary>
        /// Builds dropdown entries from the enterprise's own pay accounts, with each value holding
        /// a PayTypeEnterprise id.
        /// </summary>
        public async Task<Response> GetEnterprisePayTypes(string userId)
        {
            UserPermisionDetail userDetail = GetUserPermisionDetail(userId);
            Response validateResponse = _domain.ValidateUserPermision(userDetail, false);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }

            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userDetail.EnterpriseId);
            if(enterprise == null)
            {
                return new Response()
                {
                    Message = "Debe tener configurada una empresa para usar esta funcion "
                };
            }

            GetPayTypeEnterprise specification = new GetPayTypeEnterprise(userDetail.EnterpriseId);
            var payTypes = await _unitOfWork.Repository<PayTypeEnterprise>().GetAllWithSpec(specification);
            List<DropDownData> response = new List<DropDownData>();
            // The "Seleccionar" entry with value "0" always comes first. An enterprise with no pay
            // accounts therefore gets a one-item list rather than an error.
            response.Add(new DropDownData() {
                viewValue = "Seleccionar",
                value ="0"
            });
            foreach (var item in payTypes)
            {
                response.Add(new DropDownData()
                {
                    value = item.Id.ToString(),
                    viewValue = item.Name
                });
            }

            return new Response()
            {
                Data = response
            };
        }
        /// <summary>
        /// Report form of the pay accounts; unlike GetEnterprisePayTypes, it returns an error
        /// message when the enterprise has none.
        /// </summary>
        public async Task<Response> GetPayTypesByEnterpriseReport(string userId)
        {
            UserPermisionDetail userDetail = GetUserPermisionDetail(userId);
            Response validateResponse = _domain.ValidateUserPermision(userDetail, false);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }

            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userDetail.EnterpriseId);
            if (enterprise == null)
            {
                return new Response()
                {
                    Message = "Debe tener configurada una empresa para usar esta funcion "
                };
            }

            var response = await GetPayTypes(userDetail.EnterpriseId);
            if (!response.Any())
            {
                return new Response()
                {
                    Message = "No tiene tipos de pago configurados"
                };
            }

            return new Response()
            {
                Data = response
            };



        }

        /// <summary>
        /// Maps every pay account of the given enterprise to a PayTypeResponse. It has no
        /// permission check of its own; GetPayTypesByEnterpriseReport validates before calling it.
        /// </summary>
        public async Task<List<PayTypeResponse>> GetPayTypes(int enterpriseId)
        {
            GetPayTypeEnterprise specification = new GetPayTypeEnterprise(enterpriseId);
            var payTypes = await _unitOfWork.Repository<PayTypeEnterprise>().GetAllWithSpec(specification);
            List<PayTypeResponse> response = new List<PayTypeResponse>();
            foreach (var item in payTypes)
            {
                // Reads item.PayTipe, so each result of the specification needs that related
                // record loaded.
                response.Add(new PayTypeResponse()
                {
                    id = item.Id,
                    name = item.Name,
                    Description = item.Description,
                    Type = item.PayTipe.Name
                });
            }
            return response;
        }

        /// <summary>
        /// Lists the platform-wide PayTipe records, not the enterprise's accounts; their ids are
        /// what AddPayEnterprise expects in request.id.
        /// </summary>
        public async Task<Response> GetPayTypesGenericValues(string userId)
        {
            UserPermisionDetail userDetail = GetUserPermisionDetail(userId);
            Response validateResponse = _domain.ValidateUserPermision(userDetail, false);
            if (!string.IsNullOrEmpty(validateResponse.Message))
            {
                return validateResponse;
            }

            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userDetail.EnterpriseId);
            if (enterprise == null)
            {
                return new Response()
                {
                    Message = "Debe tener configurada una empresa para usar esta funcion "
                };
            }

          // The enterprise lookup above only gates access; the pay types read here are not
          // filtered by enterprise.
          var payTypes = await _unitOfWork.Repository<PayTipe>().GetAllAsync();
            if (!payTypes.Any())
            {
                return new Response()
                {
                    Message = "No se encontraron tipos genericos de pagos"
                };
            }

            List<DropDownData> response = new List<DropDownData>();
            response.Add(new DropDownData()
            {
                value = "0",
                viewValue = "Seleccionar"
            });
            foreach (var item in payTypes)
            {
                response.Add(new DropDownData()
                {
                    value = Convert.ToString(item.Id),
                    viewValue = item.Name
                });
            }

            return new Response()
            {
                Data = response
            };
            

        }
        #region Metodos privados 

        /// <summary>
        /// Copies the enterprise, warehouse and point of sale ids onto the stored permission row
        /// found by email, saves it, and builds the token from that saved row. It reads the row
        /// without a null check, relying on AddEnterprise having found it beforehand.
        /// </summary>
        private async Task<string> GenerateToken(UserPermisionDetail permision)
        {
            GetUserPermisionDetailByEmail specificationsByEmail = new GetUserPermisionDetailByEmail(permision.Email);
            UserPermisionDetail permisionToEdit = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(specificationsByEmail);
            permisionToEdit.WareHouseId = permision.WareHouseId;
            permisionToEdit.PointOfSaleId = permision.PointOfSaleId;
            permisionToEdit.EnterpriseId = permision.EnterpriseId;
            await _unitOfWork.Complete();


            return _tokenService.CreateToken(permisionToEdit);
        }

        /// <summary>
        /// Returns dropdown entries for the enterprise's warehouses where the caller holds a
        /// permission row. It skips the domain permission check, and a missing enterprise yields an
        /// empty list.
        /// </summary>
        public async Task<List<DropDownData>> GetWareHouseByEnterprise(string userId)
        {
            UserPermisionDetail userDetail = GetUserPermisionDetail(userId);
            Enterprise enterprise = await _unitOfWork.Repository<Enterprise>().GetByIdAsync(userDetail.EnterpriseId);
            List<DropDownData> WareHouseList = new List<DropDownData>();
            if (enterprise == null)
            {
                return WareHouseList;
            }

            GetUserPermisionByEnterprise specifications = new GetUserPermisionByEnterprise(enterprise.Id, userDetail.Email);
            var permisions = await _unitOfWork.Repository<UserPermisionDetail>().GetAllWithSpec(specifications);
            GetWarehousesByEnterprise GetWareHousesSpecifications = new GetWarehousesByEnterprise(enterprise.Id);
            var wareHouses = await _unitOfWork.Repository<WareHouse>().GetAllWithSpec(GetWareHousesSpecifications);

            // Returns early only when both lists are empty; if just one is empty, the loop below
            // adds nothing anyway.
            if (!permisions.Any() && !wareHouses.Any())
            {
                return WareHouseList;
            }


            // Example: warehouses 3 and 5 with a permission row only for warehouse 5 give a single
            // entry with value "5".
            foreach (var item in wareHouses)
            {
                var userPermision = permisions.Where(x => x.WareHouseId == item.Id).FirstOrDefault();
                if (userPermision != null)
                {
                    WareHouseList.Add(new DropDownData()
                    {
                        value = Convert.ToString(item.Id),
                        viewValue = item.Name
                    });
                }
            }

            return WareHouseList;
        }
        /// <summary>
        /// Returns an empty UserPermisionDetail instead of null when the token service reports no
        /// token for userId, so callers can read its fields without a null check.
        /// </summary>
        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            bool hasToken = _tokenService.GetTokenResponse(userId);
            if (!hasToken)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }

        /// <summary>
        /// Switches the caller to another warehouse of the same enterprise by issuing a token built
        /// from the permission row for that warehouse; nothing is written to the database.
        /// </summary>
        public async Task<Response> ChangeWarehouse(int id, string userId)
        {
            //metodo para cambiar de bodega 

            UserPermisionDetail userDetail = _comonService.GetUserPermisionDetail(userId);

            // A zero id means the caller's permission has no enterprise or warehouse yet, so there
            // is no current context to switch from.
            if (userDetail.EnterpriseId == 0 || userDetail.WareHouseId == 0)
            {
                return new Response()
                {
                    Message = "Error al generar los permisos, favor vuelva a abrir o cerrar sesion o comuniquese con soporte"
                };
            }

            // The row must match the current enterprise, the caller's email and the target
            // warehouse id; a null result means the caller has no access to that warehouse.
            GetUserPermisionByEmailEnterpriseWarehouse specifications = new GetUserPermisionByEmailEnterpriseWarehouse(
                userDetail.EnterpriseId, userDetail.Email, id);

            var userPermisiosToReturn = await _unitOfWork.Repository<UserPermisionDetail>().GetByIdWithSpec(specifications);
            if(userPermisiosToReturn == null)
            {
                return new Response()
                {
                    Message = "Error al generar los permisos, favor vuelva a abrir o cerrar sesion o comuniquese con soporte"
                };
            }
            //acutalizar el context del usuario 


            var warehouse = await _unitOfWork.Repository<WareHouse>().GetByIdAsync(userPermisiosToReturn.WareHouseId);
            // A warehouse that cannot be found leaves the name empty instead of failing the
            // switch.
            string WareHouseName = warehouse != null ? warehouse.ComercialName : "";
            UserDTO userDTO = new UserDTO()
            {
                exceptionUserPermisionsList = await _configuration.GetUserPermisionsExceptions(userPermisiosToReturn.UserId, userPermisiosToReturn.WareHouseId),
                warehouseName = WareHouseName,
                Token = _tokenService.CreateToken(userPermisiosToReturn),
            };


            return new Response()
            {
                Data = userDTO
            };
        }





        #endregion


    }
}
