/*
 * Drives the API end to end to check the mail it sends. One path is a password recovery message
 * whose link token resets the password. The other is an invoice message that is sent on creation,
 * sent again on request and refused once the invoice is cancelled. Each test reads the delivered
 * text back through MailTo and matches fragments of it, so the assertions depend on the exact
 * wording of the templates.
 */
using System.Text.RegularExpressions;
using static ApiTests.ApiFixture;

namespace ApiTests;

[Collection("api")]
public class MailTests(ApiFixture api)
{
    [Fact]
    public async Task RecoveryMailCarriesTheTokenThatChangesThePassword()
    {
        string email = NewEmail();
        await api.Register(email);
        Assert.Equal("Exito", Data(await api.Get($"/api/Auth/recovery-password?email={email}")).GetString());

        // The token is taken from the recovery link in the mail body; the pattern stops at '<' or
        // whitespace so it ends where the link text ends in the HTML.
        string token = Regex.Match(MailTo(email), "recovery\\?token=([^<\\s]+)").Groups[1].Value;
        // A GET to the confirm endpoint answers 405, so the password can only be changed by the
        // form POST below; the token is escaped because it goes into a query string.
        Assert.Equal(System.Net.HttpStatusCode.MethodNotAllowed, (await api.Client.GetAsync($"/api/Auth/recovery-password-confirm?email={email}&pass=Nueva123!&token={Uri.EscapeDataString(token)}")).StatusCode);
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["email"] = email, ["pass"] = "Nueva123!", ["token"] = token });
        var changed = await api.Client.PostAsync("/api/Auth/recovery-password-confirm", form);
        Assert.Contains("Se cambio de forma correcta", await changed.Content.ReadAsStringAsync());

        // A null Message means the login succeeded with the new password.
        Assert.Null(Message(await api.Post("/api/Auth/login", new { email, password = "Nueva123!" })));
        Assert.Equal("Usuario o contrasena no validos", Message(await api.Post("/api/Auth/login", new { email, password = "Secreta1!" })));
    }

    [Fact]
    public async Task RecoveryForAnUnknownAddressIsRefused()
    {
        Assert.Equal("Usuario no encontrado", Message(await api.Get($"/api/Auth/recovery-password?email={NewEmail()}")));
    }

    [Fact]
    public async Task InvoicesAreMailedToTheCostumer()
    {
        var shop = await api.NewShop();
        int product = await api.AddProduct(shop.Token, "950", price: 50, taxId: 2);
        int cash = int.Parse(Data(await api.Get($"/api/Enterprise/GetEnterprisePayTypes?userId={shop.Token}", shop.Token))[1].GetProperty("value").GetString());
        string costumerEmail = NewEmail();
        // The RTN is 14 hex characters cut from a fresh Guid, so repeated runs do not collide on
        // it.
        int costumer = Data(await api.Post("/api/Costumer/AddCostumer", CostumerTests.Costumer(shop.Token, Guid.NewGuid().ToString("N")[..14], email: costumerEmail), shop.Token)).GetProperty("costumersId").GetInt32();

        var request = new
        {
            userId = shop.Token, costumerRTN = costumer, productsList = new[] { new { id = product, quantity = 1, price = 50 } },
            invoicePayDetail = new[] { new { id = cash, total = 50 } }, SendMail = true
        };
        Assert.Equal("El correo se envio de forma correcta", Data(await api.Post("/api/Invoice/AddInvoice", request, shop.Token)).GetString());
        string mail = MailTo(costumerEmail);
        Assert.Contains("Factura N.<strong> 000-001-01-00000001", mail);
        Assert.Equal(2, Regex.Matches(mail, "Total venta L.").Count);
        Assert.Equal(2, Regex.Matches(mail, "Importe exento L.").Count);

        int id = Data(await api.Get($"/api/Invoice/GetInvoicesByWareHouse?userId={shop.Token}", shop.Token))[0].GetProperty("invoiceId").GetInt32();
        // The first invoice mail is removed so that the MailTo read below can only match the
        // resent message.
        File.Delete(new DirectoryInfo("/tmp/facturacion-mail").GetFiles().First(f => File.ReadAllText(f.FullName).Contains(costumerEmail)).FullName);
        Assert.Equal("El correo se envio de forma correcta", Data(await api.Get($"/api/Invoice/{shop.Token}/{id}/false/true", shop.Token)).GetString());
        Assert.Contains("<td>Producto 950</td>", MailTo(costumerEmail));

        await api.Get($"/api/Invoice/Cancel/{shop.Token}/{id}", shop.Token);
        Assert.Equal("La factura esta Anulada y no se puede enviar por correo", Message(await api.Get($"/api/Invoice/{shop.Token}/{id}/false/true", shop.Token)));
    }
}
