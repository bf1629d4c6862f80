/*
 * A product category owned by one enterprise, created active with a name and a description.
 */
using chat.Models.Entities;

namespace FacturacionApi.Models.Entities
{
    public class ProductsCategory : BaseClass
    {
        public ProductsCategory()
        {

        }

        /// <summary>
        /// The category every new enterprise starts with.
        /// </summary>
        public ProductsCategory(int enterpriseId) : this(enterpriseId, "Default", "Default")
        {
        }

        /// <summary>
        /// Stores only the enterprise id in EnterpiseId; no navigation to the enterprise is kept.
        /// </summary>
        public ProductsCategory(int enterpriseId, string name, string description)
        {
            EnterpiseId = enterpriseId;
            Name = name;
            Description = description;
            IsActive = true;
        }

        public int EnterpiseId { get; set; }
    }
}
