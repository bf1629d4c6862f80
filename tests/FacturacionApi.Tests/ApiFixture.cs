using System.IdentityModel.Tokens.Jwt;
using System.IO.Compression;
using System.Net.Http.Headers;
using chat.Data;
using FacturacionApi.Models.Entities.Auth;
using FacturacionApi.Models.Entities.Location;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;

namespace ApiTests;

/// <summary>
/// One started API (Program as it is) for all tests, on the stand-in database from stubs/setup.sh.
/// </summary>
public class ApiFixture : IDisposable
{
    public WebApplicationFactory<Program> Factory { get; } = new WebApplicationFactory<Program>();

    public HttpClient Client { get; }

    public ApiFixture()
    {
        Client = Factory.CreateClient();
    }

    public static string NewEmail() => $"u{Guid.NewGuid():N}@example.com";

    public async Task<JsonElement> Send(HttpMethod method, string url, object body = null, string token = null)
    {
        var request = new HttpRequestMessage(method, url);
        if (body != null)
            request.Content = JsonContent.Create(body);
        if (token != null)
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        var response = await Client.SendAsync(request);
        string text = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {text}");
        return text.Length == 0 ? default : JsonDocument.Parse(text).RootElement.Clone();
    }

    public Task<JsonElement> Get(string url, string token = null) => Send(HttpMethod.Get, url, null, token);

    public Task<JsonElement> Post(string url, object body, string token = null) => Send(HttpMethod.Post, url, body, token);

    /// <summary>
    /// Signs up a new user and answers its token.
    /// </summary>
    public async Task<string> Register(string email, string password = "Secreta1!")
    {
        var res = await Post("/api/Auth/register", new { name = "Ana", middlename = "Lopez", email, password, cellphone = "99999999" });
        return res.GetProperty("data").GetProperty("token").GetString();
    }

    public static object Enterprise(string token, string city = "Tegucigalpa") => new
    {
        name = "Tienda", comercialName = "Tienda SA", city, address = "Centro", rtn = "08011999", phone = "9999", email = "tienda@example.com", userId = token
    };

    public static object Correlative(string token, string completeInitial = "000-001-01-00000001") => new
    {
        completeInitialCorrelative = completeInitial, completeFinalCorrelative = "000-001-01-00000100",
        InitialCorrelative = 1, FinalCorrelative = 100, InitialDate = DateTime.Today.AddDays(-1), FinalDate = DateTime.Today.AddDays(30),
        CAI = "CAI-0001", name = "Talonario", userId = token
    };

    /// <summary>
    /// A new user with its enterprise (token of that step) and then its invoice range (final token).
    /// </summary>
    public async Task<(string Email, string EnterpriseToken, string Token)> NewShop()
    {
        string email = NewEmail();
        string token = await Register(email);
        var enterprise = await Post("/api/Enterprise/AddEnterprise", Enterprise(token), token);
        string enterpriseToken = enterprise.GetProperty("data").GetProperty("token").GetString();
        var range = await Post("/api/SarCorrelative/create-correlative", Correlative(enterpriseToken), enterpriseToken);
        return (email, enterpriseToken, range.GetProperty("data").GetProperty("token").GetString());
    }

    public static string Message(JsonElement response) => response.GetProperty("message").GetString();

    public static JsonElement Data(JsonElement response) => response.GetProperty("data");

    public static object Product(string token, string code, decimal price = 115, int taxId = 3, int quantity = 10, decimal cost = 50,
        int categoryId = 0, int unitMeasurementId = 0, bool generateCode = false) => new
    {
        name = "Producto " + code, description = "Descripcion", price, taxId, categoryId, unitMeasurementId, quantity, code,
        purcharsePrice = cost, supplier = 1, generateCode, userIdentifiquer = token
    };

    /// <summary>
    /// Adds a product to the shop and answers its id.
    /// </summary>
    public async Task<int> AddProduct(string token, string code, decimal price = 115, int taxId = 3, int quantity = 10)
    {
        Assert.Null(Message(await Post("/api/Product/AddNewProduct", Product(token, code, price, taxId, quantity), token)));
        var products = Data(await Get($"/api/Product/GetByWareHouse?userid={token}", token));
        return products.EnumerateArray().First(p => p.GetProperty("code").GetString() == code).GetProperty("productId").GetInt32();
    }

    /// <summary>
    /// The product as GetByWareHouse lists it.
    /// </summary>
    public async Task<JsonElement> GetProduct(string token, int id) =>
        Data(await Get($"/api/Product/GetByWareHouse?userid={token}", token)).EnumerateArray().First(p => p.GetProperty("productId").GetInt32() == id);

    /// <summary>
    /// Gives the user that one Identity role (none for a seller: login falls back to Vendedor) and
    /// answers the token of a new login.
    /// </summary>
    public async Task<string> LoginAs(string email, string role)
    {
        using (var scope = Factory.Services.CreateScope())
        {
            var users = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
            var user = await users.FindByEmailAsync(email);
            await users.RemoveFromRolesAsync(user, await users.GetRolesAsync(user));
            if (role != "Vendedor")
                await users.AddToRoleAsync(user, role);
        }
        var login = await Post("/api/Auth/login", new { email, password = "Secreta1!" });
        return Data(login).GetProperty("token").GetString();
    }

    /// <summary>
    /// Changes the user's warehouse row in the database, as its owner would.
    /// </summary>
    public async Task UpdateWareHouse(string token, Action<WareHouse> change)
    {
        int id = int.Parse(new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.First(c => c.Type == "WareHouse").Value);
        using var scope = Factory.Services.CreateScope();
        var context = scope.ServiceProvider.GetRequiredService<FacturacionDbContext>();
        change(await context.WareHouse.FindAsync(id));
        await context.SaveChangesAsync();
    }

    /// <summary>
    /// The print payload: base64 of gzip of the JSON parts.
    /// </summary>
    public static string Unpack(string payload)
    {
        using var gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(payload)), CompressionMode.Decompress);
        return new StreamReader(gzip).ReadToEnd();
    }

    /// <summary>
    /// The body of the newest mail the SMTP stand-in saved for that address (stubs/setup.sh).
    /// </summary>
    public static string MailTo(string email)
    {
        var mail = new DirectoryInfo("/tmp/facturacion-mail").GetFiles("*.eml").OrderByDescending(f => f.Name)
            .Select(f => File.ReadAllText(f.FullName)).FirstOrDefault(text => text.Contains($"To: {email}\r\n"));
        Assert.NotNull(mail);
        string body = mail[(mail.IndexOf("\r\n\r\n") + 4)..];
        if (!mail.Contains("Content-Transfer-Encoding: base64"))
            return body;
        // Each base64 part (the body, then any attachment) decoded in turn.
        return string.Concat(System.Text.RegularExpressions.Regex.Matches(mail, "Content-Transfer-Encoding: base64\r\n(?:.+\r\n)*\r\n([A-Za-z0-9+/=\r\n]+)")
            .Select(m => System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[1].Value))));
    }

    public void Dispose()
    {
        Client.Dispose();
        Factory.Dispose();
    }
}

[CollectionDefinition("api")]
public class ApiCollection : ICollectionFixture<ApiFixture>
{
}
