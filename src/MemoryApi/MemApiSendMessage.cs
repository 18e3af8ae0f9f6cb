/*
 * Passes a chat message straight to the ECommons Chat helper for sending.
 */
using ECommons.Automation;

namespace AEAssist.MemoryApi;

public class MemApiSendMessage : IMemApiSendMessage
{
    public void SendMessage(string message)
    {
        Chat.Instance.SendMessage(message);
    }
}
