/*
 * Matches a localization by Id; an inactive one with that Id is excluded.
 */
using FacturacionApi.Models.Entities.Location;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class LocalizationByIdSpec : BaseSpecifications<Localization>
    {
        public LocalizationByIdSpec(int id) : base(x=> x.Id == id && x.IsActive == true)
        {
        }
    }
}
