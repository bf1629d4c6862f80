/*
 * Customer contract for listing customers all at once, by the user's enterprise or by name, and
 * for adding and editing one from the same request DTO.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Costumer
{
    public interface ICostumer
    {
        Task<Response> GetCostumers();
        Task<Response> GetCostumersByEnterpriseSpec(string userId);
        Task<Response> GetCostumersByNameSpec(string name);
        Task<Response> AddCostumer(CostumerRequestDTO costumer);
        Task<Response> GetCostumersValues(string userId);
        Task<Response> EditCostumer(CostumerRequestDTO costumer);
    }
}
