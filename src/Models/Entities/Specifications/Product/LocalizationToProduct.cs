/*
 * Lists active localizations of one warehouse with no includes, the same filter as
 * LocalizationByWareHouse.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class LocalizationToProduct : BaseSpecifications<Localization>
    {
        public LocalizationToProduct(int WareHouseId) : base(x => x.WareHouseId == WareHouseId && x.IsActive == true)
        {
        }
    }
}
