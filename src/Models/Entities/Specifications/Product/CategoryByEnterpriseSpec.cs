/*
 * Lists active product categories of one enterprise, matched on the entity's EnterpiseId property.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class CategoryByEnterpriseSpec : BaseSpecifications<ProductsCategory>
    {
        public CategoryByEnterpriseSpec(int enterpriseId) : base(x => x.EnterpiseId == enterpriseId && x.IsActive == true)
        {

        }
    }
}
