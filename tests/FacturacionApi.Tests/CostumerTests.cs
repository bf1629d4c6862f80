/*
 * Covers customer creation, listing, editing and validation across shops. Customers are found by
 * RTN: when a second shop adds the same RTN, it is linked to the existing customer instead of
 * creating another. Edits are accepted only from a shop the customer belongs to.
 */
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class CostumerTests(ApiFixture api)
{
    /// <summary>
    /// Builds the AddCostumer body. userIdentifiquer carries the caller's token and isCreating is
    /// set, while the middle name and email can be overridden for validation cases.
    /// </summary>
    public static object Costumer(string token, string rtn, string middleName = "Perez", string email = "juan@example.com") => new
    {
        Name = "Juan", MiddleName = middleName, RTN = rtn, Address = "Colonia", CellPhone = "8888", Email = email, userIdentifiquer = token, isCreating = true
    };

    [Fact]
    public async Task AddCostumerLinksItToTheEnterpriseAndListsIt()
    {
        var shop = await api.NewShop();
        // The first 14 hex digits of a new Guid give an RTN that no other test reuses.
        string rtn = Guid.NewGuid().ToString("N")[..14];
        var added = Data(await api.Post("/api/Costumer/AddCostumer", Costumer(shop.Token, rtn), shop.Token));
        int id = added.GetProperty("costumersId").GetInt32();
        Assert.Equal("El cliente ya existe para esta empresa", Message(await api.Post("/api/Costumer/AddCostumer", Costumer(shop.Token, rtn), shop.Token)));

        var byEnterprise = Data(await api.Get($"/api/Costumer/GetByEnterprise?userId={shop.Token}", shop.Token));
        Assert.Equal(rtn, Assert.Single(byEnterprise.EnumerateArray()).GetProperty("rtn").GetString());
        var values = Data(await api.Get($"/api/Costumer/GetByEnterpriseCostumerValues?userId={shop.Token}", shop.Token));
        // The values list starts with a Consumidor Final entry with RTN 0 (note the two spaces)
        // before the added customer, which is formatted as "name middlename - RTN".
        Assert.Equal(new[] { "Consumidor Final  - 0", $"Juan Perez - {rtn}" }, values.EnumerateArray().Select(x => x.GetProperty("viewValue").GetString()));
        Assert.Contains(Data(await api.Get("/api/Costumer/GetByName?name=Juan", shop.Token)).EnumerateArray(), x => x.GetProperty("id").GetInt32() == id);
        Assert.Contains(Data(await api.Get("/api/Costumer/All", shop.Token)).EnumerateArray(), x => x.GetProperty("id").GetInt32() == id);

        var other = await api.NewShop();
        var linked = Data(await api.Post("/api/Costumer/AddCostumer", Costumer(other.Token, rtn), other.Token));
        // The second shop gets back the same costumersId, so the existing customer was linked
        // rather than duplicated.
        Assert.Equal(id, linked.GetProperty("costumersId").GetInt32());
    }

    [Fact]
    public async Task EditCostumerChangesOnlyTheFieldsSent()
    {
        var shop = await api.NewShop();
        string rtn = Guid.NewGuid().ToString("N")[..14];
        int id = Data(await api.Post("/api/Costumer/AddCostumer", Costumer(shop.Token, rtn), shop.Token)).GetProperty("costumersId").GetInt32();
        // Only Id, Name and MiddleName are sent. The RTN and address assertions show that fields
        // left out keep their stored values.
        var edited = Data(await api.Post("/api/Costumer/EditCostumer", new { Id = id, Name = "Juanito", MiddleName = "Perez", userIdentifiquer = shop.Token }, shop.Token));
        Assert.Equal("Juanito", edited.GetProperty("name").GetString());
        Assert.Equal(rtn, edited.GetProperty("rtn").GetString());
        Assert.Equal("Colonia", edited.GetProperty("address").GetString());

        var other = await api.NewShop();
        var byOther = await api.Post("/api/Costumer/EditCostumer", new { Id = id, Name = "Pedro", MiddleName = "Perez", userIdentifiquer = other.Token }, other.Token);
        // Another shop can't edit this customer, even with a valid token of its own.
        Assert.Equal("No se pudo encontrar este cliente", Message(byOther));
    }

    [Fact]
    public async Task CostumerNeedsAMiddleName()
    {
        var shop = await api.NewShop();
        var added = await api.Post("/api/Costumer/AddCostumer", Costumer(shop.Token, Guid.NewGuid().ToString("N")[..14], middleName: ""), shop.Token);
        Assert.Equal("Es necesario incluir un apellido", Message(added));
    }
}
