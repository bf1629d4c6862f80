/*
 * Matches active Configuration rows whose Name equals the argument exactly.
 */
using FacturacionApi.Models.Entities.Common;

namespace FacturacionApi.Models.Entities.Specifications.Configurations
{
    public class GetConfigurationByName : BaseSpecifications<Configuration>
    {
        public GetConfigurationByName(string name) : base(x => x.Name == name && x.IsActive == true)
        {

        }
    }
}
