// The stand-in host's own driver, in place of the game client and the plug-in loader: it holds
// the game's memory, state and data, hands the services to the plug-in, loads it and runs frames.
using System.Numerics;
using System.Runtime.InteropServices;
using Dalamud.Data;
using Dalamud.Game;
using Dalamud.Game.ClientState;
using Dalamud.Game.ClientState.Buddy;
using Dalamud.Game.ClientState.Conditions;
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.Objects;
using Dalamud.Game.ClientState.Objects.Types;
using Dalamud.Game.Gui;
using Dalamud.Game.Gui.Toast;
using Dalamud.Plugin;
using FFXIVClientStructs.FFXIV.Client.Game;
using FFXIVClientStructs.FFXIV.Client.UI.Agent;
using FFXIVClientStructs.FFXIV.Component.GUI;
using CSBattleChara = FFXIVClientStructs.FFXIV.Client.Game.Character.BattleChara;

namespace Stubs;

public sealed unsafe class GameHost
{
    public static readonly Vector2 Screen = new(1920, 1080);

    // The functions and statics the plug-in finds by signature, laid out in the game code.
    const string ActionPacketWriter = "48 89 5c 24 ?? 48 89 6c 24 ?? 48 89 74 24 ?? 57 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? 48 89 84 24 ?? ?? ?? ?? 48 ?? ?? 41 ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 41 ?? ?? 0f ?? ?? e8 ?? ?? ?? ?? 4c ?? ?? 48 ?? ?? ?? 74";
    const string GroundActionPacketWriter = "48 89 5c 24 ?? 48 89 6c 24 ?? 48 89 74 24 ?? 57 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? 48 89 84 24 ?? ?? ?? ?? 48 ?? ?? 41 ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 41 ?? ?? 0f ?? ?? e8 ?? ?? ?? ?? 4c ?? ?? 48 ?? ?? 0f 84";
    const string ActionEffectReceiver = "40 55 53 57 41 54 41 55 41 56 41 57 48 8D AC 24 ?? ?? ?? ?? 48 81 EC ?? ?? ?? ?? 48 8B 05";
    const string EnvManagerLoad = "48 8B 35 ?? ?? ?? ?? 80 BE 73 03 00 00 80";
    const int CodeSize = 0x400;

    // Code first, then the statics and struct instances, so a 32-bit displacement reaches them.
    readonly byte* memory = (byte*)NativeMemory.AllocZeroed(0x1000);
    int laid;
    readonly nint writer, groundWriter, effectReceiver;
    readonly Dictionary<uint, long> usedAt = new();

    public GameHost()
    {
        Current = this;
        Data = new DataManager(GameData.Load());
        SigScanner = new SigScanner(memory, CodeSize);
        PluginInterface = new DalamudPluginInterface(ClientState, Condition, Gauges, ObjectTable, Buddies, Toasts, Chat, Targets, Framework, Data, GameGui, SigScanner);
        // Unlike game code, the bytes laid here are only the signature, with wildcards as zero,
        // and never run; a call to this address goes through Call to the delegate stored under it.
        Functions[writer = Lay(ActionPacketWriter)] = new Func<long, long, long, long, short, short, long, int, byte, long>(
            (target, type, action, a4, a5, a6, a7, a8, a9) => WritePacket(type, action));
        Functions[groundWriter = Lay(GroundActionPacketWriter)] = new Func<long, long, long, long, short, short, long, byte, long>(
            (target, type, action, a4, a5, a6, a7, a8) => WritePacket(type, action));
        // The game applies the effect; nothing here reads it back.
        Functions[effectReceiver = Lay(ActionEffectReceiver)] = new Action<uint, nint, nint, nint, nint, nint>(
            (source, character, pos, header, effects, trail) => { });
        // Only this load's displacement works as in the game: the 7-byte mov holds it at offset 3,
        // so envLoad + 7 plus it reaches EnvManager, whose first 8 bytes then point 0x10 past it,
        // where Weather writes.
        var envLoad = Lay(EnvManagerLoad);
        *(int*)(envLoad + 3) = (int)(EnvManager - (envLoad + 7));
        *(nint*)EnvManager = EnvManager + 0x10;
        foreach (var id in Enum.GetValues<AgentId>())
            ((AgentInterface*)Agent(id))->Id = id;
    }

    public static GameHost Current { get; private set; }

    public ClientState ClientState { get; } = new();
    public Condition Condition { get; } = new();
    public JobGauges Gauges { get; } = new();
    public ObjectTable ObjectTable { get; } = new();
    public BuddyList Buddies { get; } = new();
    public ToastGui Toasts { get; } = new();
    public ChatGui Chat { get; } = new();
    public TargetManager Targets { get; } = new();
    public Framework Framework { get; } = new();
    public DataManager Data { get; }
    public GameGui GameGui { get; } = new();
    public SigScanner SigScanner { get; }
    public DalamudPluginInterface PluginInterface { get; }

    // The game's state that the structs answer from.
    public List<GameObject> Party { get; } = new();
    public HashSet<uint> Attuned { get; } = new();
    public List<uint> Teleports { get; } = new();
    public HashSet<uint> CompletedQuests { get; } = new();
    public HashSet<uint> AcceptedQuests { get; } = new();
    public List<(ActionType Type, uint Id)> Packets { get; } = new();
    public List<string> ChatBox { get; } = new();
    public Dictionary<string, nint> Addons { get; } = new();
    public List<(string Addon, object[] Values)> Callbacks { get; } = new();
    public Dictionary<nint, Delegate> Functions { get; } = new();
    public Dictionary<nint, Delegate> Detours { get; } = new();

