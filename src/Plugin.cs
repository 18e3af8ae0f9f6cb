/*
 * Loads the plug-in: the constructor registers a reader for every Core interface, hooks the game's
 * action-effect receiver found by byte signature, and subscribes to the frame update and the UI
 * draw. Each received action effect goes to the game's own function first, and then its action id
 * goes to the cast-success tracker. Each frame refreshes the cast info while a player exists, and
 * each draw puts a positional overlay around a battle-NPC target. Dispose undoes these steps in
 * roughly reverse order.
 */
using System.Numerics;
using AEAssist.MeleePos;
using AEAssist.MemoryApi;
using Common;
using Common.Define;
using Common.Helper;
using Dalamud.Game;
using Dalamud.Game.ClientState.Objects.Types;
using Dalamud.Hooking;
using Dalamud.Plugin;
using ECommons;
using ECommons.DalamudServices;
using ImGuiNET;

namespace AEAssist
{
    /// <summary>
    /// The class the host constructs. It registers every memory reader in Core, feeds the cast
    /// trackers from the game, and draws the melee-position overlay around the battle target.
    /// </summary>
    public sealed class Plugin : IDalamudPlugin
    {
        /// <summary>
        /// The hook calls the native function through this signature, so the parameter list has to
        /// match that function's arguments.
        /// </summary>
        private delegate void ReceiveActionEffectDelegate(uint sourceId, nint sourceCharacter, nint pos,
            nint effectHeader, nint effectArray, nint effectTrail);

        private readonly DalamudPluginInterface _pluginInterface;
        private readonly Hook<ReceiveActionEffectDelegate> _receiveActionEffect;
        private readonly MemApiSpellCastSucces _spellCastSucces;
        private readonly MemApiTrust _trust;

        public Plugin(DalamudPluginInterface pluginInterface)
        {
            _pluginInterface = pluginInterface;
            // Runs before anything below, because the later steps reach the game's services
            // through Svc.
            ECommonsMain.Init(pluginInterface, this);

            // Each reader is built once here, and Core.Get hands back these same instances for the
            // plug-in's lifetime.
            Core.RegisterInstance<IMemApiSpell>(new MemApiSpell());
            Core.RegisterInstance<IMemApiMove>(new MemApiMove());
            Core.RegisterInstance<IMemApiWarrior>(new MemApiWarrior());
            Core.RegisterInstance<IMemApiPaladin>(new MemApiPaladin());
            Core.RegisterInstance<IMemApiWhiteMage>(new MemApiWhiteMage());
            Core.RegisterInstance<IMemApiNinja>(new MemApiNinja());
            Core.RegisterInstance<IMemApiReaper>(new MemApiReaper());
            Core.RegisterInstance<IMemApiRedMage>(new MemApiRedMage());
            Core.RegisterInstance<IMemApiSage>(new MemApiSage());
            Core.RegisterInstance<IMemApiScholar>(new MemApiScholar());
            Core.RegisterInstance<IMemApiSamurai>(new MemApiSamurai());
            Core.RegisterInstance<IMemApiSummoner>(new MemApiSummoner());
            Core.RegisterInstance<IMemApiQuest>(new MemApiQuest());
            Core.RegisterInstance<IMemApiSendMessage>(new MemApiSendMessage());
            Core.RegisterInstance<IMemApiParty>(new MemApiParty());
            Core.RegisterInstance<IMemApiZoneInfo>(new MemApiZoneInfo());
            Core.RegisterInstance<IMemoryAPITeleport>(new MemApiTeleport());
            Core.RegisterInstance<IMemApiNavigation>(new MemApiNavigation());
            Core.RegisterInstance<IMemApiSpellCastInfo>(new MemApiSpellCastInfo());
            // The two disposable readers are also kept in fields so that Dispose can release them.
            Core.RegisterInstance<IMemApiSpellCastSucces>(_spellCastSucces = new MemApiSpellCastSucces());
            Core.RegisterInstance<IMemApiTrust>(_trust = new MemApiTrust());

            // ScanText finds the receiver by its byte pattern, in which ?? matches any byte; if
            // nothing matches it throws, and loading fails.
            _receiveActionEffect = Hook<ReceiveActionEffectDelegate>.FromAddress(
                Svc.SigScanner.ScanText("40 55 53 57 41 54 41 55 41 56 41 57 48 8D AC 24 ?? ?? ?? ?? 48 81 EC ?? ?? ?? ?? 48 8B 05"),
                ReceiveActionEffectDetour);
            // A created hook stays inactive until it is enabled, so the detour only starts
            // receiving calls from here on.
            _receiveActionEffect.Enable();
            LogHelper.Info("Hooks enabled: action packet writers, action effect receiver");

            Svc.Framework.Update += OnFrameworkUpdate;
            _pluginInterface.UiBuilder.Draw += DrawMeleePos;
        }

