/*
 * Fetches an active product by Id with its Suppliers and Localization navigations loaded.
 */
namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class GetProducByIdWithSpec : BaseSpecifications<Products>
    {
        public GetProducByIdWithSpec(int productId): base(x => x.Id == productId && x.IsActive == true)
        {
            AddInclude(p => p.Suppliers);
            AddInclude(p => p.Localization);
        }
    }
}
