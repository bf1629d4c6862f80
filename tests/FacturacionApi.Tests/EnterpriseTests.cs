/*
 * Covers setting up an enterprise. Creating one answers a new JWT whose claims point at the new
 * enterprise, warehouse and point of sale, and the enterprise starts with default pay types and
 * units of measure. Further tests add pay types by kind and switch warehouse. Two more tests call
 * routes that need no enterprise, one of them sent without a token.
 */
using System.IdentityModel.Tokens.Jwt;
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class EnterpriseTests(ApiFixture api)
{
    [Fact]
    public async Task AddEnterpriseSavesTheShopAndAnswersATokenHoldingIt()
    {
        string token = await api.Register(NewEmail());
        var added = await api.Post("/api/Enterprise/AddEnterprise", Enterprise(token), token);
        string newToken = Data(added).GetProperty("token").GetString();
        // Claims are read straight from the token without validating it; only their values are
        // checked.
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(newToken).Claims.ToDictionary(c => c.Type, c => c.Value);
        Assert.NotEqual("0", claims["Enterprise"]);
        Assert.NotEqual("0", claims["WareHouse"]);
        Assert.NotEqual("0", claims["PointOfSale"]);

        var enterprise = Data(await api.Get($"/api/Enterprise/GetEnterprise?userId={newToken}", newToken));
        Assert.Equal("Tienda SA", enterprise.GetProperty("comercialName").GetString());
        var payTypes = Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypes?userId={newToken}", newToken));
        // The selection list of pay types starts with a "Seleccionar" placeholder, which the
        // report variant below leaves out.
        Assert.Equal(new[] { "Seleccionar", "Efectivo", "Credito" }, payTypes.EnumerateArray().Select(x => x.GetProperty("viewValue").GetString()));
        var report = Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypesreport?userId={newToken}", newToken));
        Assert.Equal(new[] { "Efectivo", "Credito" }, report.EnumerateArray().Select(x => x.GetProperty("type").GetString()));
        var units = Data(await api.Get($"/api/Product/GetUMByEnterprise?userId={newToken}", newToken));
        // Units of measure are read through a Product route, yet they already exist right after
        // the enterprise is created.
        Assert.Equal(new[] { "Libra", "Unidad", "Default" }, units.EnumerateArray().Select(x => x.GetProperty("viewValue").GetString()));

        // Even the new token that carries the enterprise can't create a second one.
        var again = await api.Post("/api/Enterprise/AddEnterprise", Enterprise(newToken), newToken);
        Assert.Equal("Ya tiene creada una empresa", Message(again));
    }

    [Fact]
    public async Task AddEnterpriseWithoutCityIsRefused()
    {
        string token = await api.Register(NewEmail());
        var added = await api.Post("/api/Enterprise/AddEnterprise", Enterprise(token, city: ""), token);
        // The message is matched exactly as the API words it.
        Assert.Equal("Ciudad no valida no valido", Message(added));
    }

    [Fact]
    public async Task PayTypesAreAddedByKind()
    {
        var shop = await api.NewShop();
        var generic = Data(await api.Get($"/api/Enterprise/GetGenericPayTypes?userId={shop.Token}", shop.Token));
        Assert.Equal(new[] { "Seleccionar", "Efectivo", "Credito", "Bancos" }, generic.EnumerateArray().Select(x => x.GetProperty("viewValue").GetString()));

        var bank = await api.Post("/api/Enterprise/AddPayEnterprise", new { id = 3, name = "Banco Uno", userId = shop.Token }, shop.Token);
        // A successful add leaves the envelope's message null.
        Assert.Null(Message(bank));
        var payTypes = Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypes?userId={shop.Token}", shop.Token));
        Assert.Contains("Banco Uno", payTypes.EnumerateArray().Select(x => x.GetProperty("viewValue").GetString()));

        // Id 2 is refused with the credit message, because the enterprise already has a credit pay
        // type. Id 0 is refused because no kind was picked.
        var credit = await api.Post("/api/Enterprise/AddPayEnterprise", new { id = 2, name = "Otro", userId = shop.Token }, shop.Token);
        Assert.Equal("Ya tiene creado un metodo de pago para creditos", Message(credit));
        var none = await api.Post("/api/Enterprise/AddPayEnterprise", new { id = 0, name = "Otro", userId = shop.Token }, shop.Token);
        Assert.Equal("Favor seleccione una tipo", Message(none));
    }

    [Fact]
    public async Task ChangeWareHouseAnswersTheWarehouseName()
    {
        var shop = await api.NewShop();
        // The warehouse id comes from the shop token's WareHouse claim, so the switch targets the
        // shop's own warehouse.
        int wareHouse = int.Parse(new JwtSecurityTokenHandler().ReadJwtToken(shop.Token).Claims.First(c => c.Type == "WareHouse").Value);
        var changed = Data(await api.Get($"/api/Enterprise/ChangeWareHouse?id={wareHouse}&userId={shop.Token}", shop.Token));
        // The default warehouse carries the enterprise's comercial name, and the switch also
        // answers a fresh token.
        Assert.Equal("Tienda SA", changed.GetProperty("warehouseName").GetString());
        Assert.False(string.IsNullOrEmpty(changed.GetProperty("token").GetString()));
    }

    [Fact]
    public async Task SubscriptionNeedsAContact()
    {
        // This route is called without a token. A non-empty contact succeeds and an empty one is
        // refused.
        Assert.Equal("Exito al guardar los datos", Data(await api.Post("/api/Enterprise/AddNewJalmeviaSuscription", new { name = "Juan", contact = "9999" })).GetString());
        Assert.Equal("El contacto no puede estar vacio", Message(await api.Post("/api/Enterprise/AddNewJalmeviaSuscription", new { name = "Juan", contact = "" })));
    }

    [Fact]
    public async Task AddNewStudentBonusTakesAForm()
    {
        string token = await api.Register(NewEmail());
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1, 2 }), "file", "bonus.pdf" } };
        var request = new HttpRequestMessage(HttpMethod.Post, "/api/Enterprise/AddNewStudentBonus?name=Ana&code=1") { Content = form };
        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        var response = await api.Client.SendAsync(request);
        // Compared as raw text: the exact envelope with an empty message and null data, which also
        // fixes the JSON property names and their order.
        Assert.Equal("{\"message\":\"\",\"data\":null}", await response.Content.ReadAsStringAsync());
    }
}
