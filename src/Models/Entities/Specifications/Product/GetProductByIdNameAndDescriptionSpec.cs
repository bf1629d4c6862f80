/*
 * Matches an active product only when Id, Name and Description all equal the arguments exactly;
 * any difference yields no result.
 */
using FacturacionApi.Models.Entities;

namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class GetProductByIdNameAndDescriptionSpec : BaseSpecifications<Products>
    {
        public GetProductByIdNameAndDescriptionSpec(int id, string name, string description) : base(x => x.Id == id && x.IsActive == true && x.Name == name && x.Description == description)
        {

        }

    }
}
