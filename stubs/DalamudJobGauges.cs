// Stand-in for Dalamud's job gauges: one gauge object per type, whose values the host sets.
using Dalamud.Game.ClientState.JobGauge.Enums;
using Dalamud.Game.ClientState.JobGauge.Types;

namespace Dalamud.Game.ClientState.JobGauge
{
    public class JobGauges
    {
        readonly Dictionary<Type, JobGaugeBase> gauges = new();

        public T Get<T>() where T : JobGaugeBase, new()
        {
            if (!gauges.TryGetValue(typeof(T), out var gauge))
                gauges[typeof(T)] = gauge = new T();
            return (T)gauge;
        }
    }
}

namespace Dalamud.Game.ClientState.JobGauge.Enums
{
    public enum DismissedFairy : byte
    {
        None = 0,
        Eos = 6,
        Selene = 7,
    }

    /// <summary>
    /// Only None is defined in this stub; Dalamud's Kaeshi enum also has a value for each Kaeshi
    /// the gauge can hold.
    /// </summary>
    public enum Kaeshi : byte
    {
        None = 0,
    }
}

namespace Dalamud.Game.ClientState.JobGauge.Types
{
    /// <summary>
    /// Empty in this stub, whereas Dalamud's base holds the gauge's game address, and its gauges
    /// read their values from game memory through it.
    /// </summary>
    public abstract class JobGaugeBase
    {
    }

    public class WARGauge : JobGaugeBase
    {
        public byte BeastGauge { get; set; }
    }

    public class PLDGauge : JobGaugeBase
    {
        public byte OathGauge { get; set; }
    }

    public class WHMGauge : JobGaugeBase
    {
        public byte Lily { get; set; }
        public byte BloodLily { get; set; }
    }

    public class NINGauge : JobGaugeBase
    {
        public int HutonTimer { get; set; }
        public byte Ninki { get; set; }
        public byte HutonManualCasts { get; set; }
    }

    public class RPRGauge : JobGaugeBase
    {
        public byte Shroud { get; set; }
        public byte Soul { get; set; }
        public byte VoidShroud { get; set; }
        public byte LemureShroud { get; set; }
    }

    public class RDMGauge : JobGaugeBase
    {
        public byte WhiteMana { get; set; }
        public byte BlackMana { get; set; }
        public byte ManaStacks { get; set; }
    }

    public class SGEGauge : JobGaugeBase
    {
        public short AddersgallTimer { get; set; }
        public byte Addersgall { get; set; }
        public byte Addersting { get; set; }
        public bool Eukrasia { get; set; }
    }

    public class SCHGauge : JobGaugeBase
    {
        public byte Aetherflow { get; set; }
        public short SeraphTimer { get; set; }
        public byte FairyGauge { get; set; }
        public DismissedFairy DismissedFairy { get; set; }
    }

    public class SAMGauge : JobGaugeBase
    {
        public byte Kenki { get; set; }
        public byte MeditationStacks { get; set; }
        public bool HasSetsu { get; set; }
        public bool HasGetsu { get; set; }
        public bool HasKa { get; set; }
        public Kaeshi Kaeshi { get; set; }
    }

    public class SMNGauge : JobGaugeBase
    {
        public ushort AttunmentTimerRemaining { get; set; }
        public bool HasAetherflowStacks { get; set; }
        public byte AetherflowStacks { get; set; }
        public bool IsGarudaReady { get; set; }
        public bool IsIfritReady { get; set; }
        public bool IsTitanReady { get; set; }
        public bool IsPhoenixReady { get; set; }
        public bool IsBahamutReady { get; set; }
        public ushort SummonTimerRemaining { get; set; }
        public byte Attunement { get; set; }
        public bool IsIfritAttuned { get; set; }
        public bool IsTitanAttuned { get; set; }
        public bool IsGarudaAttuned { get; set; }
    }
}
