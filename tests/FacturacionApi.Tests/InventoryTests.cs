/*
 * Checks a product's kardex. Each stock movement appears in order with its running quantity and
 * value, and a seller role is refused.
 */
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class InventoryTests(ApiFixture api)
{
    [Fact]
    public async Task KardexListsEachMovementWithItsBalance()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "700");
        // Three movements are added on top of the stock the product starts with: a purchase of 10
        // at 70, an adjustment adding 6 and one removing 4.
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "Buy", quantity = 10, buyCost = 70, priceSale = 130, userId = shop.Token, description = "Compra" }, shop.Token);
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentAdd", quantity = 6, buyCost = 90, userId = shop.Token, description = "Hallado" }, shop.Token);
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentReduce", quantity = 4, buyCost = 60, userId = shop.Token, description = "Roto" }, shop.Token);

        var kardex = Data(await api.Get($"/api/Inventory/GetKardexByProductId?userId={shop.Token}&productId={id}", shop.Token));
        var rows = kardex.GetProperty("kardex").EnumerateArray().ToList();
        // The first Buy row is the product's opening stock, which is why four rows appear for
        // three posted movements.
        Assert.Equal(new[] { "Buy", "Buy", "AdjustmentAdd", "AdjustmentReduce" }, rows.Select(r => r.GetProperty("tipo").GetString()));
        // Balances run 10, then +10 = 20, +6 = 26 and -4 = 22.
        Assert.Equal(new[] { 10, 20, 26, 22 }, rows.Select(r => r.GetProperty("balanceCantidad").GetInt32()));
        Assert.Equal(60, rows[1].GetProperty("costoUnitario").GetDecimal());
        // 1560 = 26 × 60 and 1320 = 22 × 60, so both adjustments are valued at the running unit
        // cost of 60. The buyCost of 90 or 60 they send is not used.
        Assert.Equal(1560, rows[2].GetProperty("balanceValor").GetDecimal());
        Assert.Equal(1320, rows[3].GetProperty("balanceValor").GetDecimal());
        var header = kardex.GetProperty("encabezado");
        Assert.Equal("Producto 700", header.GetProperty("product").GetString());
        Assert.Equal("700", header.GetProperty("code").GetString());
        Assert.Equal("Default", header.GetProperty("ubicacion").GetString());
        Assert.Equal("Default Proveedor", header.GetProperty("proveedor").GetString());
    }

    [Fact]
    public async Task SellerCannotSeeTheKardex()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "701");
        string seller = await api.LoginAs(shop.Email, "Vendedor");
        var kardex = await api.Get($"/api/Inventory/GetKardexByProductId?userId={seller}&productId={id}", seller);
        Assert.Equal("Su usuario no tiene permisos para realizar esta acción", Message(kardex));
    }
}
