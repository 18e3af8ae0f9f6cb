/*
 * Hooks two native action-packet writers located by signature scan. Each detour calls the original
 * first, then looks up the action in the Action Excel sheet. From that it records per-action cast
 * times, the last GCD and last ability with their times, and the numbered abilities used since the
 * last GCD. SpellUsedDetour handles the incoming side for the local player: it keeps a queue of
 * the last three actions and raises OnCastSucces. The last GCD, the last ability and the GcdInfo
 * snapshot are static, so every instance shares them. Dispose releases both hooks.
 */
using System;
using System.Collections.Generic;
using Dalamud.Data;
using Dalamud.Hooking;
using Dalamud.Logging;
using Common;
using Common.Helper;
using Common.Helper.Extension;
using Action = Lumina.Excel.GeneratedSheets.Action;
using Common.Define;
using ECommons.DalamudServices;
using FFXIVClientStructs.FFXIV.Client.Game;

namespace AEAssist.MemoryApi
{
    public class MemApiSpellCastSucces : IMemApiSpellCastSucces
    {
        private Lumina.Excel.ExcelSheet<Action>? _actions;
        /// <summary>
        /// Argument layout of the hooked writer. The _GT variant has no int argument before the
        /// final byte. Both detours read the third argument as the Action row id.
        /// </summary>
        private delegate long WriteActionPacketDataDelegate(long a1, long a2, long a3, long a4, short a5, short a6,
            long a7, int a8, byte a9);

        private delegate long WriteActionPacketDataDelegate_GT(long a1, long a2, long a3, long a4, short a5, short a6,
    long a7, byte a8);

        private Hook<WriteActionPacketDataDelegate> WriteActionPacketData;
        private Hook<WriteActionPacketDataDelegate_GT> WriteActionPacketData_GT;

        /// <summary>
        /// Every SuccesTime and elapsed value comes from this clock, and
        /// GetIncreaseDamageSpellCooldowm treats its difference as milliseconds.
        /// </summary>
        public static long Now()
            => TimeHelper.Now();

