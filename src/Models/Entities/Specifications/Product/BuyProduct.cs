/*
 * An empty class with only a parameterless constructor; it defines no filter and is not a
 * specification.
 */
namespace FacturacionApi.Models.Entities.Specifications.Product
{
    public class BuyProduct
    {
        public BuyProduct()
        {
        }
    }
}
