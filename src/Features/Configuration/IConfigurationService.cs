/*
 * Reads named configuration entries for a warehouse, and a user's permission exceptions within a
 * warehouse as text.
 */
using FacturacionApi.Features.Common;

namespace FacturacionApi.Features.Configuration
{
    public interface IConfigurationService
    {
        Task<List<ConfigurationDetailDTO>> GetConfigurationAsync(string configurationName, int WareHouseId);
        Task<string> GetUserPermisionsExceptions(string userId, int warehouseId);
    }
}
