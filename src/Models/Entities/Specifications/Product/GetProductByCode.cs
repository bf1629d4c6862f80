/*
 * Matches active products with the given Code in one enterprise; the same code in another
 * enterprise does not match.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class GetProductByCode : BaseSpecifications<Products>
    {
        public GetProductByCode(string code, int enterprise) : base(x => x.Code == code && x.EnterpriseId == enterprise && x.IsActive == true)
        {

        }
    }
}
