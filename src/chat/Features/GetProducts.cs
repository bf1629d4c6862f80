/*
 * Explicit IGetProducts implementation whose GetProducts method has an empty body.
 */
namespace chat.Features
{
    public class GetProducts : IGetProducts
    {
        void IGetProducts.GetProducts()
        {
        }
    }
}
