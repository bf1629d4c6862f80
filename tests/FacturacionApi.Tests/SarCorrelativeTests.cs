/*
 * Checks the SAR correlative endpoints. A new shop has one invoice range and a token with a
 * nonzero Correlative claim. A second range is refused, and so is a complete initial number
 * without dashes. A point of sale and a talonario can be assigned to users by email. Those ids are
 * read from the value lists the API serves for the shop.
 */
using System.IdentityModel.Tokens.Jwt;
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class SarCorrelativeTests(ApiFixture api)
{
    [Fact]
    public async Task CreateCorrelativeSavesTheRangeAndListsIt()
    {
        var shop = await api.NewShop();
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(shop.Token).Claims;
        // NewShop's token already carries a nonzero Correlative claim, so the range exists before
        // any call here.
        Assert.NotEqual("0", claims.First(c => c.Type == "Correlative").Value);

        var ranges = Data(await api.Get($"/api/SarCorrelative/GetCorrelative?userId={shop.Token}", shop.Token)).EnumerateArray().ToList();
        var range = Assert.Single(ranges);
        // The complete initial number joins three dashed prefixes and an eight-digit counter; the
        // range ends at 100.
        Assert.Equal("000-001-01-00000001", range.GetProperty("completeInitialCorrelative").GetString());
        Assert.Equal(100, range.GetProperty("finalCorrelative").GetInt32());
        Assert.Equal("CAI-0001", range.GetProperty("cai").GetString());

        Assert.Single(Data(await api.Get($"/api/SarCorrelative/GetPointOfSaleValues?userId={shop.Token}", shop.Token)).EnumerateArray());
        Assert.Equal("Talonario", Data(await api.Get($"/api/SarCorrelative/GetTalonariosSarValues?userId={shop.Token}", shop.Token))[0].GetProperty("viewValue").GetString());

        var second = await api.Post("/api/SarCorrelative/create-correlative", Correlative(shop.Token), shop.Token);
        Assert.Equal("Ya tiene un correlativo creado", Message(second));
    }

    [Fact]
    public async Task CompleteNumberWithoutDashesIsRefused()
    {
        string token = await api.Register(NewEmail());
        // The token is replaced by the one AddEnterprise returns, which is the one later calls are
        // expected to use.
        token = Data(await api.Post("/api/Enterprise/AddEnterprise", Enterprise(token), token)).GetProperty("token").GetString();
        // "00000101" lacks the dashed prefixes seen in the listed range and is refused.
        var range = await api.Post("/api/SarCorrelative/create-correlative", Correlative(token, "00000101"), token);
        Assert.Equal("El formato de correlativo inicial completo es invalido", Message(range));
    }

    [Fact]
    public async Task AddNewUserTalonarioAssignsThePointOfSaleAndRange()
    {
        var shop = await api.NewShop();
        int pointOfSale = int.Parse(Data(await api.Get($"/api/SarCorrelative/GetPointOfSaleValues?userId={shop.Token}", shop.Token))[0].GetProperty("value").GetString());
        int talonario = int.Parse(Data(await api.Get($"/api/SarCorrelative/GetTalonariosSarValues?userId={shop.Token}", shop.Token))[0].GetProperty("value").GetString());
        string other = NewEmail();
        await api.Register(other);

        var assigned = await api.Post("/api/SarCorrelative/AddNewUserTalonario", new { userEmail = other, pointOfSale, talonario, userId = shop.Token }, shop.Token);
        Assert.Equal("Los datos se han guardado", Data(assigned).GetString());
        var self = await api.Post("/api/SarCorrelative/AddNewUserTalonario", new { userEmail = shop.Email, pointOfSale, talonario, userId = shop.Token }, shop.Token);
        // Assigning to the caller's own email succeeds only partly, and the reply starts with an
        // "updated but" notice.
        Assert.StartsWith("Los datos se han actualizado pero", Data(self).GetString());
        var none = await api.Post("/api/SarCorrelative/AddNewUserTalonario", new { userEmail = other, pointOfSale = 0, talonario, userId = shop.Token }, shop.Token);
        // A point of sale of 0 counts as none selected.
        Assert.Equal("Favor seleccione un Punto de emisión", Message(none));
    }
}
