/*
 * Matches a customer by Id alone, inactive records included.
 */
using FacturacionApi.Models.Entities.Users;

namespace FacturacionApi.Models.Entities.Specifications.Costumer
{
    public class GetCostumerById : BaseSpecifications<Costumers>
    {
        public GetCostumerById(int id) : base(x => x.Id == id)
        {
        }
    }
}
