/*
 * Lists all active products of one enterprise, without loading any related entities.
 */
using FacturacionApi.Models.Entities;
namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class ProductsByEnterprise : BaseSpecifications<Products>
    {
        public ProductsByEnterprise(int enterpriseId) : base(x => x.EnterpriseId == enterpriseId && x.IsActive == true)
        {

        }
    }
}
