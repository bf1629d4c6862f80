/*
 * Creates, edits and lists suppliers for the enterprise of the calling user, which is found from
 * the user id through the token service. Writes go through the unit of work, where each Complete
 * call saves pending changes and a result of zero or less is treated as failure. Supplier rows are
 * shared: a supplier is matched by RTN and linked to an enterprise through a
 * SupplierEnterpriseDetail row, so several enterprises can point at one supplier. Reads list an
 * enterprise's suppliers by walking those links.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Specifications.Suppliers;
using FacturacionApi.Models.Entities.SupplierModel;
using FacturacionApi.Models.Entities.Users;
using FacturacionApi.Models.Repositories.UnitOfWork;

namespace FacturacionApi.Features.Supplier
{
    public class SupplierService : ISupplierService
    {
        private readonly IUnitOfWork _unitOfWork;
        private readonly ITokenService _tokenService;
        private readonly SupplierDomain _supplierDomain;

        public SupplierService(IUnitOfWork unitOfWork, ITokenService tokenService, SupplierDomain supplierDomain)
        {
            _unitOfWork = unitOfWork;
            _tokenService = tokenService;
            _supplierDomain = supplierDomain;
        }
        public async Task<Response> AddSupplier(SupplierDTO request)
        {
            // The user check runs before the property check, and both run before any write;
            // isCreating then picks the edit path or the insert path.
            var userPermisionDetail = GetUserPermisionDetail(request.userIdentifiquer);
            var validUserToAdd = _supplierDomain.VerifyInsertSupplier(userPermisionDetail);
            if (!string.IsNullOrEmpty(validUserToAdd.Message))
                return validUserToAdd;

            var validSupplierProperties = _supplierDomain.VerifySupplierPropierties(request);
            if (!string.IsNullOrEmpty(validSupplierProperties.Message))
                return validSupplierProperties;

            if (!request.isCreating)
                return await EditSupplier(request, userPermisionDetail);

            return await AddWhenSupplierIsNotCreated(request, userPermisionDetail);
        }
        private async Task<Response> EditSupplier(SupplierDTO supplier, UserPermisionDetail userPermision)
        {
            // The supplier is looked up through the enterprise's links, so only suppliers linked
            // to the caller's enterprise can be edited; an Id belonging to another enterprise
            // yields "not found".
            var supplierEdit = (await _unitOfWork.Repository<SupplierEnterpriseDetail>().GetAllWithSpec(new GetSuplirByEnterprise(userPermision.EnterpriseId)))
                .FirstOrDefault(x => x.SuppliersId == supplier.Id)?.Suppliers;
            if (supplierEdit == null)
                return new Response() { Message = "No se pudo encontrar este proveedor" };

            // The shared Suppliers row is changed in place, so the new values appear for every
            // enterprise linked to it.
            supplierEdit.Name = supplier.Name;
            supplierEdit.MiddleName = supplier.MiddleName;
            supplierEdit.RTN = supplier.RTN;
            supplierEdit.Address = supplier.Address;
            supplierEdit.CellPhone = supplier.CellPhone;
            _unitOfWork.Repository<Suppliers>().UpdateEntity(supplierEdit);
            if (await _unitOfWork.Complete() <= 0)
                return new Response() { Message = "No se pudo actualizar el proveedor" };

            return new Response() { Data = supplierEdit };
        }
        private async Task<Response> AddWhenSupplierIsNotCreated(SupplierDTO supplier, UserPermisionDetail userPermision)
        {
            var supplierSpec = new GetSupplierByRTN(supplier.RTN);
            var supplierId = 0;
            // If the RTN is already on file, that row is reused instead of inserting a duplicate,
            // and the request's name and other fields are ignored.
            var supplierExist = await _unitOfWork.Repository<Suppliers>().GetByIdWithSpec(supplierSpec);
            if (supplierExist == null)
            {
                Suppliers supplierEntity = new Suppliers(supplier.Name, supplier.MiddleName, supplier.RTN, supplier.Address, supplier.CellPhone);
                _unitOfWork.Repository<Suppliers>().AddEntity(supplierEntity);
                var createCompleted = await _unitOfWork.Complete();
                // The Id is read only after Complete has saved the new row.
                supplierId = supplierEntity.Id;
                if (createCompleted == 0)
                    return new Response() { Message = "Hubieron errores al momento de crear el proveedor, intente de nuevo" };
            }
            else
            {
                supplierId = supplierExist.Id;
                // Example: a supplier with RTN X is linked only to enterprise 5, and a user of
                // enterprise 7 adds it. No supplier row is created and only a new link (7, its Id)
                // is saved. A second add from enterprise 5 is refused here.
                if ((await getSuppliersList(userPermision.EnterpriseId)).Any(x => x.Id == supplierId))
                    return new Response() { Message = "El proveedor ya existe para esta empresa" };
            }
            var result = await CreateEnterpriseSupplierDetail(userPermision.EnterpriseId, supplierId);
            return result;
        }

        private async Task<Response> CreateEnterpriseSupplierDetail(int enterpriseId, int supplierId)
        {
            // On the insert path, this is a second, separate Complete after the supplier itself
            // was saved.
            SupplierEnterpriseDetail SupplierEnterpriseDetailNew = new SupplierEnterpriseDetail(enterpriseId, supplierId);
            _unitOfWork.Repository<SupplierEnterpriseDetail>().AddEntity(SupplierEnterpriseDetailNew);
            if (await _unitOfWork.Complete() <= 0)
            {
                return new Response() { Message = "Hubo errores al momento de guardar el proveedor" };
            }
            return new Response() { Data = SupplierEnterpriseDetailNew };
        }
        public async Task<Response> GetSuppliersByEnterprise(string userId)
        {
            var userPermisionDetail = GetUserPermisionDetail(userId);
            var validUserToAdd = _supplierDomain.VerifyInsertSupplier(userPermisionDetail);
            if (!string.IsNullOrEmpty(validUserToAdd.Message))
                return validUserToAdd;

            // An empty list is reported as a message rather than as empty data.
            var supplierList = await getSuppliersList(userPermisionDetail.EnterpriseId);
            if (!supplierList.Any())
                return new Response() { Message = "No tiene Proveedores creados" };

            return new Response() { Data = supplierList };
        }

        private async Task<List<SupplierDTO>> getSuppliersList(int enterpriseId)
        {
            List<SupplierDTO> supplierList = new List<SupplierDTO>();
            var supplierSpec = new GetSuplirByEnterprise(enterpriseId);
            var enterpriseSupplierDetail = await _unitOfWork.Repository<SupplierEnterpriseDetail>().GetAllWithSpec(supplierSpec);
            if (!enterpriseSupplierDetail.Any())
                return supplierList;

            foreach (var supplier in enterpriseSupplierDetail)
            {
                // This relies on each link's Suppliers being populated by the specification;
                // isCreating and userIdentifiquer keep their default values.
                supplierList.Add(new SupplierDTO()
                {
                    Id = supplier.Suppliers.Id,
                    Name = supplier.Suppliers.Name,
                    MiddleName = supplier.Suppliers.MiddleName,
                    RTN = supplier.Suppliers.RTN,
                    Address = supplier.Suppliers.Address,
                    CellPhone = supplier.Suppliers.CellPhone
                });
            }
            return supplierList;
        }
        public async Task<Response> GetSupplierValues(string userId)
        {
            var userPermisionDetail = GetUserPermisionDetail(userId);
            var validUserToAdd = _supplierDomain.VerifyInsertSupplier(userPermisionDetail);
            if (!string.IsNullOrEmpty(validUserToAdd.Message))
                return validUserToAdd;

            var supplierList = await getSuppliersList(userPermisionDetail.EnterpriseId);
            var dropDownDatas = new List<DropDownData>();
            // The default entry comes first, so the dropdown has at least one option even when the
            // enterprise has no suppliers.
            dropDownDatas.Add(new DropDownData() { value = Convert.ToString(Common.Configuration.DefaultSupplierId), viewValue = "Default Proveedor - 0" });
            if (supplierList.Any())
            {
                foreach (var supplier in supplierList)
                {
                    // Each label reads "Name MiddleName - RTN"; for example, N, M and R give "N M
                    // - R".
                    dropDownDatas.Add(new DropDownData() { value = Convert.ToString(supplier.Id), viewValue = supplier.Name + " " + supplier.MiddleName + " - " + supplier.RTN });
                }
            }
            return new Response() { Data = dropDownDatas };
        }
        private UserPermisionDetail GetUserPermisionDetail(string userId)
        {
            // When the token lookup fails, an empty UserPermisionDetail is returned instead of
            // null, so VerifyInsertSupplier's null check passes and its EnterpriseId check decides
            // the outcome.
            var resultToken = _tokenService.GetTokenResponse(userId);
            if (!resultToken)
                return new UserPermisionDetail();

            return _tokenService.GetTokenInfo(userId);
        }
    }
}