        public void Dispose()
        {
            // The handlers are removed first, so no draw or update runs while the readers are
            // being torn down.
            _pluginInterface.UiBuilder.Draw -= DrawMeleePos;
            Svc.Framework.Update -= OnFrameworkUpdate;
            // The hook goes before the tracker, so no late effect can be forwarded into a disposed
            // tracker.
            _receiveActionEffect.Dispose();
            _spellCastSucces.Dispose();
            _trust.Dispose();
            ECommonsMain.Dispose();
            LogHelper.Info("Disposed");
        }

        /// <summary>
        /// The effect header holds the action id at 0x8.
        /// </summary>
        private unsafe void ReceiveActionEffectDetour(uint sourceId, nint sourceCharacter, nint pos, nint effectHeader,
            nint effectArray, nint effectTrail)
        {
            // The original runs first, so the game applies the effect as usual before the tracker
            // records it.
            _receiveActionEffect.Original(sourceId, sourceCharacter, pos, effectHeader, effectArray, effectTrail);
            // The action id is the uint at byte 8 of the header.
            _spellCastSucces.SpellUsedDetour(sourceId, *(uint*)(effectHeader + 0x8));
        }

        private void OnFrameworkUpdate(Framework framework)
        {
            // The cast info is read from the local player, so nothing is read while there is none.
            if (Svc.ClientState.LocalPlayer != null)
            {
                Core.Get<IMemApiSpellCastInfo>().Update();
            }
        }

        /// <summary>
        /// A full-screen transparent window: the melee ring, the side the player stands on and the
        /// rear and flank positionals.
        /// </summary>
        private void DrawMeleePos()
        {
            // Only a battle-NPC target gets the overlay: no target, a player target or a missing
            // local player draws nothing.
            if (Svc.Targets.Target is not BattleNpc target || Svc.ClientState.LocalPlayer == null)
            {
                return;
            }

            // The window covers the whole display without decoration or background, takes no input
            // so clicks reach the game, and saves no settings.
            ImGui.SetNextWindowPos(Vector2.Zero);
            ImGui.SetNextWindowSize(ImGui.GetIO().DisplaySize);
            ImGui.Begin("MeleePos", ImGuiWindowFlags.NoDecoration | ImGuiWindowFlags.NoBackground |
                                    ImGuiWindowFlags.NoInputs | ImGuiWindowFlags.NoSavedSettings);
            // Melee reach is 3 beyond the target's hitbox.
            var radius = target.HitboxRadius + 3;
            var brush = new Brush();
            // With the example host's target, whose hitbox is 2, every shape is drawn at radius 5.
            Functions.DrawCircle(target, brush, radius);
            Functions.DrawCurrentPos(target, CurrentSide(target), brush.GetNoThicknessBrush(), brush, radius, 1);
            Functions.DrawAnticipatedPos(target, CardinalDirection.South, brush, radius);
            Functions.DrawAnticipatedPos(target, CardinalDirection.East, brush, radius);
            Functions.DrawAnticipatedPos(target, CardinalDirection.West, brush, radius);
            ImGui.End();
        }

        /// <summary>
        /// North's range is -45..45, so an angle above 315 is also tried one turn down.
        /// </summary>
        private static CardinalDirection CurrentSide(BattleNpc target)
        {
            // An angle from 0 to 360 degrees, where 0 means the player is in front of the target.
            var angle = Maths.GetAngle(target);
            foreach (var direction in System.Enum.GetValues<CardinalDirection>())
            {
                var (start, end) = DrawFunctions.GetAngleRangeForDirection(direction);
                // Example: at 350 degrees, North's -45..45 misses 350 but holds 350 - 360 = -10,
                // so the player is on the North side. Directions are tried in enum order, and the
                // first match wins.
                if (Maths.InRange(angle, start, end) || Maths.InRange(angle - 360, start, end))
                {
                    return direction;
                }
            }
            // Only reached when no direction's range holds the angle, in which case the front is
            // assumed.
            return CardinalDirection.North;
        }
    }
}
