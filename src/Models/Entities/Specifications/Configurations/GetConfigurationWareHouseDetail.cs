/*
 * Matches active warehouse-level configuration details for one warehouse and one configuration
 * detail id; both ids must match.
 */
using FacturacionApi.Models.Entities.Common;

namespace FacturacionApi.Models.Entities.Specifications.Configurations
{
    public class GetConfigurationWareHouseDetail : BaseSpecifications<ConfigurationDetailWarehouse>
    { 
        public GetConfigurationWareHouseDetail(int WareHouse,int ConfigurationDetail):base(x => x.WareHouseId == WareHouse && x.ConfigurationDetailId == ConfigurationDetail && x.IsActive == true)
        {

        }
    }
}
