// Stand-in for the ECommons helper library: its start-up, the Svc service locator filled from the
// plug-in interface, the chat sender and addon callbacks, both handed to the host's game.
using Dalamud.Data;
using Dalamud.Game;
using Dalamud.Game.ClientState;
using Dalamud.Game.ClientState.Buddy;
using Dalamud.Game.ClientState.Conditions;
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.Objects;
using Dalamud.Game.Gui;
using Dalamud.Game.Gui.Toast;
using Dalamud.Plugin;
using FFXIVClientStructs.FFXIV.Component.GUI;
using Stubs;

namespace ECommons
{
    public static class ECommonsMain
    {
        public static void Init(DalamudPluginInterface pluginInterface, IDalamudPlugin instance) =>
            pluginInterface.Inject(typeof(DalamudServices.Svc));

        /// <summary>Nothing of ECommons' own is left to release here.</summary>
        public static void Dispose()
        {
        }
    }
}

namespace ECommons.DalamudServices
{
    public static class Svc
    {
        public static DalamudPluginInterface PluginInterface { get; private set; }
        public static BuddyList Buddies { get; private set; }
        public static ChatGui Chat { get; private set; }
        public static ClientState ClientState { get; private set; }
        public static Condition Condition { get; private set; }
        public static DataManager Data { get; private set; }
        public static Framework Framework { get; private set; }
        public static GameGui GameGui { get; private set; }
        public static JobGauges Gauges { get; private set; }
        public static ObjectTable Objects { get; private set; }
        public static SigScanner SigScanner { get; private set; }
        public static TargetManager Targets { get; private set; }
        public static ToastGui Toasts { get; private set; }
    }
}

namespace ECommons.Automation
{
    public class Chat
    {
        public static Chat Instance { get; } = new();

        /// <summary>Hands the text to the game's chat box, as if typed there.</summary>
        public void SendMessage(string message) => GameHost.Current.ChatBox.Add(message);
    }

    public static unsafe class Callback
    {
        public static void Fire(AtkUnitBase* addon, bool updateState, params object[] values) =>
            GameHost.Current.Callback((nint)addon, values);
    }
}
