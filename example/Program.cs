// The host's part: builds the stand-in game with the local player and a battle target in view,
// starts the plug-in in it, runs a few frames, prints what its overlay drew and disposes it.
using System.Numerics;
using System.Runtime.InteropServices;
using AEAssist;
using Dalamud.Game.ClientState.Objects.SubKinds;
using Dalamud.Game.ClientState.Objects.Types;
using Dalamud.Game.ClientState.Resolvers;
using Stubs;

var host = new GameHost();
host.ClientState.TerritoryType = 128;
host.ClientState.LocalPlayer = host.Spawn(new PlayerCharacter { ObjectId = 0x10000001, Position = new(0, 0, -4), ClassJob = new ExcelResolver<Lumina.Excel.GeneratedSheets.ClassJob>(19) });
host.Targets.Target = host.Spawn(new BattleNpc { ObjectId = 0x40000001, HitboxRadius = 2 });
host.GameGui.CameraPosition = new Vector3(0, 12, -16);
host.GameGui.CameraTarget = Vector3.Zero;

var plugin = host.Load<Plugin>();
for (var i = 0; i < 3; i++)
    host.RunFrame();
if (RuntimeInformation.ProcessArchitecture == Architecture.X64)
    Console.WriteLine($"Overlay frame: {host.DrawFrame()} vertices drawn");
else
    Console.WriteLine("Overlay frame left out: ImGui.NET ships no native library for this processor");
plugin.Dispose();
