/*
 * Tracks the local player's last cast action from the character's cast info and keeps a static
 * sequence of recorded actions. Update compares the action id in the cast info with the stored id,
 * and on a new spell stores it through the LastSpellId setter and passes it to NinjaCheck, which
 * rebuilds the Ninjutsu dictionary. The setter keeps only GCD ids and rewrites three ids to paired
 * ones, and UpdateCheck stops those rewritten ids from being handled again on later Update calls.
 */
using System.Collections.Generic;
using ECommons.DalamudServices;
using FFXIVClientStructs.FFXIV.Client.Game;
using FFXIVClientStructs.FFXIV.Client.Game.Character;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSpellCastInfo : Common.IMemApiSpellCastInfo
    {
        /// <summary>
        /// Reinterprets the local player's address as a BattleChara pointer on each access, so
        /// LocalPlayer must not be null whenever the cast info is read.
        /// </summary>
        private unsafe BattleChara* Struct => (BattleChara*)Svc.ClientState.LocalPlayer!.Address;
        private unsafe Character.CastInfo SpellCastInfo => Struct->SpellCastInfo;

        private ActionType UsedActionType => SpellCastInfo.UsedActionType;

        public int GetUsedActionType { get { return (int)UsedActionType; } }

        public bool GetUsedPotionState
        {
            get
            {
                // True only when the cast info holds an item action whose id is 846.
                if (UsedActionType == ActionType.Item)
                    if (LastSpell == 846)
                    {
                        return true;
                    }
                return false;
            }
        }
        
        public uint LastSpell => SpellCastInfo.UsedActionId;

        public uint LastSpellId
        {
            get
            {
                return _lastSpellId;
            }
            set
            {
                // Only ids the spell API classes as GCD are stored; any other value leaves the
                // stored id unchanged unless it is one of the three ids below.
                if(Common.Core.Get<Common.IMemApiSpell>().GetSpellType(value) == Common.Define.SpellType.GCD)
                    _lastSpellId = value;
                // Each of these three ids is stored as its paired id, e.g. setting 2259 stores
                // 18805, so the getter then differs from LastSpell.
                if (value == 2259)
                    _lastSpellId = 18805;
                if (value == 2261)
                    _lastSpellId = 18806;
                if (value == 2263)
                    _lastSpellId = 18807;
            }
        }

        public void Update()
        {
            // Skips ids 0 and 7, non-spell actions, and an id equal to the stored one, so a cast
            // is handled once while it stays in the cast info.
            if (LastSpell != 0 && LastSpell != 7 && LastSpellId != LastSpell && UsedActionType == ActionType.Spell)
            {
                if(UpdateCheck())
                {
                    LastSpellId = LastSpell;
                    NinjaCheck(LastSpell);
                }
            }    
        }

        private bool UpdateCheck()
        {
            // After 2259 was stored as 18805, LastSpell still reads 2259 and would pass the
            // inequality check in Update; returning false here keeps it from being handled again.
            if (LastSpell == 2259 && _lastSpellId == 18805)
                return false;
            else if (LastSpell == 2261 && _lastSpellId == 18806)
                return false;
            else if (LastSpell == 2263 && _lastSpellId == 18807)
                return false;
            else return true;
        }

        private void NinjaCheck(uint spell)
        {
            switch (spell)
            {
                // Any of these three ids starts a new sequence, with the spell as entry 1 and
                // NinjutsuCount set to 1.
                case 2259:
                case 2261:
                case 2263:
                    {
                        Ninjutsu.Clear();
                        NinjutsuCount = 1;
                        Ninjutsu.Add(1, spell);
                        break;
                    }
                case 18805:
                case 18806:
                case 18807:
                    {
                        // The paired ids are appended under the next key, so entries are numbered
                        // 1, 2, 3; once a fourth entry arrives the sequence is cleared.
                        Ninjutsu.Add(Ninjutsu.Count + 1, spell);
                        if (Ninjutsu.Count > 3)
                        {
                            Ninjutsu.Clear();
                            NinjutsuCount = 0;
                        }
                        break;
                    }
                // Any other spell ends the current sequence.
                default:
                    {
                        Ninjutsu.Clear();
                        NinjutsuCount = 0;
                        break;
                    }   
            }
        }

        public Dictionary<int, uint> GetNinjutsu()
        {
            return Ninjutsu;
        }

        /// <summary>
        /// Static, so every instance shares one sequence, and GetNinjutsu hands out this same
        /// dictionary rather than a copy.
        /// </summary>
        public static Dictionary<int, uint> Ninjutsu = new();
        private static int NinjutsuCount = 0;
    }
}
