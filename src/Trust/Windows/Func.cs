using Common.Enum;
using Dalamud.Game;
using ECommons.Automation;
using ECommons.DalamudServices;
using FFXIVClientStructs.FFXIV.Client.UI.Agent;
using FFXIVClientStructs.FFXIV.Component.GUI;

namespace AEAssist.Trust.Windows
{
    /// <summary>
    /// Works the game's Trust window (Dawn), Duty Support window (DawnStory), duty pop
    /// (ContentsFinderConfirm), duty menu (ContentsFinderMenu) and to-do list (ToDoList): windows
    /// are opened through their agents and acted on through addon callbacks.
    /// </summary>
    public static unsafe class Func
    {
        /// <summary>
        /// True while the Trust window is open and takes input.
        /// </summary>
        public static bool CanDoSomething => IsReady(Addon("Dawn"));

        /// <summary>
        /// True while the Duty Support window is open and takes input.
        /// </summary>
        public static bool CanDoSomethingDawnStory => IsReady(Addon("DawnStory"));

        public static void OpenDawn()
        {
            AgentModule.Instance()->GetAgentByInternalId(AgentId.Dawn)->Show();
        }

        public static void OpenOrCloseDawnStory(bool open)
        {
            var agent = AgentModule.Instance()->GetAgentByInternalId(AgentId.DawnStory);
            if (open)
                agent->Show();
            else
                agent->Hide();
        }

        // Callback values of both windows: 20 picks a version tab, 15 a duty by index, 14 registers.
        public static void SelectVersion(TrustVersion version)
        {
            FireCallback("Dawn", 20, (int)version);
        }

        public static void SelectDuty(uint index)
        {
            FireCallback("Dawn", 15, (int)index);
        }

        public static void Fire()
        {
            FireCallback("Dawn", 14);
        }

        public static void SelectVersionDawnAddon(uint version)
        {
            FireCallback("DawnStory", 20, (int)version);
        }

        public static void SelectDutyDawnAddon(uint index)
        {
            FireCallback("DawnStory", 15, (int)index);
        }

        public static void FireDutyDawn()
        {
            FireCallback("DawnStory", 14);
        }

        /// <summary>
        /// Opens the duty menu and answers its Leave (callback 0).
        /// </summary>
        public static void LeaveDuty()
        {
            AgentModule.Instance()->GetAgentByInternalId(AgentId.ContentsFinderMenu)->Show();
            FireCallback("ContentsFinderMenu", 0);
        }

        /// <summary>
        /// From now on, every framework update commences a duty pop (callback 8) as soon as it
        /// takes input.
        /// </summary>
        public static void AutoSelectYesContentsFinderConfirm()
        {
            Svc.Framework.Update += OnFrameworkUpdate;
        }

        public static void RemoveAutoSelectYesContentsFinderConfirmEvent()
        {
            Svc.Framework.Update -= OnFrameworkUpdate;
        }

        /// <summary>
        /// Appends one flag per objective of the to-do list, true once done. Nothing is added while
        /// the list is not shown.
        /// </summary>
        public static void GetToDoListInfo(List<bool> list)
        {
            var addon = Addon("ToDoList");
            if (!IsReady(addon))
                return;
            for (var i = 0; i < addon->AtkValuesCount; i++)
            {
                if (addon->AtkValues[i].Type == AtkValueType.Bool)
                    list.Add(addon->AtkValues[i].Byte != 0);
            }
        }

        private static void OnFrameworkUpdate(Framework framework)
        {
            if (IsReady(Addon("ContentsFinderConfirm")))
                FireCallback("ContentsFinderConfirm", 8);
        }

        private static AtkUnitBase* Addon(string name)
        {
            return (AtkUnitBase*)Svc.GameGui.GetAddonByName(name);
        }

        private static bool IsReady(AtkUnitBase* addon)
        {
            return addon != null && addon->IsVisible;
        }

        /// <summary>
        /// Does nothing while the window is not ready.
        /// </summary>
        private static void FireCallback(string addonName, params object[] values)
        {
            var addon = Addon(addonName);
            if (IsReady(addon))
                Callback.Fire(addon, true, values);
        }
    }
}
