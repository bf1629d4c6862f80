/*
 * Holds one sellable item of an enterprise: sale and purchase price, code, stock count, a service
 * flag, and the ids of its category, tax type, location, unit, supplier, enterprise and warehouse,
 * with navigation properties for five of them. The full constructor sets every field at once and
 * marks the product active. The empty one leaves all of them at their defaults.
 */
using chat.Models.Entities;
using FacturacionApi.Models.Entities.Invoices;
using FacturacionApi.Models.Entities.Location;
using FacturacionApi.Models.Entities.ProductsModel;
using FacturacionApi.Models.Entities.SupplierModel;

namespace FacturacionApi.Models.Entities
{
    /// <summary>
    /// Product of one enterprise, kept in one location of a warehouse. ActualInventary is its stock.
    /// </summary>
    public class Products : BaseClass
    {
        public Products()
        {

        }

        /// <summary>
        /// quantity becomes the starting stock and supplier is the supplier's id. Only ids are set,
        /// so navigation properties stay null until they are loaded or assigned, as SeedData does.
        /// </summary>
        public Products(string name, string description, decimal price, int categoryId, int taxId,
            int localizationId, int unitMeasurementId, string code, int quantity, decimal purcharsePrice,
            int supplier, bool isAService, int enterpriseId, int wareHouseId)
        {
            Name = name;
            Description = description;
            Price = price;
            CategoryId = categoryId;
            TaxTypesId = taxId;
            LocalizationId = localizationId;
            UnitMeasurementId = unitMeasurementId;
            Code = code;
            ActualInventary = quantity;
            PurcharsePrice = purcharsePrice;
            SuppliersId = supplier;
            IsAService = isAService;
            EnterpriseId = enterpriseId;
            WareHouseId = wareHouseId;
            IsActive = true;
        }

        public decimal Price { get; set; }
        public decimal PurcharsePrice { get; set; }
        public string Code { get; set; }
        public int ActualInventary { get; set; }
        public bool IsAService { get; set; }
        public int CategoryId { get; set; }
        public ProductsCategory Category { get; set; }
        public int TaxTypesId { get; set; }
        public TaxTypes TaxTypes { get; set; }
        public int LocalizationId { get; set; }
        public Localization Localization { get; set; }
        public int UnitMeasurementId { get; set; }
        public UnitMeasurement UnitMeasurement { get; set; }
        public int SuppliersId { get; set; }
        public Suppliers Suppliers { get; set; }
        public int EnterpriseId { get; set; }
        public int WareHouseId { get; set; }
    }
}
