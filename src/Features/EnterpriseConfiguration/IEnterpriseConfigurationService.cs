/*
 * Enterprise setup contract for creating enterprises and their pay types, reading enterprise and
 * pay-type data scoped to a user id, and listing or switching the warehouses a user can choose.
 * Most calls wrap their result in a Response; GetPayTypes and GetWareHouseByEnterprise return
 * typed lists directly.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.EnterpriseConfiguration.Helpers;

namespace FacturacionApi.Features.EnterpriseConfiguration
{
    public interface IEnterpriseConfigurationService
    {
        Task<Response> AddEnterprise(EnterpriseDTO enterprise);
        Task<Response> AddPayEnterprise(PayTypeEnterpriseRequest request);
        Task<Response> GetEnterprise(string userId);
        Task<Response> GetEnterprisePayTypes(string userId);
        Task<Response> GetPayTypesByEnterpriseReport(string userId);
        Task<Response> GetPayTypesGenericValues(string userId);
        Task<List<PayTypeResponse>> GetPayTypes(int enterpriseId);
        Task<Response> AddNewJalmeviaConfiguration(NewJalmeviaSuscription newJalmevia);
        Task<List<DropDownData>> GetWareHouseByEnterprise(string userId);
        Task<Response> ChangeWarehouse(int id, string userId);
    }
}
