/*
 * Chat bot service whose Execute reads the intent display name. A null queryResult or intent
 * throws.
 */
using chat.Models;
using chat.Strategis;

namespace chat.Services
{
    public class ChatBotServices : IChatBotService
    {
        public ChatBotServices()
        {
        }

        public void Execute(DialogFlowRequest request)
        {

            var name = request.queryResult.intent.displayName;
        }
    }
}
