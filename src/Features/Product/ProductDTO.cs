/*
 * Defines the product request and response shapes. ProductDTO is used for create, update, delete
 * and print requests, and ProductResponseDTO for listings. ProductRequest pairs a product with
 * user and location ids, and ProductToDeleteRequest lists products for bulk deletion.
 */
namespace FacturacionApi.Features.Product;

public class ProductDTO
{
    
    public int Id { get; set; }
    public string name { get; set; }
    public decimal price { get; set; }
    public string description { get; set; }
    /// <summary>
    /// ProductDomain.VerifyProduct rejects 0 here, so a tax must be chosen.
    /// </summary>
    public int taxId { get; set; }
    public int categoryId { get; set; }
    public int unitMeasurementId { get; set; }
    public int localization { get; set; }
    /// <summary>
    /// Negative values fail VerifyProduct; zero is accepted.
    /// </summary>
    public int quantity { get; set; }
    public string code { get; set; }

    public decimal purcharsePrice { get; set; }

    /// <summary>
    /// Carries the caller's identifier as a string, unlike the int ProductRequest.userId.
    /// </summary>
    public string userIdentifiquer { get; set; }

    public int supplier { get; set; }

    public bool isAService { get; set; }
    public int printQuantity { get; set; }
    public bool generateCode { get; set; }
}

public class ProductResponseDTO
{
    public string Name { get; set; }
    public int ProductId { get; set; }
    public string ProductName { get; set; }
    public decimal ProductPrice { get; set; }
    public string categoryName { get; set; }
    public string localizationName { get; set; }
    public string TaxName { get; set; }
    public string inventoryStatus { get; set; }
    public string description { get; set; }
    public decimal purcharsePrice { get; set; }
    public string unitMeasurement { get; set; }
    public int actualInventary { get; set; }
    public string code { get; set; }

    public decimal discount { get; set; }

    public bool isAService { get; set; }
}

public class ProductRequest
{
    public ProductDTO product { get; set; }

    public int userId { get; set; }

    public int LocalizationId { get; set; }
}

public class ProductToDeleteRequest
{
    public string userIdentifiquer { get; set; }

    /// <summary>
    /// Bound from JSON; it stays null if the property is omitted.
    /// </summary>
    public IEnumerable<ProductToDeleteModel> productsToDelete { get; set; }
}

public class ProductToDeleteModel
{
    public int id { get; set; }

    public string name { get; set; }

    public string description { get; set; }
}
