/*
 * Reads the samurai job gauge for kenki, meditation stacks, the three sen flags and the Kaeshi
 * value, and derives a sen count from those flags.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSamurai : IMemApiSamurai
    {
        public MemApiSamurai()
        {
            _jobGauges = Svc.Gauges;
            _samGauge = _jobGauges.Get<SAMGauge>();
        }
        public int Kenki()
        {
            return _samGauge.Kenki;
        }

        public int MeditationStacks()
        {
            return _samGauge!.MeditationStacks;
        }

        public bool HasSetsu()
        {
            return _samGauge!.HasSetsu;
        }
        public bool HasGetsu()
        {
            return _samGauge!.HasGetsu;
        }
        public bool HasKa()
        {
            return _samGauge.HasKa;
        }

        public int Sen()
        {
            // Counts how many of the Ka, Getsu and Setsu flags are set, giving 0 to 3; for example
            // Ka and Setsu set with Getsu clear returns 2.
            var count = 0;

            if (_samGauge.HasKa)
                count++;
            if (_samGauge.HasGetsu)
                count++;
            if (_samGauge.HasSetsu)
                count++;
            return count;
        }

        public string Kaeshi()
        {
            // ToString turns the Kaeshi enum value into text, giving the member's name for defined
            // values.
            return _samGauge.Kaeshi.ToString();
        }
    }
}
