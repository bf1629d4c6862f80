/*
 * Creates, edits and lists customers through the unit of work, limiting the work to the enterprise
 * found in the caller's token-based permission detail. A customer row is stored once, found by RTN
 * when adding, and tied to enterprises by separate CostumersWithEnterpriseDetail link rows, so one
 * customer can belong to several enterprises. Every write path resolves the permission detail
 * first, then runs the domain checks, and returns early with the first non-empty Message. Writes
 * are repository Add or Update calls followed by Complete, and the count it returns decides
 * success.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Specifications.Costumer;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;
using FacturacionApi.Utils;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace FacturacionApi.Features.Costumer
{
    public class CostumerService : ICostumer
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly CostumerDomain _costumerDomain;
        private readonly ITokenService _tokenService;

        public CostumerService(IUnitOfWork unitOfWork,CostumerDomain costumerDomain,ITokenService tokenservice)
        {
            _unitOfWork = unitOfWork;
            _costumerDomain = costumerDomain;
            _tokenService = tokenservice;
        }
        public async Task<Response> AddCostumer(CostumerRequestDTO costumer)
        {

            var userPermision = GetUserPermisionDetail(costumer.userIdentifiquer);

            // The user check runs before the field check, so a caller without an enterprise gets
            // that message even when the customer fields are also missing.
            var verifyInsert = _costumerDomain.VerifyInsertCostumer(userPermision);


            if(!string.IsNullOrEmpty(verifyInsert.Message))
            {
                return verifyInsert;
            }

            var resultDomain = _costumerDomain.VerifyCostumerPropierties(costumer);

            if(!string.IsNullOrEmpty(resultDomain.Message))
            {
                return resultDomain;
            }
   
            // At this point the user has an enterprise and Name and MiddleName are present. The
            // helper decides between creating a new customer and linking an existing one.
            var resultAdd = await AddWhenCostumerIsNotCreated(costumer,userPermision);


            return resultAdd;
        }


        public async Task<Response> EditCostumer(CostumerRequestDTO costumer)
        {
            var userPermision = GetUserPermisionDetail(costumer.userIdentifiquer);

            var verifyInsert = _costumerDomain.VerifyInsertCostumer(userPermision);


            if (!string.IsNullOrEmpty(verifyInsert.Message))
            {
                return verifyInsert;
            }

            var resultDomain = _costumerDomain.VerifyCostumerPropierties(costumer);

            if (!string.IsNullOrEmpty(resultDomain.Message))
            {
                return resultDomain;
            }

            var spec = new GetCostumerById(costumer.Id);

            var CostumerEdit = await _unitOfWork.Repository<Models.Entities.Users.Costumers>().GetByIdWithSpec(spec);

            // The customer must exist and must already be linked to the caller's enterprise. If
            // either is missing, the same not-found message is returned, so a customer linked only
            // to other enterprises is reported as not found.
            if(CostumerEdit == null || await _unitOfWork.Repository<CostumersWithEnterpriseDetail>()
                .GetByIdWithSpec(new CostumerByIdAndEnterpriseIdSpec(costumer.Id, userPermision.EnterpriseId)) == null)
            {
                return new Response { Message = "No se pudo encontrar este cliente" };
            }

            // Only non-empty incoming fields overwrite stored ones, so an empty value leaves a
            // field unchanged rather than clearing it. Name and MiddleName always pass here
            // because the domain check already required them.
            if (!string.IsNullOrEmpty(costumer.Name))
            {
                CostumerEdit.Name = costumer.Name;
            }

            if (!string.IsNullOrEmpty(costumer.RTN))
            {
                CostumerEdit.RTN = costumer.RTN;
            }

            if (!string.IsNullOrEmpty(costumer.MiddleName))
            {
                CostumerEdit.MiddleName = costumer.MiddleName;
            }

            if (!string.IsNullOrEmpty(costumer.CellPhone))
            {
                CostumerEdit.CellPhone = costumer.CellPhone;
            }

            if (!string.IsNullOrEmpty(costumer.Address))
            {
                CostumerEdit.Address = costumer.Address;
            }

            if (!string.IsNullOrEmpty(costumer.Email))
            {
                CostumerEdit.Email = costumer.Email;
            }

            _unitOfWork.Repository<Models.Entities.Users.Costumers>().UpdateEntity(CostumerEdit);

            // The count Complete returns must be positive for the update to count as saved.
            int result = await _unitOfWork.Complete();

            if(result <= 0)
            {
                return new Response { Message = "No se pudo actualizar el producto" };
            }
            // The updated entity itself is returned as Data.
            return new Response { Data = CostumerEdit };

        }

        private async Task<Response> AddWhenCostumerIsNotCreated(CostumerRequestDTO costumer, UserPermisionDetail userPermision)
        {
            // The check for an existing customer is by RTN across all enterprises, not by id or
            // name.
            var spec = new CostumerByRTN(costumer.RTN);
            var ResultFind  = await _unitOfWork.Repository<Models.Entities.Users.Costumers>().GetByIdWithSpec(spec);

            int costumerId = 0;

            if(ResultFind == null)
            {
                
                var costumerEntity = new Models.Entities.Users.Costumers(costumer.Name, costumer.MiddleName, costumer.RTN, costumer.Address, costumer.CellPhone, costumer.Email);
                _unitOfWork.Repository<Models.Entities.Users.Costumers>().AddEntity(costumerEntity);

                // The customer is saved before its enterprise link, and costumerId is read after
                // Complete so that a store-generated key has been assigned.
                var result = await _unitOfWork.Complete();

                costumerId = costumerEntity.Id;

                // If this save succeeds but the later link save fails, the customer remains
                // without a link. A retry with the same RTN then takes the already-created path
                // and adds only the link.
                if (result == 0)
                {
                    return new Response { Message = "Hubieron errores al momento de crear el cliente, intente de nuevo" };
                }
            }
            else
            {
               
                return await AddWhenCostumerIsAlreadyCreated(userPermision, ResultFind);


            }


            var resultCreate = await  CreateEnterpriseCostumerDetail(userPermision.EnterpriseId, costumerId);

            return resultCreate;

        }


        private async Task<Response> AddWhenCostumerIsAlreadyCreated(UserPermisionDetail userPermision, Models.Entities.Users.Costumers costumer)
        {
            var spec = new CostumerByIdAndEnterpriseIdSpec(costumer.Id, userPermision.EnterpriseId);
            var result = await _unitOfWork.Repository<Models.Entities.Users.CostumersWithEnterpriseDetail>().GetByIdWithSpec(spec);

            // Example: a customer with this RTN that is linked only to enterprise 2, added by a
            // user of enterprise 3, gets a new link. Repeating the same request then returns the
            // already-exists message.
            if (result == null)
            {
                var resultCreate = await CreateEnterpriseCostumerDetail(userPermision.EnterpriseId, costumer.Id);
                return resultCreate;
            }
            return new Response { Message = "El cliente ya existe para esta empresa" };

        }

        private async Task<Response> CreateEnterpriseCostumerDetail(int enterpriseId, int costumerID)
        {
            // Creates one enterprise-customer link and saves it at once in its own Complete call.
            // On success the new link entity, not the customer, is the response Data.
            var CostumerEnterpriseDetailNew = new CostumersWithEnterpriseDetail(enterpriseId, costumerID);
            _unitOfWork.Repository<Models.Entities.Users.CostumersWithEnterpriseDetail>().AddEntity(CostumerEnterpriseDetailNew);
            var resultNew = await _unitOfWork.Complete();

            if (resultNew <= 0)
            {
                return new Response { Message = "Hubo errores al momento de guardar el cliente" };
            }

            return new Response { Data = CostumerEnterpriseDetailNew };
        }

        

        public async Task<Response> GetCostumers()
        {
            // Loads all customers with no enterprise filter.
            var costumers = await _unitOfWork.Repository<Models.Entities.Users.Costumers>().GetAllAsync();

            return new Response { Data = costumers };
        }

        public async Task<Response> GetCostumersByEnterpriseSpec(string userId)
        {
            var userPermision = GetUserPermisionDetail(userId);
            
            // The insert check is reused here to confirm an enterprise is assigned before listing.
            var verifyInsert = _costumerDomain.VerifyInsertCostumer(userPermision);


            if (!string.IsNullOrEmpty(verifyInsert.Message))
            {
                return verifyInsert;
            }

            var CostumerResponse = await getCostumerList(userPermision.EnterpriseId);

            // An enterprise with no linked customers gets a message rather than an empty Data
            // list.
            if(!CostumerResponse.Any())
            {
                return new Response { Message = "No tiene clientes creados" };
            }


            return new Response { Data = CostumerResponse };


        }

        /// <summary>
        /// Maps each link row's Costumers navigation property into a request DTO, so the
        /// specification's query has to load that property. userIdentifiquer and isCreating stay at
        /// their defaults.
        /// </summary>
        private async Task<List<CostumerRequestDTO>> getCostumerList(int enterpriseId)
        {
            List<CostumerRequestDTO> costumerList = new List<CostumerRequestDTO>();
            var spec = new CostumerByEnterpriseSpecification(enterpriseId);
            var CostumerResponse = await _unitOfWork.Repository<Models.Entities.Users.CostumersWithEnterpriseDetail>().GetAllWithSpec(spec);

            if (!CostumerResponse.Any())
            {
                return costumerList;
            }

            foreach (var costumer in CostumerResponse)
            {
                costumerList.Add(new CostumerRequestDTO
                {
                    Id = costumer.Costumers.Id,
                    Name = costumer.Costumers.Name,
                    MiddleName = costumer.Costumers.MiddleName,
                    RTN = costumer.Costumers.RTN,
                    Address = costumer.Costumers.Address,
                    Email = costumer.Costumers.Email,
                    CellPhone = costumer.Costumers.CellPhone
                });
            }

            return costumerList;
        }

        public async Task<Response> GetCostumersByNameSpec(string name)
        {
            var spec = new CostumerByNameSpec(name);

            var result = await _unitOfWork.Repository<Models.Entities.Users.Costumers>().GetAllWithSpec(spec);

            return new Response { Data = result };
        }

        /// <summary>
        /// A failed token lookup yields a blank detail rather than null, and VerifyInsertCostumer
        /// then judges it by its EnterpriseId.
        /// </summary>
        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            bool tokenResult = _tokenService.GetTokenResponse(userId);

            if (!tokenResult)
            {
                return new UserPermisionDetail();
            }

            return _tokenService.GetTokenInfo(userId);
        }


        public async Task<Response> GetCostumersValues(string userId)
        {
            var userPermision = GetUserPermisionDetail(userId);

            var verifyInsert = _costumerDomain.VerifyInsertCostumer(userPermision);


            if (!string.IsNullOrEmpty(verifyInsert.Message))
            {
                return verifyInsert;
            }

            var CostumerResponse = await getCostumerList(userPermision.EnterpriseId);

            
            var CostumerValues = new List<DropDownData>();

            // The default entry comes first and is added even when the enterprise has no
            // customers, so this call succeeds with a one-entry list where
            // GetCostumersByEnterpriseSpec would return a message. Its value is the configured
            // default RTN, while customer entries use their Id.
            CostumerValues.Add(new DropDownData {value = Convert.ToString(Common.Configuration.DefaultCostumerRtn),viewValue = "Consumidor Final  - 0" });

            if (CostumerResponse.Any())
            {
                foreach (var costumer in CostumerResponse)
                {
                    // For Id 7, Name A, MiddleName B and RTN 123, the entry has value "7" and is
                    // shown as "A B - 123".
                    CostumerValues.Add(new DropDownData {value = Convert.ToString(costumer.Id),viewValue = costumer.Name + " " + costumer.MiddleName + " - " + costumer.RTN });
                }

            }

            return new Response { Data = CostumerValues };
        }


    }
}
