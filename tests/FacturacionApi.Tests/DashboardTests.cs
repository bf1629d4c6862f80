/*
 * Checks the monthly dashboard and the activity log. A helper sets up a shop with one known cash
 * sale so the figures are predictable. The same account then logs in again under other roles, to
 * see which data each role is given.
 */
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class DashboardTests(ApiFixture api)
{
    /// <summary>
    /// Sells 2 units of product 900 at 115 with tax id 3, and pays the 230 in cash.
    /// </summary>
    private async Task<(string Email, string Token)> ShopWithASale()
    {
        var shop = await api.NewShop();
        int product = await api.AddProduct(shop.Token, "900", price: 115, taxId: 3);
        // Pay types are listed as Seleccionar, Efectivo, Credito, so index 1 is the cash entry;
        // its value is an id string parsed to int.
        int cash = int.Parse(Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypes?userId={shop.Token}", shop.Token))[1].GetProperty("value").GetString());
        await api.Post("/api/Invoice/AddInvoice", InvoiceTests.Invoice(shop.Token, new object[] { new { id = product, quantity = 2, price = 115 } }, new object[] { new { id = cash, total = 230 } }), shop.Token);
        return (shop.Email, shop.Token);
    }

    [Fact]
    public async Task DashboardShowsThisMonthsSales()
    {
        var shop = await ShopWithASale();
        var dashboard = Data(await api.Get($"/api/Dashboard/GetDashboard?userId={shop.Token}", shop.Token));
        Assert.Equal(1, dashboard.GetProperty("invoicesCount").GetInt32());
        Assert.Equal(230, dashboard.GetProperty("totalPay").GetDecimal());
        // The 230 includes the 15% tax: 230 / 1.15 = 200 net, which leaves 30 of tax.
        Assert.Equal(30, dashboard.GetProperty("totalTax").GetDecimal());
        Assert.Equal(100, dashboard.GetProperty("estimatedProfit").GetDecimal());
        Assert.Equal("Producto 900", dashboard.GetProperty("recentProducts")[0].GetProperty("productName").GetString());

        string seller = await api.LoginAs(shop.Email, "Vendedor");
        // The same account logged in as Vendedor gets an estimated profit of 0, so that figure is
        // withheld from this role.
        Assert.Equal(0, Data(await api.Get($"/api/Dashboard/GetDashboard?userId={seller}", seller)).GetProperty("estimatedProfit").GetDecimal());
    }

    [Fact]
    public async Task DashboardNeedsARange()
    {
        string token = await api.Register(NewEmail());
        // AddEnterprise answers a new token that carries the enterprise, and that token is used
        // from here on. No invoice range has been set up for it.
        token = Data(await api.Post("/api/Enterprise/AddEnterprise", Enterprise(token), token)).GetProperty("token").GetString();
        var dashboard = await api.Get($"/api/Dashboard/GetDashboard?userId={token}", token);
        Assert.Equal("No tiene un correlativo de facturas asignado, debe tener uno configurado para ver las estadisticas", Message(dashboard));
    }

    [Fact]
    public async Task ActivityReportIsForSuperAdmins()
    {
        var shop = await ShopWithASale();
        object Request(string token) => new { userId = token, initialDate = DateTime.Today.AddDays(-1), finalDate = DateTime.Today.AddDays(1), userFilter = "ALL" };
        Assert.Equal("Su usuario no tiene permisos para realizar esta acción", Message(await api.Post("/api/Logger/GetActivityReport", Request(shop.Token), shop.Token)));

        string superAdmin = await api.LoginAs(shop.Email, "SuperAdmin");
        // Generating an invoice report here is what makes the "Genero un reporte de Facturas"
        // entry appear in the log checked below.
        await api.Post("/api/Invoice/GetInvoicesReport", new { userId = superAdmin, initialDate = DateTime.Today, finalDate = DateTime.Today, userFilter = "ALL", warehouseFilter = "" }, superAdmin);
        var actions = Data(await api.Post("/api/Logger/GetActivityReport", Request(superAdmin), superAdmin)).EnumerateArray().Select(a => a.GetProperty("message").GetString()).ToList();
        Assert.Contains("Ingreso al sistema", actions);
        Assert.Contains(actions, a => a.StartsWith("Creo la factura"));
        Assert.Contains(actions, a => a.StartsWith("Genero un reporte de Facturas"));
    }
}
