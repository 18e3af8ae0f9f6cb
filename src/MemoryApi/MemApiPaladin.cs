/*
 * Exposes the PLD job gauge's oath value, read through the gauge object fetched in the
 * constructor.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiPaladin : IMemApiPaladin
    {
        public MemApiPaladin()
        {
            _pldGauge = Svc.Gauges.Get<PLDGauge>();
        }

        public int Oath => _pldGauge.OathGauge;
    }
}
