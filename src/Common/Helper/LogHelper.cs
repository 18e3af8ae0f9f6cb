using Dalamud.Logging;
using ECommons.DalamudServices;

namespace Common.Helper
{
    public static class LogHelper
    {
        public static void Info(string msg)
        {
            PluginLog.Information(msg);
        }

        public static void Error(string msg)
        {
            PluginLog.Error(msg);
        }

        public static void Debug(string msg)
        {
            PluginLog.Debug(msg);
        }
    }

    public static class ChatHelper
    {
        public static class Print
        {
            /// <summary>
            /// Shows the text in the player's own chat log; nothing is sent to the server.
            /// </summary>
            public static void Echo(string msg)
            {
                Svc.Chat.Print(msg);
            }
        }
    }
}
