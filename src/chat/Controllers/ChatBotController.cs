/*
 * Receives a DialogFlowRequest posted to api/ChatBot/Home and passes it to the chat bot service.
 */
using chat.Models;
using chat.Services;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace chat.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ChatBotController : ControllerBase
    {
        private IChatBotService _chatBotService;
        public ChatBotController(IChatBotService chatBotService)
        {
            _chatBotService = chatBotService;
        }
        [HttpPost("Home")]
        public ActionResult Home(DialogFlowRequest request)
        {
            // Execute returns void, so unless it throws, the caller always gets an empty 200
            // whatever the service did.
            _chatBotService.Execute(request);
            return Ok();
        }
    }
}
