/*
 * Reads configuration through the unit of work: a named configuration, its detail entries, and
 * each entry's value for one warehouse, flattened into name/value pairs. It also gathers the names
 * of a user's permission exceptions for a warehouse into one comma-separated string. The class
 * keeps no state beyond the injected unit of work.
 */
using FacturacionApi.Features.Auth.TokenService;
using FacturacionApi.Features.Common;
using FacturacionApi.Models.Entities.Specifications.Configurations;
using FacturacionApi.Models.Entities.Specifications.Costumer;
using FacturacionApi.Models.Entities.Specifications.Users;
using FacturacionApi.Models.Repositories.GenericRepository;
using FacturacionApi.Models.Repositories.UnitOfWork;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace FacturacionApi.Features.Configuration
{
    public class ConfigurationService : IConfigurationService
    {
        private readonly IUnitOfWork _unitOfWork;
        public ConfigurationService(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }
        public async Task<List<ConfigurationDetailDTO>> GetConfigurationAsync(string configurationName,int WareHouseId)
        {
            var spec = new GetConfigurationByName(configurationName);
            var configuration = await _unitOfWork.Repository<Models.Entities.Common.Configuration>().GetByIdWithSpec(spec);

            // Details are looked up by the id of the configuration found above, so the name lookup
            // has to come first.
            var specConfigurationDetail = new GetConfigurationDetailByConfigurationAndName(configuration.Id);

            var configurationDetails = await _unitOfWork.Repository<Models.Entities.Common.ConfigurationDetail>().GetAllWithSpec(specConfigurationDetail);

            var detailValues = new List<ConfigurationDetailDTO>();

            // Each detail costs one more repository query for its warehouse value. Details with no
            // row for this warehouse are left out, so the result can be shorter than the detail
            // list or empty.
            foreach (var detail in configurationDetails)
            {
                var spect = new GetConfigurationWareHouseDetail(WareHouseId, detail.Id);
                var configurationWareHouse = await _unitOfWork.Repository<Models.Entities.Common.ConfigurationDetailWarehouse>().GetByIdWithSpec(spect);

                if (configurationWareHouse != null)
                {
                    detailValues.Add(new ConfigurationDetailDTO
                    {
                        Name = detail.Name,
                        Value = configurationWareHouse.Value
                    });
                }
            }


            return detailValues;
        }


        public async Task<string> GetUserPermisionsExceptions(string userId,int warehouseId)
        {
            var spec = new GetUserException(userId, warehouseId);

            var users = await _unitOfWork.Repository<Models.Entities.Users.PermisionExceptionDetail>().GetAllWithSpec(spec);

            var ExceptionNames = new List<string>();

            foreach(var user in users)
            {
                ExceptionNames.Add(user.Name);
            }

            // Names are joined in query order: two exceptions named A and B give "A, B", and no
            // exceptions give an empty string.
            return string.Join(", ", ExceptionNames);
        }
    }

    public static class ConfigurationsName
    {
        public static string Email = "Email";
    }
}
