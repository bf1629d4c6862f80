/*
 * Handles an incoming DialogFlowRequest without returning anything, as ChatBotController calls it.
 */
using chat.Features;
using chat.Models;
using chat.Strategis;

namespace chat.Services
{
    public interface IChatBotService 
    {
        void Execute(DialogFlowRequest request);
    }
}