    public nint EnvManager => (nint)(memory + 0x800);
    public nint ActionManager => (nint)(memory + 0x900);
    public nint QuestManager => (nint)(memory + 0x908);
    public nint Telepo => (nint)(memory + 0x910);
    public nint FrameworkInstance => (nint)(memory + 0x918);
    public nint UIModule => (nint)(memory + 0x920);
    public nint PronounModule => (nint)(memory + 0x928);
    public nint AgentModule => (nint)(memory + 0x930);
    public nint Agent(AgentId id) => (nint)(memory + 0x940 + 8 * (int)id);

    /// <summary>The weather the environment manager's scene holds.</summary>
    public byte Weather
    {
        set => *(byte*)(*(nint*)EnvManager) = value;
    }

    public T Spawn<T>(T gameObject) where T : GameObject
    {
        ObjectTable.Objects.Add(gameObject);
        return gameObject;
    }

    public T Load<T>() where T : IDalamudPlugin => (T)Activator.CreateInstance(typeof(T), PluginInterface);

    public void RunFrame() => Framework.RunFrame();

    public int DrawFrame() => PluginInterface.UiBuilder.DrawFrame();

    /// <summary>Calls the function at the address, through its detour while one is hooked.</summary>
    object Call(nint address, params object[] args) =>
        (Detours.TryGetValue(address, out var detour) ? detour : Functions[address]).DynamicInvoke(args);

    /// <summary>
    /// Unlike the game, the effect comes back within this call, not later from the server; a
    /// GeneralAction gets its packet and use time but no cast and no effect.
    /// </summary>
    public bool UseAction(ActionType type, uint actionId, ulong targetId)
    {
        var action = Data.GetExcelSheet<Lumina.Excel.GeneratedSheets.Action>().GetRow(actionId);
        if (action?.TargetArea == true)
            Call(groundWriter, (long)targetId, (long)type, (long)actionId, 0L, (short)0, (short)0, 0L, (byte)0);
        else
            Call(writer, (long)targetId, (long)type, (long)actionId, 0L, (short)0, (short)0, 0L, 0, (byte)0);
        usedAt[actionId] = Environment.TickCount64;
        if (type == ActionType.GeneralAction)
            return true;
        var player = ClientState.LocalPlayer;
        ((CSBattleChara*)player.Address)->SpellCastInfo = new() { UsedActionType = type, UsedActionId = actionId };
        ReceiveActionEffect(player.ObjectId, actionId);
        return true;
    }

    /// <summary>Delivers an action effect of the source to the game's effect receiver.</summary>
    public void ReceiveActionEffect(uint sourceId, uint actionId)
    {
        // The effect header holds the action id at 0x8.
        var header = stackalloc byte[0x20];
        *(uint*)(header + 8) = actionId;
        var source = ObjectTable.FirstOrDefault(o => o.ObjectId == sourceId)?.Address ?? 0;
        Call(effectReceiver, sourceId, source, (nint)0, (nint)header, (nint)0, (nint)0);
    }

    /// <summary>
    /// Counts from this action's own last use only, so unlike the game, actions that share a
    /// cooldown group don't share a timer; Fast Blade's Recast100ms of 25 gives 2500 ms, and used
    /// 1000 ms ago it returns 1500.
    /// </summary>
    public long RecastLeft(uint actionId)
    {
        var recast = (Data.GetExcelSheet<Lumina.Excel.GeneratedSheets.Action>().GetRow(actionId)?.Recast100ms ?? 0) * 100L;
        return usedAt.TryGetValue(actionId, out var at) ? Math.Max(0, recast - (Environment.TickCount64 - at)) : 0;
    }

    /// <summary>Opens the addon; its values are the bools it shows.</summary>
    public void OpenAddon(string name, params bool[] values)
    {
        var addon = (AtkUnitBase*)NativeMemory.AllocZeroed((nuint)sizeof(AtkUnitBase));
        addon->IsVisible = true;
        addon->AtkValuesCount = (ushort)values.Length;
        addon->AtkValues = (AtkValue*)NativeMemory.AllocZeroed((nuint)(sizeof(AtkValue) * Math.Max(1, values.Length)));
        for (var i = 0; i < values.Length; i++)
            addon->AtkValues[i] = new AtkValue { Type = AtkValueType.Bool, Byte = (byte)(values[i] ? 1 : 0) };
        Addons[name] = (nint)addon;
    }

    public void CloseAddon(string name) => Addons.Remove(name);

    /// <summary>Records a callback; the duty pop and the duty menu close once answered.</summary>
    public void Callback(nint addon, object[] values)
    {
        var name = Addons.First(a => a.Value == addon).Key;
        Callbacks.Add((name, values));
        if (name is "ContentsFinderConfirm" or "ContentsFinderMenu")
            CloseAddon(name);
    }

    nint Lay(string signature)
    {
        var at = memory + laid;
        foreach (var b in signature.Split(' '))
            memory[laid++] = b == "??" ? (byte)0 : Convert.ToByte(b, 16);
        laid += 0x10;
        return (nint)at;
    }

    long WritePacket(long type, long actionId)
    {
        Packets.Add(((ActionType)type, (uint)actionId));
        return 1;
    }
}
