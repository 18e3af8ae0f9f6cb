/*
 * Reads the summoner job gauge for the attunement and summon timers, aetherflow stacks and per-pet
 * readiness, works out which of three pets is currently attuned, and scans the object table for a
 * pet owned by the local player.
 */
using System;
using System.Linq;
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using Dalamud.Game.ClientState.Objects.Enums;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSummoner : IMemApiSummoner
    {
        public MemApiSummoner()
        {
            _jobGauge = Svc.Gauges.Get<SMNGauge>();
        }
        public int TranceTimer => _jobGauge.AttunmentTimerRemaining;
        public bool HasAetherflowStacks => _jobGauge.HasAetherflowStacks;
        public int Aetherflow => _jobGauge.AetherflowStacks;

        public bool IsPetReady(ActivePetType activePetType)
        {
            // None always gives false; an enum value not listed here throws
            // ArgumentOutOfRangeException.
            return activePetType switch
            {
                ActivePetType.None => false,
                ActivePetType.Garuda => _jobGauge.IsGarudaReady,
                ActivePetType.Ifrit => _jobGauge.IsIfritReady,
                ActivePetType.Titan => _jobGauge.IsTitanReady,
                ActivePetType.Phoenix => _jobGauge.IsPhoenixReady,
                ActivePetType.Bahamut => _jobGauge.IsBahamutReady,

                _ => throw new ArgumentOutOfRangeException(nameof(activePetType), activePetType, null)
            };
        }

        public int PetTimer => _jobGauge.SummonTimerRemaining;

        public int ElementalAttunement => _jobGauge.Attunement;

        public ActivePetType ActivePetType
        {
            get
            {
                // Checks Ifrit, then Titan, then Garuda, returning the first attuned one; with
                // none attuned the result is None, so Phoenix and Bahamut are never returned by
                // this property.
                if (_jobGauge.IsIfritAttuned)
                {
                    return ActivePetType.Ifrit;
                }
                else if (_jobGauge.IsTitanAttuned)
                {
                    return ActivePetType.Titan;
                }
                else if (_jobGauge.IsGarudaAttuned)
                {
                    return ActivePetType.Garuda;
                }
                return ActivePetType.None;
            }
        }
        public bool HasPet
        {
            get
            {
                // True when any object owned by the local player is a battle NPC with subkind 2;
                // the owner id is read from LocalPlayer for each object, which must then not be
                // null.
                return Svc.Objects.Where(obj => obj.OwnerId == Svc.ClientState.LocalPlayer!.ObjectId).Any(obj => obj is { ObjectKind: ObjectKind.BattleNpc, SubKind: 2 });
            }
        }
    }
}
