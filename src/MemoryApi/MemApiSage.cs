/*
 * Reads the sage job gauge for the Addersgall and Addersting counts, the Eukrasia flag and the
 * Addersgall timer.
 */
using System;
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSage : IMemApiSage
    {
        public MemApiSage()
        {
            _jobGauges = Svc.Gauges;
            _sgeGauge = _jobGauges.Get<SGEGauge>();
        }

        public TimeSpan AddersgallTimer()
        {
            // The raw gauge timer is treated as milliseconds, so a value of 5000 becomes a
            // TimeSpan of five seconds.
            return TimeSpan.FromMilliseconds(_sgeGauge!.AddersgallTimer);
        }

        public int Addersgall()
        {
            return _sgeGauge!.Addersgall;
        }

        public int Addersting()
        {
            return _sgeGauge!.Addersting;
        }

        public bool Eukrasia()
        {
            return _sgeGauge.Eukrasia;
        }
    }
}