        private static readonly DateTime Time2022 = new DateTime(2022, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        #region ability

        //For Count
        private static Castinfo _lastGcd;
        private static Castinfo _lastAbility;
        /// <summary>
        /// Keys are 1-based insertion order since the last GCD, so the first ability gets key 1 and
        /// the second key 2. The dictionary is cleared whenever a GCD is recorded.
        /// </summary>
        private Dictionary<int, Castinfo> _ability = new Dictionary<int, Castinfo>();
        public uint LastGcd => _lastGcd.ActionId;
        public long LastGcdSuccesTime => _lastGcd.SuccesTime;
        public uint LastAbility => _lastAbility.ActionId;
        public long LastAbilitySuccesTime => _lastAbility.SuccesTime;
        /// <summary>
        /// Whichever of the last ability or last GCD succeeded later. Equal times give 0, including
        /// both being 0 before anything is recorded.
        /// </summary>
        public uint LastSpell
        {
            get
            {
                if (LastAbilitySuccesTime > LastGcdSuccesTime)
                {
                    return LastAbility;
                }
                else if (LastAbilitySuccesTime < LastGcdSuccesTime)
                {
                    return LastGcd;
                }
                return 0;
            }
        }
        /// <summary>
        /// Holds at most three action ids, oldest first, and only SpellUsedDetour fills it.
        /// </summary>
        public List<uint> LastSpellQueue = new List<uint>();
        /// <summary>
        /// Latest Now() per action row id, written for every non-auto-attack action that reaches
        /// AddActionInfo, GCD or not.
        /// </summary>
        public Dictionary<uint, long> SpellCastTime { get; set; } = new Dictionary<uint, long>();

        #endregion

        #region damage

        /// <summary>
        /// 增伤技能
        /// </summary>
        private List<uint> _increaseDamageSpellList = new List<uint>()
        {
            118,
            7520,
            3557,
            7436,
            16196,
            2248,
            7396,
            24405,
            25801
        };
        /// <summary>
        /// 增伤技能SpellCastTime
        /// </summary>
        private Dictionary<uint, Castinfo> _increaseDamageSpell = new Dictionary<uint, Castinfo>();

        #endregion

        #region Event
        /// <summary>
        /// Raised by SpellUsedDetour with the derived SpellType and the action row id.
        /// </summary>
        public event OnCastSuccesDelegate OnCastSucces;
        /// <summary>
        /// Set before the sheet lookup in SpellUsedDetour, so it updates even for ids that have no
        /// row.
        /// </summary>
        public uint SpellUsedId { get; set; }
        #endregion
        /// <summary>
        /// Any failure in loading the sheet, scanning or hooking is logged and swallowed. Hooks not
        /// yet created stay null, which Dispose tolerates through null-conditional calls.
        /// </summary>
        public MemApiSpellCastSucces()
        {
            try
            {
                _actions = Svc.Data.GetExcelSheet<Action>();
                WriteActionPacketData = Hook<WriteActionPacketDataDelegate>.FromAddress(
                    Svc.SigScanner.ScanText(
                        "48 89 5c 24 ?? 48 89 6c 24 ?? 48 89 74 24 ?? 57 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? 48 89 84 24 ?? ?? ?? ?? 48 ?? ?? 41 ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 41 ?? ?? 0f ?? ?? e8 ?? ?? ?? ?? 4c ?? ?? 48 ?? ?? ?? 74"),
                    WriteActionPacketDataDetour);
                // Enabled at once, so outgoing actions are tracked from construction on.
                WriteActionPacketData.Enable();

                WriteActionPacketData_GT = Hook<WriteActionPacketDataDelegate_GT>.FromAddress(
    Svc.SigScanner.ScanText(
        "48 89 5c 24 ?? 48 89 6c 24 ?? 48 89 74 24 ?? 57 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 48 ?? ?? 48 89 84 24 ?? ?? ?? ?? 48 ?? ?? 41 ?? ?? ?? 48 ?? ?? ?? ?? ?? ?? 41 ?? ?? 0f ?? ?? e8 ?? ?? ?? ?? 4c ?? ?? 48 ?? ?? 0f 84"),
        WriteActionPacketDataGTDetour);
                WriteActionPacketData_GT.Enable();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Empties only the recent-action queue. GCD and ability state, SpellCastTime and the
        /// damage-buff times are kept.
        /// </summary>
        public void Clear()
        {
            LastSpellQueue.Clear();
        }

        private void AddActionInfo(Action? spell)
        {
            // A null row from a failed lookup or a missing sheet is ignored, as are auto attacks.
            if (spell == null)
            {
                return;
            }

            if (spell.ActionCategory.Row == 1u) // Auto Attack
                return;

            SpellCastTime[spell.RowId] = Now();
            if (_increaseDamageSpellList.Contains(spell.RowId))
                _increaseDamageSpell[spell.RowId] = new Castinfo() { ActionId = spell.RowId, SuccesTime = Now() };
            // Either cooldown group being 58 routes the action to the GCD branch. SpellUsedDetour
            // instead checks CooldownGroup first and labels an AdditionalCooldownGroup of 58 as
            // Ability.
            if (spell.CooldownGroup == 58 || spell.AdditionalCooldownGroup == 58)
            {
                // The GCD that just ended is kept with the abilities used after it.
                _gcdInfo = new GcdInfo() { Gcd = _lastGcd, Ability = new Dictionary<int, Castinfo>(_ability) };
                // The snapshot above copies _ability into a new dictionary before _lastGcd is
                // overwritten, so the Clear below does not empty it.
                _lastGcd = new Castinfo(){
                    ActionId = spell.RowId,
                    SuccesTime = Now()
                };

                Debug($"GCDAction:{spell.Name} Id:{spell.RowId} has PacketUp");
                // Cleared only after the snapshot, so GetAbiilityTimeInGcd counts from zero again
                // after each GCD.
                _ability.Clear();
            }
            else
            {
                _lastAbility = new Castinfo()
                {
                    ActionId = spell.RowId,
                    SuccesTime = Now()
                };

                Debug($"AbilityAction:{spell.Name} Id:{spell.RowId} has PacketUp");

                // The key is Count + 1: with two abilities stored, the next gets key 3. Keys only
                // grow between clears, so TryAdd does not collide.
                _ability.TryAdd(_ability.Count + 1, new Castinfo(){
                    ActionId =  spell.RowId,
                    SuccesTime = Now()
                });

                foreach (KeyValuePair<int, Castinfo> ability in _ability)
                {
                    Debug($"Ability:{ability.Key} Id:{ability.Value.ActionId}");
                }
            }
        }
        /// <summary>
        /// Returns the original result unchanged, so recording never alters the call. Only calls
        /// whose second argument is 1 are recorded, with the third argument as the Action row id.
        /// </summary>
        private Int64 WriteActionPacketDataGTDetour(Int64 a1, Int64 a2, Int64 a3, Int64 a4, Int16 a5, Int16 a6, Int64 a7, byte a8)
        {
            var result = WriteActionPacketData_GT.Original(a1, a2, a3, a4, a5, a6, a7, a8);

            if (a2 == 1)
            {
                AddActionInfo(_actions?.GetRow((uint)a3));
            }

            return result;
        }
        /// <summary>
        /// Same recording path as the _GT detour: the original runs first, and a second argument of
        /// 1 triggers the lookup.
        /// </summary>
        private long WriteActionPacketDataDetour(long targetID, long a2, long actionId, long a4, short a5, short a6,
            long a7, int a8, byte a9)
        {
            var result = WriteActionPacketData.Original(targetID, a2, actionId, a4, a5, a6, a7, a8, a9);

            if (a2 == 1)
            {
                AddActionInfo(_actions?.GetRow((uint)actionId));
            }

            return result;
        }

        //记录玩家释放的技能
        public void SpellUsedDetour(uint sourceId, uint actionId)
        {
            try
            {
                // Only the local player's actions pass. A null LocalPlayer throws here, and the
                // exception is caught and logged below.
                if (sourceId != Svc.ClientState.LocalPlayer!.ObjectId)
                {
                    return;
                }

                if (actionId == 7)
                {
                    return;
                }

                SpellUsedId = actionId;
                Debug($"ActionId:{actionId} has PacketDown");
                var action = _actions?.GetRow(actionId);
                if (action == null)
                {
                    return;
                }

                // None remains when neither group is 58. CooldownGroup is tested first, so an
                // action with both groups at 58 counts as GCD.
                SpellType spellType = SpellType.None;
                if (action.CooldownGroup == 58)
                {
                    spellType = SpellType.GCD;
                }
                else if (action.AdditionalCooldownGroup == 58)
                {
                    spellType = SpellType.Ability;
                }

                // Sliding window of three: [a, b, c] plus d becomes [b, c, d].
                LastSpellQueue.Add(action.RowId);
                if (LastSpellQueue.Count > 3)
                {
                    LastSpellQueue.RemoveAt(0);
                }

                // Raised after the queue update, so handlers calling IsRecentlyUsed already see
                // this action.
                OnCastSucces?.Invoke(spellType, action.RowId);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.ToString());
            }
        }

        public void Dispose()
        {
            WriteActionPacketData?.Dispose();
            WriteActionPacketData_GT?.Dispose();
        }

        private void Debug(string msg)
        {
            LogHelper.Info("[SpellCast] " + msg);
        }

        /// <summary>
        /// Replaced, not mutated, on every GCD recorded by AddActionInfo, and read by
        /// GetLastGcdInfo.
        /// </summary>
        private static GcdInfo _gcdInfo = new GcdInfo();

        /// <summary>
        /// Appends the previous GCD's abilities with their 1-based keys and returns that GCD's id.
        /// Dictionary.Add throws on a key already present, so the caller's dictionary should be
        /// empty.
        /// </summary>
        public uint GetLastGcdInfo(ref Dictionary<int, uint> abilitys)
        {
            foreach (KeyValuePair<int, Castinfo> ability in _gcdInfo.Ability)
            {
                abilitys.Add(ability.Key, ability.Value.ActionId);
            }

            return _gcdInfo.Gcd.ActionId;
        }

        /// <summary>
        /// Number of abilities recorded since the most recent GCD.
        /// </summary>
        public int GetAbiilityTimeInGcd()
        {
            return _ability.Count;
        }

        /// <summary>
        /// 获取增伤技能冷却时长
        /// </summary>
        /// <param name="spell"></param>
        /// <returns></returns>
        public unsafe TimeSpan GetIncreaseDamageSpellCooldowm(uint spell)
        {
            // Nonzero only for spells in _increaseDamageSpellList that have been recorded. The
            // result is the time since the last use while that is under the recast time from
            // ActionManager, and zero otherwise. With a 120 s recast, a use 30 000 ms ago gives 30
            // seconds, while 130 000 ms gives zero.
            if (!this._increaseDamageSpellList.Contains(spell))
            {
                return TimeSpan.Zero;
            }

            if (!this._increaseDamageSpell.TryGetValue(spell,out Castinfo castInfo))
            {
                return TimeSpan.Zero;
            }

            long elapsed = Now() - castInfo.SuccesTime;
            long recast = (long)TimeSpan.FromSeconds(ActionManager.Instance()->GetRecastTime(ActionType.Action, spell)).TotalMilliseconds;
            return  elapsed < recast ? TimeSpan.FromMilliseconds(elapsed) : TimeSpan.Zero;
        }

        /// <summary>
        /// Checks only the last three ids seen by SpellUsedDetour.
        /// </summary>
        public bool IsRecentlyUsed(uint id)
        {
            return LastSpellQueue.Contains(id);
        }
    }
}
