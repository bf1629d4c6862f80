/*
 * Exercises the product, category, discount, inventory-transaction, label, download and audio
 * endpoints through the shared API fixture. Most tests use a fresh shop so its lists and codes
 * start empty. Tests read JSON through Data and error text through Message, and a null Message
 * means the call succeeded. LocalizationOf bypasses HTTP and queries the database in a service
 * scope for the location of a token's warehouse, so a test can send both its own and a foreign
 * location id. Several tests chain calls, so later assertions depend on the stock, prices or
 * discounts left by earlier ones.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using chat.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class ProductTests(ApiFixture api)
{
    /// <summary>
    /// Pulls one string property from every element of a JSON array; the default, viewValue, is the
    /// display field of the value lists.
    /// </summary>
    private static IEnumerable<string> Values(System.Text.Json.JsonElement list, string name = "viewValue") =>
        list.EnumerateArray().Select(x => x.GetProperty(name).GetString());

    private async Task<int> LocalizationOf(string token)
    {
        // ReadJwtToken only parses the token without checking its signature, which is enough to
        // read the WareHouse claim.
        int wareHouse = int.Parse(new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.First(c => c.Type == "WareHouse").Value);
        using var scope = api.Factory.Services.CreateScope();
        // SingleAsync fails the test unless the warehouse has exactly one location.
        return await scope.ServiceProvider.GetRequiredService<FacturacionDbContext>().Localization.Where(l => l.WareHouseId == wareHouse).Select(l => l.Id).SingleAsync();
    }

    [Fact]
    public async Task CategoriesAreListedAndAdded()
    {
        var shop = await api.NewShop();
        Assert.Null(Message(await api.Post("/api/Product/AddNewCategory", new { name = "Bebidas", description = "Frias", userIdentifiquer = shop.Token }, shop.Token)));
        // A new shop already owns a Default category and the new one follows it; both list
        // endpoints must agree even though they expose the name under different fields.
        Assert.Equal(new[] { "Default", "Bebidas" }, Values(Data(await api.Get($"/api/Product/GetCategoryByEnterprise?userId={shop.Token}", shop.Token))));
        Assert.Equal(new[] { "Default", "Bebidas" }, Values(Data(await api.Get($"/api/Product/GetCategorys?userId={shop.Token}", shop.Token)), "name"));

        var noName = await api.Post("/api/Product/AddNewCategory", new { name = "", description = "Frias", userIdentifiquer = shop.Token }, shop.Token);
        Assert.Equal("Favor agregue un nombre a la categoria", Message(noName));
    }

    [Fact]
    public async Task AddNewProductSavesItWithItsInitialStock()
    {
        var shop = await api.NewShop();
        // Category index 0 is Default and unit index 1 is the one asserted as Unidad below.
        int category = int.Parse(Data(await api.Get($"/api/Product/GetCategoryByEnterprise?userId={shop.Token}", shop.Token))[0].GetProperty("value").GetString());
        int unit = int.Parse(Data(await api.Get($"/api/Product/GetUMByEnterprise?userId={shop.Token}", shop.Token))[1].GetProperty("value").GetString());
        var added = await api.Post("/api/Product/AddNewProduct", ApiFixture.Product(shop.Token, "750", categoryId: category, unitMeasurementId: unit), shop.Token);
        Assert.Equal("Exito al guardar los datos", Data(added).GetString());

        var product = Data(await api.Get($"/api/Product/GetByWareHouse?userid={shop.Token}", shop.Token))[0];
        Assert.Equal("Default", product.GetProperty("localizationName").GetString());
        Assert.Equal("ISV 15%", product.GetProperty("taxName").GetString());
        Assert.Equal("Unidad", product.GetProperty("unitMeasurement").GetString());
        // Stock starts at 10, and the kardex must hold a single Buy entry for those 10 units, so
        // initial stock is booked as a purchase.
        Assert.Equal(10, product.GetProperty("actualInventary").GetInt32());
        // Skip(1) drops the placeholder that heads the list (see the emptied list at the end of
        // the update test); entries join code and name with two dashes.
        Assert.Equal(new[] { "750--Producto 750" }, Values(Data(await api.Get($"/api/Product/GetProductValues?userId={shop.Token}", shop.Token))).Skip(1));

        var kardex = Data(await api.Get($"/api/Inventory/GetKardexByProductId?userId={shop.Token}&productId={product.GetProperty("productId").GetInt32()}", shop.Token));
        var first = Assert.Single(kardex.GetProperty("kardex").EnumerateArray());
        Assert.Equal("Buy", first.GetProperty("tipo").GetString());
        Assert.Equal(10, first.GetProperty("entradaCantidad").GetInt32());
    }

    [Fact]
    public async Task ProductCodesFollowTheirRules()
    {
        var shop = await api.NewShop();
        // An empty code and a null code with generateCode both receive generated codes starting at
        // 100; Order() is used because list order is not part of the rule.
        await api.Post("/api/Product/AddNewProduct", ApiFixture.Product(shop.Token, "", generateCode: true), shop.Token);
        await api.Post("/api/Product/AddNewProduct", ApiFixture.Product(shop.Token, null, generateCode: true), shop.Token);
        var products = Data(await api.Get($"/api/Product/GetByWareHouse?userid={shop.Token}", shop.Token));
        Assert.Equal(new[] { "100", "101" }, Values(products, "code").Order());
        Assert.All(products.EnumerateArray(), p => Assert.Equal("Default", p.GetProperty("categoryName").GetString()));

        // 101 was generated above, so a manual code that collides with a generated one is refused.
        var same = await api.Post("/api/Product/AddNewProduct", ApiFixture.Product(shop.Token, "101"), shop.Token);
        Assert.Equal("El producto con el codigo 101 ya existe", Message(same));
        var shortCode = await api.Post("/api/Product/AddNewProduct", ApiFixture.Product(shop.Token, "12"), shop.Token);
        Assert.Equal("El codigo ingresado debe tener minimo 3 numeros", Message(shortCode));
    }

    [Fact]
    public async Task ProductsGoOnlyToALocationOfTheUsersWarehouse()
    {
        var shop = await api.NewShop();
        var other = await api.NewShop();
        int otherLocation = await LocalizationOf(other.Token);
        // A real location of another shop and an id that cannot exist get the same refusal, so a
        // location outside the user's warehouse counts as missing.
        foreach (int localization in new[] { otherLocation, int.MaxValue })
        {
            var added = await api.Post("/api/Product/AddNewProduct", new { name = "Producto", description = "Descripcion", price = 10, taxId = 3, quantity = 1, code = "310", purcharsePrice = 5, localization, userIdentifiquer = shop.Token }, shop.Token);
            Assert.Equal("No tiene asignado una localizacion por defecto", Message(added));
        }
        int own = await LocalizationOf(shop.Token);
        // The same body with the shop's own location succeeds, so the refusals came from the
        // location alone.
        Assert.Null(Message(await api.Post("/api/Product/AddNewProduct", new { name = "Producto", description = "Descripcion", price = 10, taxId = 3, quantity = 1, code = "310", purcharsePrice = 5, localization = own, userIdentifiquer = shop.Token }, shop.Token)));
    }

    [Fact]
    public async Task ProductsAreUpdatedAndDeleted()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "300");
        // Only Id and name are sent, yet the price stays 115, so fields left out keep their stored
        // values.
        var updated = await api.Post("/api/Product/UpdateProduct", new { Id = id, name = "Renombrado", userIdentifiquer = shop.Token }, shop.Token);
        Assert.Equal("Renombrado", Data(updated).GetProperty("name").GetString());
        Assert.Equal(115, Data(updated).GetProperty("price").GetDecimal());

        // The returned product is round-tripped as a dictionary so the PUT resends every field
        // with only the price changed.
        var put = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(Data(updated));
        put["price"] = 120;
        // Without a bearer token the PUT gets 401; api.Send repeats it with the token and the new
        // price is read back.
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await api.Client.PutAsJsonAsync($"/api/Product/id?id={id}", put)).StatusCode);
        await api.Send(HttpMethod.Put, $"/api/Product/id?id={id}", put, shop.Token);
        Assert.Equal(120, (await api.GetProduct(shop.Token, id)).GetProperty("productPrice").GetDecimal());

        var withStock = await api.Post("/api/Product/DeleteProduct", new { Id = id, name = "Renombrado", description = "Descripcion", userIdentifiquer = shop.Token }, shop.Token);
        Assert.Equal("El producto Renombrado tiene 10 unidades en Stock, no se puede eliminar", Message(withStock));
        var toDelete = new[] { new { id, name = "Renombrado", description = "Descripcion" } };
        var listWithStock = await api.Post("/api/Product/DeleteProductByList", new { userIdentifiquer = shop.Token, productsToDelete = toDelete }, shop.Token);
        // The list delete of a stocked product fails with a generic update error rather than the
        // stock message.
        Assert.Equal("Hubo un error al momento de actualizar el producto", Message(listWithStock));

        // Removing all 10 units empties the stock, which is what allows the owner's delete below.
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentReduce", quantity = 10, buyCost = 50, userId = shop.Token, description = "Roto" }, shop.Token);
        var other = await api.NewShop();
        var byOther = await api.Post("/api/Product/DeleteProduct", new { Id = id, name = "Renombrado", description = "Descripcion", userIdentifiquer = other.Token }, other.Token);
        // Another shop cannot find the product, and its list delete fails the same generic way;
        // stock stays 0, so neither attempt changed the product.
        Assert.Equal("El producto no se pudo encontrar", Message(byOther));
        var listByOther = await api.Post("/api/Product/DeleteProductByList", new { userIdentifiquer = other.Token, productsToDelete = toDelete }, other.Token);
        Assert.Equal("Hubo un error al momento de actualizar el producto", Message(listByOther));
        Assert.Equal(0, (await api.GetProduct(shop.Token, id)).GetProperty("actualInventary").GetInt32());

        var list = await api.Post("/api/Product/DeleteProductByList", new { userIdentifiquer = shop.Token, productsToDelete = toDelete }, shop.Token);
        Assert.Null(Message(list));
        // After the owner's list delete only the placeholder is left in the value list.
        Assert.Equal(new[] { "Seleccionar  - 0" }, Values(Data(await api.Get($"/api/Product/GetProductValues?userId={shop.Token}", shop.Token))));
    }

    [Fact]
    public async Task ProductWithoutStockIsMadeInactive()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "301", quantity: 1);
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentReduce", quantity = 1, buyCost = 50, userId = shop.Token, description = "Roto" }, shop.Token);
        Assert.Equal("OUTOFSTOCK", (await api.GetProduct(shop.Token, id)).GetProperty("inventoryStatus").GetString());
        var deleted = await api.Post("/api/Product/DeleteProduct", new { Id = id, name = "Producto 301", description = "Descripcion", userIdentifiquer = shop.Token }, shop.Token);
        // Deleting a product without stock returns it with isActive false, so it is deactivated
        // rather than refused.
        Assert.False(Data(deleted).GetProperty("isActive").GetBoolean());
    }

    [Fact]
    public async Task InventoryTransaccionsMoveStockAndCost()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "400");
        var buy = await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "Buy", quantity = 10, buyCost = 70, priceSale = 130, userId = shop.Token, description = "Compra" }, shop.Token);
        Assert.Equal("Se creo de forma correcta", Data(buy).GetString());
        var product = await api.GetProduct(shop.Token, id);
        Assert.Equal(20, product.GetProperty("actualInventary").GetInt32());
        // Buying 10 at 70 raises stock from 10 to 20, but the purchase price becomes 60, not 70,
        // so the stored cost blends the new units with those already held; priceSale replaces the
        // sale price.
        Assert.Equal(60, product.GetProperty("purcharsePrice").GetDecimal());
        Assert.Equal(130, product.GetProperty("productPrice").GetDecimal());

        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentAdd", quantity = 2, buyCost = 60, userId = shop.Token, description = "Ajuste" }, shop.Token);
        product = await api.GetProduct(shop.Token, id);
        Assert.Equal(22, product.GetProperty("actualInventary").GetInt32());
        // At 22 units the status is INSTOCK and at 17 it is LOWSTOCK, so the low-stock boundary
        // for this product lies between those counts.
        Assert.Equal("INSTOCK", product.GetProperty("inventoryStatus").GetString());
        await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentReduce", quantity = 5, buyCost = 60, userId = shop.Token, description = "Roto" }, shop.Token);
        product = await api.GetProduct(shop.Token, id);
        Assert.Equal(17, product.GetProperty("actualInventary").GetInt32());
        Assert.Equal("LOWSTOCK", product.GetProperty("inventoryStatus").GetString());
    }

    [Fact]
    public async Task InventoryTransaccionRulesAreChecked()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "401");
        var noDescription = await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "AdjustmentReduce", quantity = 1, buyCost = 50, userId = shop.Token, description = "" }, shop.Token);
        Assert.Equal("Es obligatorio incluir una descripcion", Message(noDescription));
        // Any transaccionType outside the known names is refused.
        var unknown = await api.Post("/api/Product/AddProductTransaccion", new { productId = id, transaccionType = "Regalo", quantity = 1, buyCost = 50, userId = shop.Token, description = "x" }, shop.Token);
        Assert.Equal("El tipo de transaccion no es correcto", Message(unknown));
    }

    [Fact]
    public async Task DiscountsAreAddedListedAndDeleted()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "500");
        // ProductId uses the code--name text served by GetProductValues; the date window includes
        // today, so the discount is active.
        var byProduct = await api.Post("/api/Product/AddNewDiscount", new { Name = "Promo", ProductId = $"{id}--Producto 500", HasDateRestriction = true, InitialDate = DateTime.Today.AddDays(-1), FinalDate = DateTime.Today.AddDays(5), Total = 10, UserId = shop.Token }, shop.Token);
        Assert.Equal("Exito al guardar los datos", Data(byProduct).GetString());
        await api.Post("/api/Product/AddNewDiscount", new { Name = "Global", ProductId = (string)null, isGlobalDiscount = true, HasQuantityRestriction = true, MaxQuantities = 5, Total = 5, UserId = shop.Token }, shop.Token);

        var discounts = Data(await api.Get($"/api/Product/GetDiscountsByWarehouse?userId={shop.Token}", shop.Token));
        Assert.Equal(new[] { "Producto 500", "Todos" }, Values(discounts, "productName"));
        // The product reports the 10 of its own discount, not the global 5.
        Assert.Equal(10, (await api.GetProduct(shop.Token, id)).GetProperty("discount").GetDecimal());
        int expired = await api.AddProduct(shop.Token, "501");
        // Here ProductId is the bare id; the window ended five days ago, so the product reports no
        // discount.
        await api.Post("/api/Product/AddNewDiscount", new { Name = "Vencida", ProductId = $"{expired}", HasDateRestriction = true, HasQuantityRestriction = true, MaxQuantities = 5, InitialDate = DateTime.Today.AddDays(-10), FinalDate = DateTime.Today.AddDays(-5), Total = 20, UserId = shop.Token }, shop.Token);
        Assert.Equal(0, (await api.GetProduct(shop.Token, expired)).GetProperty("discount").GetDecimal());

        // Index 1 is the global discount, per the list order asserted above.
        int globalId = discounts[1].GetProperty("id").GetInt32();
        await api.Get($"/api/Product/DeleteDiscountById?userId={shop.Token}&id={globalId}", shop.Token);
        // Only Promo remains, because the global discount was deleted and the expired Vencida one
        // is not listed.
        Assert.Equal(new[] { "Promo" }, Values(Data(await api.Get($"/api/Product/GetDiscountsByWarehouse?userId={shop.Token}", shop.Token)), "name"));

        var tooMuch = await api.Post("/api/Product/AddNewDiscount", new { Name = "Mal", ProductId = $"{id}", Total = 150, UserId = shop.Token }, shop.Token);
        Assert.Equal("El monto del descuento debe estar entre 0 y 100", Message(tooMuch));
    }

    [Fact]
    public async Task LabelsPrintOnlyWhereTheWarehouseAllowsThem()
    {
        var shop = await api.NewShop();
        int id = await api.AddProduct(shop.Token, "600");
        var off = await api.Post("/api/Product/PritProductInformation", new { Id = id, printQuantity = 2, userIdentifiquer = shop.Token }, shop.Token);
        // While the warehouse has labels off, the refusal arrives as data, not as an error
        // message.
        Assert.Equal("No tiene configurado imprimir etiquetas", Data(off).GetString());

        await api.UpdateWareHouse(shop.Token, w => { w.HasEtiquetaAvailable = true; w.EtiquetaPrinter = "Zebra"; });
        var on = await api.Post("/api/Product/PritProductInformation", new { Id = id, printQuantity = 2, userIdentifiquer = shop.Token }, shop.Token);
        // With labels on, the print payload arrives where Message reads; after Unpack it is JSON
        // text carrying the product code and the warehouse printer name.
        string json = Unpack(Message(on));
        Assert.Contains("\"Code\":\"600\"", json);
        Assert.Contains("\"PrinterName\":\"Zebra\"", json);
    }

    [Fact]
    public async Task PrintDownloadsArePdfPngAndBarcode()
    {
        // The download needs no token. Quantity 1 yields a PDF checked by its %PDF header; Latin1
        // maps each byte to one char, so the prefix compares exactly.
        var pdf = await api.Client.GetAsync("/api/Product/descargar-pdfnew?id=1&quantity=1");
        Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
        Assert.StartsWith("%PDF", System.Text.Encoding.Latin1.GetString(await pdf.Content.ReadAsByteArrayAsync()));

        foreach (int quantity in new[] { 2, 3 })
        {
            var png = await api.Client.GetAsync($"/api/Product/descargar-pdfnew?id=1&quantity={quantity}");
            byte[] bytes = await png.Content.ReadAsByteArrayAsync();
            Assert.Equal("image/png", png.Content.Headers.ContentType.MediaType);
            using var bitmap = SkiaSharp.SKBitmap.Decode(bytes);
            // Quantities 2 and 3 yield PNG images instead, 200 and 500 pixels wide.
            Assert.Equal(quantity == 2 ? 200 : 500, bitmap.Width);
        }
    }

    [Fact]
    public async Task PostAudioSavesTheFile()
    {
        string name = $"{Guid.NewGuid():N}.mp3";
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2, 3 }), "file", name } };
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, (await api.Client.PostAsync("/api/Product/PostAudio", form)).StatusCode);
        string token = await api.Register(NewEmail());
        var saved = await api.Client.SendAsync(new HttpRequestMessage(HttpMethod.Post, "/api/Product/PostAudio") { Content = form, Headers = { { "Authorization", $"Bearer {token}" } } });
        Assert.Contains("Archivo de audio recibido.", await saved.Content.ReadAsStringAsync());
        // The upload is stored under Audios in the current directory with its uploaded name, and
        // the test reads and removes it from there.
        string path = Path.Combine(Directory.GetCurrentDirectory(), "Audios", name);
        Assert.Equal(3, File.ReadAllBytes(path).Length);
        File.Delete(path);

        var none = await api.Client.SendAsync(new HttpRequestMessage(HttpMethod.Post, "/api/Product/PostAudio") { Content = new MultipartFormDataContent { { new StringContent("x"), "x" } }, Headers = { { "Authorization", $"Bearer {token}" } } });
        // A form without a file part gets 400.
        Assert.Equal(System.Net.HttpStatusCode.BadRequest, none.StatusCode);
    }
}
