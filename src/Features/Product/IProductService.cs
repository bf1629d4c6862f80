/*
 * Product contract for adding, updating and deleting products singly or by list, reading products,
 * categories, units of measure and discounts scoped to a user, recording product transactions, and
 * preparing product data for printing.
 */
using FacturacionApi.Features.Common;
using FacturacionApi.Features.Logger;
using FacturacionApi.Features.Product.Models;

namespace FacturacionApi.Features.Product
{
    public interface IProductService
    {
        Task<Response> AddProduct(ProductDTO request);
        Task<Response> UpdateProduct(ProductDTO request);
        /// <summary>
        /// DeleteProduct takes the whole product DTO, while DeleteProductByList takes a separate
        /// request type that covers several products.
        /// </summary>
        Task<Response> DeleteProduct(ProductDTO request);
        Task<Response> DeleteProductByList(ProductToDeleteRequest request);
        Task<Response> GetProductByWareHouse(string userId);
        Task<Response> GetCategoryByWareHouse(string request);
        Task<Response> GetUMByEnterprise(string request);
        Task<Response> GetCategoryByEnterprise(string userId);
        Task<Response> AddNewCategory(CategoryDTO category);
        Task<Response> GetProductsValues(string userId);
        Task<Response> AddProductTransaccion(ProductTransaccion request);
        Task<Response> GetDiscountsByWarehouse(string UserId);
        Task<Response> AddNewDiscount(DiscountDTO discount);
        Task<Response> PrintProductInformation(ProductDTO request);
        /// <summary>
        /// Discounts are added from a DTO but deleted by user id and discount id.
        /// </summary>
        Task<Response> DeleteDiscount(string userId, int Id);
        Task<Response> TestAudio();
        /// <summary>
        /// Looked up by product id, unlike PrintProductInformation, which takes the DTO; only a
        /// product of the user's enterprise is returned.
        /// </summary>
        Task<Response> GetProductInformationToPrint(string userId, int id);
    }
}
