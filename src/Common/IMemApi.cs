/*
 * Declares what the plug-in's readers and actors provide: job gauge values, quest, zone and party
 * state, chat, teleport, navigation and turning, the Trust windows, and cast tracking. Plugin
 * builds one implementation of every interface here and registers it in Core under the interface
 * type, so a Core.Get made before the plug-in's constructor has run throws KeyNotFoundException.
 * IMemApiSpellCastInfo.Update runs on each framework update while a local player exists, and the
 * two disposable interfaces are released when the plug-in is disposed.
 */
using System.Numerics;
using Common.Define;
using Common.Enum;

namespace Common
{
    // One interface per memory reader; combat routines reach each through Core.Get<T>().

    public interface IMemApiWarrior
    {
        int BeastGauge { get; }
    }

    public interface IMemApiPaladin
    {
        int Oath { get; }
    }

    public interface IMemApiWhiteMage
    {
        int Lily();
        int BloodLily();
    }

    public interface IMemApiNinja
    {
        int HutonTimer { get; }
        byte Ninki { get; }
        byte HutonManualCasts { get; }
    }

    public interface IMemApiReaper
    {
        int ShroudGauge { get; }
        int SoulGauge { get; }
        int VoidShroud { get; }
        int LemureShroud { get; }
    }

    public interface IMemApiRedMage
    {
        int WhiteMana();
        int BlackMana();
        int ManaStacks();
    }

    public interface IMemApiSage
    {
        TimeSpan AddersgallTimer();
        int Addersgall();
        int Addersting();
        bool Eukrasia();
    }

    public interface IMemApiScholar
    {
        int Aetherflow();
        short SeraphTimer();
        int FairyGauge();
        bool HasPet { get; }
        bool Dissipation();
    }

    public interface IMemApiSamurai
    {
        int Kenki();
        int MeditationStacks();
        bool HasSetsu();
        bool HasGetsu();
        bool HasKa();
        int Sen();
        string Kaeshi();
    }

    public interface IMemApiSummoner
    {
        int TranceTimer { get; }
        bool HasAetherflowStacks { get; }
        int Aetherflow { get; }
        bool IsPetReady(ActivePetType activePetType);
        int PetTimer { get; }
        int ElementalAttunement { get; }
        ActivePetType ActivePetType { get; }
        bool HasPet { get; }
    }

    public interface IMemApiQuest
    {
        bool IsQuestComplete(uint questId);
        bool IsQuestAccepted(uint questId);
    }

    public interface IMemApiSendMessage
    {
        void SendMessage(string message);
    }

    public interface IMemoryAPITeleport
    {
        bool Teleport(uint id);
    }

    public interface IMemApiTrust : IDisposable
    {
        void ListAllDuty();
        void GetDungeonTodoList(List<bool> list);
        /// <summary>
        /// The version's value is the tab's position in the Trust window (ShadowBringers 0,
        /// EndWalker 1), since TrustVersion is declared in tab order.
        /// </summary>
        Task OpenUiAndChoose(TrustVersion version, int dungeonIndex);
        void ExitDungeon();
        void OpenUi();
        void OpenDawnStory();
        void Selectversion(uint version);
        Task<bool> Selectduty(uint duty);
        void SelectIndex(uint index);
        void Fire();
        void FireDutyDawn();
    }

    public interface IMemApiSpellCastInfo
    {
        int GetUsedActionType { get; }
        bool GetUsedPotionState { get; }
        uint LastSpell { get; }
        uint LastSpellId { get; set; }
        void Update();
        Dictionary<int, uint> GetNinjutsu();
    }

    public interface IMemApiSpellCastSucces : IDisposable
    {
        uint LastGcd { get; }
        long LastGcdSuccesTime { get; }
        uint LastAbility { get; }
        long LastAbilitySuccesTime { get; }
        uint LastSpell { get; }
        Dictionary<uint, long> SpellCastTime { get; set; }
        event OnCastSuccesDelegate OnCastSucces;
        uint SpellUsedId { get; set; }
        void Clear();
        /// <summary>
        /// Plugin's action-effect hook calls this after the game has handled each effect, with the
        /// source's id and the action id read from the effect header, so only actions whose effects
        /// arrive are seen.
        /// </summary>
        void SpellUsedDetour(uint sourceId, uint actionId);
        uint GetLastGcdInfo(ref Dictionary<int, uint> abilitys);
        int GetAbiilityTimeInGcd();
        TimeSpan GetIncreaseDamageSpellCooldowm(uint spell);
        bool IsRecentlyUsed(uint id);
    }

    public interface IMemApiZoneInfo
    {
        ZoneInfo GetCurrZoneInfo();
        uint GetCurrTerrId();
        byte GetWeatherId();
        bool InDeepDungeon();
        bool IsPvP();
    }

    public interface IMemApiParty
    {
        void Get();
        void Print();
        bool IsInParty();
        Dictionary<int, uint> GetMembers();
        SortedSet<uint> GetSortedMembers();
    }

    public interface IMemApiNavigation
    {
        Task Goto(Vector3 start, Vector3 end, int territoryId = -1, bool useMount = false);
        Task<bool> MoveToPos(Vector3 pos);
        bool TeleportTo(int territoryId);
    }

    public interface IMemApiMove
    {
        /// <summary>
        /// MemApiMove writes straight into the local player's game object: rot replaces the
        /// rotation, or with relative is added, so SetRot(MathF.PI / 2, true) turns a quarter turn
        /// from the current facing.
        /// </summary>
        void SetRot(float rot, bool relative);
        void AutoMove(bool on);
    }

    public interface IMemApiSpell
    {
        /// <summary>
        /// Looked up on each call in the game's action sheet, so ids of every job are covered
        /// without any table here.
        /// </summary>
        SpellType GetSpellType(uint spellId);
    }
}
