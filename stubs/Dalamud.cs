// Stand-in for the Dalamud plug-in host: its services are plain classes holding the state that
// the host driver (Stubs.GameHost) sets, the plug-in interface that hands them to the plug-in, hooks
// routed through the host's own functions, and the log. Only the members the plug-in calls.
using System.Collections;
using System.Numerics;
using Dalamud.Game.ClientState.Conditions;
using Dalamud.Game.ClientState.Objects.Enums;
using Dalamud.Game.ClientState.Objects.SubKinds;
using Dalamud.Game.ClientState.Objects.Types;
using Dalamud.Game.ClientState.Resolvers;
using Dalamud.Interface;
using ImGuiNET;
using Lumina.Excel;
using Lumina.Excel.GeneratedSheets;
using Stubs;
using CSBattleChara = FFXIVClientStructs.FFXIV.Client.Game.Character.BattleChara;
using CSGameObject = FFXIVClientStructs.FFXIV.Client.Game.Object.GameObject;

namespace Dalamud.Plugin
{
    public interface IDalamudPlugin : IDisposable
    {
    }

    public class DalamudPluginInterface
    {
        readonly object[] services;

        public DalamudPluginInterface(params object[] services) => this.services = services;

        public UiBuilder UiBuilder { get; } = new();

        /// <summary>Sets each static property of the type to the service of that type.</summary>
        public void Inject(Type type)
        {
            foreach (var property in type.GetProperties())
            {
                var service = property.PropertyType == GetType() ? this : services.FirstOrDefault(property.PropertyType.IsInstanceOfType);
                if (service != null)
                    property.SetValue(null, service);
            }
        }

        /// <summary>
        /// The name is ignored and the subscriber has no members, unlike Dalamud, where the
        /// subscriber is bound to the named gate and can invoke or subscribe to it.
        /// </summary>
        public Ipc.ICallGateSubscriber<T1, T2, TRet> GetIpcSubscriber<T1, T2, TRet>(string name) => new Ipc.CallGate<T1, T2, TRet>();

        public Ipc.ICallGateSubscriber<TRet> GetIpcSubscriber<TRet>(string name) => new Ipc.CallGate<TRet>();
    }
}

namespace Dalamud.Plugin.Ipc
{
    public interface ICallGateSubscriber<T1, T2, TRet>
    {
    }

    public interface ICallGateSubscriber<TRet>
    {
    }

    class CallGate<T1, T2, TRet> : ICallGateSubscriber<T1, T2, TRet>
    {
    }

    class CallGate<TRet> : ICallGateSubscriber<TRet>
    {
    }
}

namespace Dalamud.Interface
{
    public class UiBuilder
    {
        public event System.Action Draw;

        /// <summary>One ImGui frame around the Draw handlers; gives the vertices drawn.</summary>
        public int DrawFrame()
        {
            // The stub creates and owns its own ImGui context, unlike Dalamud, whose host owns the
            // context and raises Draw on each rendered frame.
            if (ImGui.GetCurrentContext() == IntPtr.Zero)
            {
                ImGui.CreateContext();
                ImGui.GetIO().Fonts.AddFontDefault();
                ImGui.GetIO().Fonts.GetTexDataAsRGBA32(out IntPtr _, out int _, out int _);
            }
            ImGui.GetIO().DisplaySize = GameHost.Screen;
            ImGui.NewFrame();
            Draw?.Invoke();
            ImGui.Render();
            return ImGui.GetDrawData().TotalVtxCount;
        }
    }
}

namespace Dalamud.Logging
{
    public static class PluginLog
    {
        /// <summary>
        /// Writes to the console, unlike Dalamud, which writes to its own log.
        /// </summary>
        public static void Information(string message) => Console.WriteLine($"[INF] {message}");

        public static void Error(string message) => Console.WriteLine($"[ERR] {message}");

        public static void Debug(string message) => Console.WriteLine($"[DBG] {message}");
    }
}

namespace Dalamud.Hooking
{
    /// <summary>Binds to the host's function at the address; Enable routes the host's calls through the detour.</summary>
    public sealed class Hook<T> : IDisposable where T : Delegate
    {
        readonly nint address;
        readonly T detour;

        Hook(nint address, T detour)
        {
            this.address = address;
            this.detour = detour;
            var function = GameHost.Current.Functions[address];
            // Original is the host's managed delegate, and Enable only records the detour in a
            // table, unlike Dalamud, which patches the native code and calls through a trampoline.
            Original = (T)Delegate.CreateDelegate(typeof(T), function.Target, function.Method);
        }

        public T Original { get; }

        public static Hook<T> FromAddress(nint address, T detour) => new(address, detour);

        public void Enable() => GameHost.Current.Detours[address] = detour;

        public void Dispose() => GameHost.Current.Detours.Remove(address);
    }
}

namespace Dalamud.Data
{
    public class DataManager
    {
        readonly Lumina.GameData gameData;

        public DataManager(Lumina.GameData gameData) => this.gameData = gameData;

        public ExcelSheet<T> GetExcelSheet<T>() where T : ExcelRow => gameData.GetExcelSheet<T>();
    }
}

namespace Dalamud.Game
{
    public class Framework
    {
        public delegate void OnUpdateDelegate(Framework framework);

        public event OnUpdateDelegate Update;

        public void RunFrame() => Update?.Invoke(this);
    }

    /// <summary>Searches the host's block of game code; "??" matches any byte.</summary>
    public unsafe class SigScanner
    {
        readonly byte* text;
        readonly int size;

        public SigScanner(byte* text, int size)
        {
            this.text = text;
            this.size = size;
        }

