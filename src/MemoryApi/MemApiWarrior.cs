/*
 * Reads the Warrior beast gauge from a WARGauge that the constructor fetches once.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiWarrior : IMemApiWarrior
    {
        public MemApiWarrior()
        {
            _jobGauge = Svc.Gauges.Get<WARGauge>();
        }

        public int BeastGauge => _jobGauge.BeastGauge;
    }
}
