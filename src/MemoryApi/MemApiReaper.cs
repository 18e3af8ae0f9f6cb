/*
 * Exposes the reaper job gauge's shroud, soul, void shroud and lemure shroud values, all read from
 * one gauge object fetched when the class is constructed.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiReaper : IMemApiReaper
    {
        public MemApiReaper()
        {
            _jobGauge = Svc.Gauges.Get<RPRGauge>();
        }
        public int ShroudGauge => _jobGauge.Shroud;
        public int SoulGauge => _jobGauge.Soul;
        public int VoidShroud => _jobGauge!.VoidShroud;
        public int LemureShroud => _jobGauge!.LemureShroud;
    }
}
