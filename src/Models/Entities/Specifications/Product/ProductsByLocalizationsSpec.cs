/*
 * Lists active products stored at one localization, loading localization, tax types, category and
 * unit of measurement so they are available without further queries.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class ProductsByLocalizationsSpec : BaseSpecifications<Products>
    {
        public ProductsByLocalizationsSpec(int localizationId) : base(x => x.LocalizationId == localizationId && x.IsActive == true)
        {
            AddInclude(p => p.Localization);
            AddInclude(p => p.TaxTypes);
            AddInclude(p => p.Category);
            AddInclude(p => p.UnitMeasurement);
        }
    }
}
