using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;

namespace FacturacionApi.Tests;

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
