/*
 * The filter uses only the configuration id: every active detail of that configuration matches,
 * with no name comparison.
 */
using FacturacionApi.Models.Entities.Common;

namespace FacturacionApi.Models.Entities.Specifications.Configurations
{
    public class GetConfigurationDetailByConfigurationAndName : BaseSpecifications<ConfigurationDetail>
    {
        public GetConfigurationDetailByConfigurationAndName(int Configurationid) : base(x => x.ConfigurationId == Configurationid && x.IsActive == true)
        {

        }
    }
}