        public nint ScanText(string signature)
        {
            var pattern = signature.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(b => b == "??" ? -1 : Convert.ToInt32(b, 16)).ToArray();
            for (var i = 0; i + pattern.Length <= size; i++)
            {
                var j = 0;
                while (j < pattern.Length && (pattern[j] < 0 || pattern[j] == text[i + j]))
                    j++;
                if (j == pattern.Length)
                    return (nint)(text + i);
            }
            throw new KeyNotFoundException($"Can't find a signature of {signature}");
        }
    }
}

namespace Dalamud.Game.Gui
{
    public class ChatGui
    {
        public List<string> Log { get; } = new();

        /// <summary>
        /// Only appends to a list, unlike Dalamud, which shows the message in the game's chat log.
        /// </summary>
        public void Print(string message) => Log.Add(message);
    }

    public class GameGui
    {
        public Vector3 CameraPosition { get; set; }
        public Vector3 CameraTarget { get; set; }

        /// <summary>Projects through the host's camera; false behind it or off screen.</summary>
        public bool WorldToScreen(Vector3 worldPos, out Vector2 screenPos)
        {
            // Projects through a camera built from the two set points with a fixed 60-degree view,
            // unlike Dalamud, which uses the game's own camera matrices.
            var view = Matrix4x4.CreateLookAt(CameraPosition, CameraTarget, Vector3.UnitY);
            var projection = Matrix4x4.CreatePerspectiveFieldOfView(MathF.PI / 3, GameHost.Screen.X / GameHost.Screen.Y, 0.1f, 1000f);
            var clip = Vector4.Transform(new Vector4(worldPos, 1), view * projection);
            var ndc = new Vector2(clip.X, clip.Y) / clip.W;
            screenPos = new Vector2((ndc.X + 1) / 2 * GameHost.Screen.X, (1 - ndc.Y) / 2 * GameHost.Screen.Y);
            return clip.W > 0 && Math.Abs(ndc.X) <= 1 && Math.Abs(ndc.Y) <= 1;
        }

        /// <summary>
        /// The index is ignored, unlike Dalamud, which uses it to choose among addons of the same
        /// name.
        /// </summary>
        public nint GetAddonByName(string name, int index = 1) => GameHost.Current.Addons.GetValueOrDefault(name);
    }
}

namespace Dalamud.Game.Gui.Toast
{
    public class ToastGui
    {
        public List<string> Errors { get; } = new();

        public void ShowError(string message) => Errors.Add(message);
    }
}

namespace Dalamud.Game.ClientState
{
    public class ClientState
    {
        public PlayerCharacter LocalPlayer { get; set; }
        public ushort TerritoryType { get; set; }
        public bool IsPvP { get; set; }
    }
}

namespace Dalamud.Game.ClientState.Conditions
{
    public enum ConditionFlag
    {
        Mounted = 4,
        DutyRecorderPlayback = 71,
    }

    public class Condition
    {
        public HashSet<ConditionFlag> Set { get; } = new();

        public bool this[ConditionFlag flag] => Set.Contains(flag);
    }
}

namespace Dalamud.Game.ClientState.Buddy
{
    public class BuddyList
    {
        public bool PetBuddyPresent { get; set; }
    }
}

namespace Dalamud.Game.ClientState.Resolvers
{
    public class ExcelResolver<T> where T : ExcelRow
    {
        public ExcelResolver(uint id) => Id = id;

        public uint Id { get; }

        public T GameData => GameHost.Current.Data.GetExcelSheet<T>()?.GetRow(Id);
    }
}

namespace Dalamud.Game.ClientState.Objects
{
    public class ObjectTable : IEnumerable<GameObject>
    {
        public List<GameObject> Objects { get; } = new();

        public GameObject CreateObjectReference(nint address) => Objects.FirstOrDefault(o => o.Address == address);

        public IEnumerator<GameObject> GetEnumerator() => Objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TargetManager
    {
        public GameObject Target { get; set; }
    }
}

namespace Dalamud.Game.ClientState.Objects.Enums
{
    public enum ObjectKind : byte
    {
        Player = 1,
        BattleNpc = 2,
    }
}

namespace Dalamud.Game.ClientState.Objects.Types
{
    /// <summary>Position and rotation live in the game object's struct at Address.</summary>
    public unsafe class GameObject
    {
        public nint Address { get; } = (nint)global::System.Runtime.InteropServices.NativeMemory.AllocZeroed((nuint)sizeof(CSBattleChara));
        public uint ObjectId { get; set; }
        public uint OwnerId { get; set; }
        public ObjectKind ObjectKind { get; set; }
        public byte SubKind { get; set; }
        public float HitboxRadius { get; set; }

        public Vector3 Position
        {
            get => ((CSGameObject*)Address)->Position;
            set => ((CSGameObject*)Address)->Position = value;
        }

        public float Rotation
        {
            get => ((CSGameObject*)Address)->Rotation;
            set => ((CSGameObject*)Address)->Rotation = value;
        }
    }

    public class Character : GameObject
    {
        public ExcelResolver<ClassJob> ClassJob { get; set; } = new(0);
    }

    public class BattleChara : Character
    {
    }

    public class BattleNpc : BattleChara
    {
        public BattleNpc() => ObjectKind = ObjectKind.BattleNpc;
    }
}

namespace Dalamud.Game.ClientState.Objects.SubKinds
{
    public class PlayerCharacter : BattleChara
    {
        public PlayerCharacter() => ObjectKind = ObjectKind.Player;
    }
}

namespace Dalamud.Utility.Numerics
{
    public static class VectorExtensions
    {
        public static Vector3 WithY(this Vector3 v, float y) => new(v.X, y, v.Z);
    }
}
