/*
 * Matches active log entries for one user name and warehouse number with Date between initial and
 * final, both bounds inclusive.
 */
namespace FacturacionApi.Models.Entities.Specifications.Logger
{
    public class GetLoggerByUserNameAndWarehouse : BaseSpecifications<FacturacionApi.Models.Entities.Logger.Logger>
    {
        public GetLoggerByUserNameAndWarehouse(string name,int wareHouseId, DateTime initial,DateTime final):base(x=> x.WareHouse == wareHouseId && x.User == name && x.IsActive == true && x.Date >= initial && x.Date <= final )
        {

        }
    }
}
