/*
 * Declares an empty InventaryTransaccionType class and an inventory transaction model holding
 * product, type, quantity, cost, sale price, warehouse and user.
 */
namespace FacturacionApi.Features.Product.Models;

public class InventaryTransaccionType
{
}

public class ProductInventoryTransaccion
{
    public int productId { get; set; }
    public string transaccionType { get; set; }

    public int quantity { get; set; }
    public decimal buyCost { get; set; }
    public decimal priceSale { get; set; }
    
    public int wareHouse { get; set; }
    
    public string userId { get; set; }
}
