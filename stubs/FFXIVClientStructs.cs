// Stand-in for FFXIVClientStructs, the layouts of the game's own structs. Each struct lives in
// unmanaged memory that the host (Stubs.GameHost) lays out, so Instance() and the casts of an object's
// Address are real pointers; the methods do their work on the host's game state.
using System.Numerics;
using System.Runtime.CompilerServices;
using FFXIVClientStructs.FFXIV.Client.Game.Object;
using FFXIVClientStructs.FFXIV.Client.UI;
using FFXIVClientStructs.FFXIV.Client.UI.Misc;
using Stubs;

namespace FFXIVClientStructs.FFXIV.Client.Game
{
    public enum ActionType : byte
    {
        None = 0,
        Action = 1,
        // The older name of Action.
        Spell = 1,
        Item = 2,
        GeneralAction = 5,
    }

    public unsafe struct ActionManager
    {
        public static ActionManager* Instance() => (ActionManager*)GameHost.Current.ActionManager;

        /// <summary>Writes the action packet, sets the player's cast and delivers the effect.</summary>
        public bool UseAction(ActionType actionType, uint actionId, ulong targetId = 0xE0000000) =>
            GameHost.Current.UseAction(actionType, actionId, targetId);

        /// <summary>0 when the action can be used; 582 while its recast runs.</summary>
        public uint GetActionStatus(ActionType actionType, uint actionId) =>
            GameHost.Current.RecastLeft(actionId) > 0 ? 582u : 0u;

        /// <summary>The action's recast in seconds.</summary>
        public float GetRecastTime(ActionType actionType, uint actionId) =>
            (GameHost.Current.Data.GetExcelSheet<Lumina.Excel.GeneratedSheets.Action>().GetRow(actionId)?.Recast100ms ?? 0) / 10f;
    }

    public unsafe struct QuestManager
    {
        public static QuestManager* Instance() => (QuestManager*)GameHost.Current.QuestManager;

        public static bool IsQuestComplete(uint questId) => GameHost.Current.CompletedQuests.Contains(questId);

        public bool IsQuestAccepted(uint questId) => GameHost.Current.AcceptedQuests.Contains(questId);
    }
}

namespace FFXIVClientStructs.FFXIV.Client.Game.Object
{
    public struct GameObject
    {
        public Vector3 Position;
        public float Rotation;
    }
}

namespace FFXIVClientStructs.FFXIV.Client.Game.Character
{
    public struct Character
    {
        public struct CastInfo
        {
            public ActionType UsedActionType;
            public uint UsedActionId;
        }
    }

    /// <summary>The GameObject part comes first, so a BattleChara* is also a GameObject*.</summary>
    public struct BattleChara
    {
        public GameObject GameObject;
        public Character.CastInfo SpellCastInfo;
    }
}

namespace FFXIVClientStructs.FFXIV.Client.Game.UI
{
    public unsafe struct Telepo
    {
        public static Telepo* Instance() => (Telepo*)GameHost.Current.Telepo;

        /// <summary>Succeeds for an aetheryte the player has attuned to.</summary>
        public bool Teleport(uint aetheryteId, byte subIndex)
        {
            if (!GameHost.Current.Attuned.Contains(aetheryteId))
                return false;
            GameHost.Current.Teleports.Add(aetheryteId);
            return true;
        }
    }
}

namespace FFXIVClientStructs.FFXIV.Client.System.Framework
{
    public unsafe struct Framework
    {
        public static Framework* Instance() => (Framework*)GameHost.Current.FrameworkInstance;

        public UIModule* GetUiModule() => (UIModule*)GameHost.Current.UIModule;
    }
}

namespace FFXIVClientStructs.FFXIV.Client.UI
{
    public unsafe struct UIModule
    {
        public PronounModule* GetPronounModule() => (PronounModule*)GameHost.Current.PronounModule;
    }
}

namespace FFXIVClientStructs.FFXIV.Client.UI.Misc
{
    public unsafe struct PronounModule
    {
        /// <summary>"&lt;1&gt;" to "&lt;8&gt;" give the party members in the host's order, else null.</summary>
        public GameObject* ResolvePlaceholder(string placeholder, byte a2, byte a3)
        {
            var party = GameHost.Current.Party;
            for (var i = 0; i < party.Count; i++)
            {
                if (placeholder == $"<{i + 1}>")
                    return (GameObject*)party[i].Address;
            }
            return null;
        }
    }
}

namespace FFXIVClientStructs.FFXIV.Client.UI.Agent
{
    /// <summary>Each agent opens the addon of the same name.</summary>
    public enum AgentId
    {
        Dawn,
        DawnStory,
        ContentsFinderMenu,
    }

    public unsafe struct AgentModule
    {
        public static AgentModule* Instance() => (AgentModule*)GameHost.Current.AgentModule;

        public AgentInterface* GetAgentByInternalId(AgentId agentId) => (AgentInterface*)GameHost.Current.Agent(agentId);
    }

    public struct AgentInterface
    {
        public AgentId Id;

        public void Show() => GameHost.Current.OpenAddon(Id.ToString());

        public void Hide() => GameHost.Current.CloseAddon(Id.ToString());
    }
}

namespace FFXIVClientStructs.FFXIV.Component.GUI
{
    public enum AtkValueType
    {
        Bool = 2,
    }

    public struct AtkValue
    {
        public AtkValueType Type;
        public byte Byte;
    }

    public unsafe struct AtkUnitBase
    {
        public bool IsVisible;
        public ushort AtkValuesCount;
        public AtkValue* AtkValues;
    }
}
