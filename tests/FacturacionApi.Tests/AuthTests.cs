/*
 * Exercises the account endpoints end to end through the shared ApiFixture client. A user who
 * registers and then logs in gets a bearer token that opens the protected routes, while a missing
 * token, a wrong password or a reused email is refused. Success and failure both come back as a
 * JSON envelope with "message" and "data". The last part of the first test reads the database
 * through a DI scope to check the stored identifiers.
 */
using System.Text.Json;
using chat.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace ApiTests;

[Collection("api")]
public class AuthTests(ApiFixture api)
{
    [Fact]
    public async Task RegisterThenLoginOpensTheProtectedRoutes()
    {
        string email = ApiFixture.NewEmail();
        var registered = await api.Post("/api/Auth/register", new { name = "Ana", middlename = "Lopez", email, password = "Secreta1!", cellphone = "99999999" });
        // A fresh registration reports hasEnterprise as the string "0", because no enterprise has
        // been created for the user yet.
        Assert.Equal("0", registered.GetProperty("data").GetProperty("hasEnterprise").GetString());

        var login = await api.Post("/api/Auth/login", new { email, password = "Secreta1!" });
        string token = login.GetProperty("data").GetProperty("token").GetString();

        var user = await api.Get("/api/Auth", token);
        Assert.Equal(email, user.GetProperty("email").GetString());
        Assert.Equal("Ana", user.GetProperty("name").GetString());
        var tokenTest = await api.Client.SendAsync(Authorized("/api/Auth/test", token));
        // The test route answers the raw bearer token it received rather than a JSON envelope, so
        // its body is read as a plain string.
        Assert.Equal(token, await tokenTest.Content.ReadAsStringAsync());

        Assert.True((await api.Get($"/api/Auth/validateEmail?email={email}")).GetBoolean());
        // A freshly generated email was never registered, so the same check answers false.
        Assert.False((await api.Get($"/api/Auth/validateEmail?email={ApiFixture.NewEmail()}")).GetBoolean());

        string second = ApiFixture.NewEmail();
        await api.Register(second);
        // The scope supplies its own DbContext, which the using disposes when the method ends.
        using var scope = api.Factory.Services.CreateScope();
        var ids = await scope.ServiceProvider.GetRequiredService<FacturacionDbContext>().UserPermisionDetail
            .Where(u => u.Email == email || u.Email == second).Select(u => u.userUniqueIdentifiquer).ToListAsync();
        // Two separate registrations must get distinct, non-empty unique identifiers.
        Assert.Equal(2, ids.Distinct().Count());
        Assert.DoesNotContain(Guid.Empty, ids);
    }

    [Fact]
    public async Task ProtectedRouteRefusesAMissingToken()
    {
        var response = await api.Client.GetAsync("/api/Auth");
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, response.StatusCode);
    }

    [Fact]
    public async Task WrongPasswordIsRefused()
    {
        string email = ApiFixture.NewEmail();
        await api.Register(email);
        var login = await api.Post("/api/Auth/login", new { email, password = "Otra1234!" });
        Assert.Equal("Usuario o contrasena no validos", login.GetProperty("message").GetString());
        // A failure keeps the envelope shape: the message carries the reason, and data is JSON
        // null rather than absent.
        Assert.Equal(JsonValueKind.Null, login.GetProperty("data").ValueKind);
    }

    [Fact]
    public async Task RegisteringTheSameEmailAgainAnswersIdentitysError()
    {
        string email = ApiFixture.NewEmail();
        await api.Register(email);
        var again = await api.Post("/api/Auth/register", new { name = "Ana", middlename = "Lopez", email, password = "Secreta1!", cellphone = "99999999" });
        Assert.Contains("is already taken", again.GetProperty("message").GetString());
    }

    private static HttpRequestMessage Authorized(string url, string token)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        return request;
    }
}
