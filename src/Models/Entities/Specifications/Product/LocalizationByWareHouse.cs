/*
 * Lists active localizations of one warehouse; its filter is identical to LocalizationToProduct's.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class LocalizationByWareHouse : BaseSpecifications<Localization>
    {
        public LocalizationByWareHouse(int WareHouseId) : base(x=> x.WareHouseId == WareHouseId && x.IsActive == true)
        {

        }
    }
}
