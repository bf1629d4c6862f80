/*
 * Posts Dialogflow-shaped webhook requests and calls the plain-text Home and Product test routes,
 * checking that each answers as expected.
 */
using System.Net;
using System.Net.Http.Json;

namespace ApiTests;

[Collection("api")]
public class ChatBotTests(ApiFixture api)
{
    [Fact]
    public async Task DialogflowRequestIsAnswered()
    {
        var request = new { queryResult = new { intent = new { displayName = "Pedido" }, parameters = new { cantidad1 = 2, sabor1 = "fresa" } } };
        Assert.Equal(HttpStatusCode.OK, (await api.Client.PostAsJsonAsync("/api/ChatBot/Home", request)).StatusCode);
    }

    [Fact]
    public async Task RequestWithoutQueryResultFailsAloneAndTheServerStaysUp()
    {
        var broken = await api.Client.PostAsJsonAsync("/api/ChatBot/Home", new { responseId = "1" });
        // A body without queryResult fails only that request, with a 500. After a short pause the
        // Home test route still answers, showing that the host keeps serving.
        Assert.Equal(HttpStatusCode.InternalServerError, broken.StatusCode);
        await Task.Delay(200);
        Assert.Equal("Works new9", await api.Client.GetStringAsync("/api/Home/test"));
    }

    [Fact]
    public async Task HomeRunsTheProductsStrategy()
    {
        var home = await api.Client.PostAsJsonAsync("/api/Home/home", new { });
        // The body is the plain string "test", read without the JSON envelope.
        Assert.Equal("test", await home.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task TestAudioReachesTheEditsEndpoint()
    {
        var answer = await api.Post("/api/Product/TestAudio", new { });
        Assert.Equal("Fin", ApiFixture.Message(answer));
    }
}
