using System.Runtime.InteropServices;
using AEAssist;
using Dalamud.Game.ClientState.Objects.SubKinds;
using Dalamud.Game.ClientState.Objects.Types;
using Dalamud.Game.ClientState.Resolvers;
using FFXIVClientStructs.FFXIV.Client.Game;
using Lumina.Excel.GeneratedSheets;
using Stubs;

// The plug-in's classes share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// The plug-in started in a fresh stand-in game: a paladin in Limsa Lominsa, 4 in front of a
/// battle target that the camera sees.
/// </summary>
public sealed class Started : IDisposable
{
    public readonly GameHost Host = new();
    public readonly PlayerCharacter Player;
    public readonly BattleNpc Target;
    public readonly Plugin Plugin;

    public Started()
    {
        Host.ClientState.TerritoryType = 128;
        Host.ClientState.LocalPlayer = Player = Host.Spawn(new PlayerCharacter { ObjectId = 0x10000001, Position = new(0, 0, 4), ClassJob = Job(19) });
        Host.Targets.Target = Target = Host.Spawn(new BattleNpc { ObjectId = 0x40000001, HitboxRadius = 2 });
        Host.GameGui.CameraPosition = new(0, 12, -16);
        Plugin = Host.Load<Plugin>();
    }

    public static ExcelResolver<ClassJob> Job(uint id) => new(id);

    /// <summary>
    /// The player uses the action, then a frame runs. The pause keeps success times apart.
    /// </summary>
    public void Use(uint actionId, ActionType type = ActionType.Action)
    {
        Thread.Sleep(3);
        Host.UseAction(type, actionId, 0xE0000000);
        Host.RunFrame();
    }

    public void Dispose() => Plugin.Dispose();
}

public sealed class ImGuiFactAttribute : FactAttribute
{
    public ImGuiFactAttribute()
    {
        if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
            Skip = "ImGui.NET ships no native library for this processor";
    }
}
