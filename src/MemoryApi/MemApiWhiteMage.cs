/*
 * Reports the White Mage lily and blood lily counts from a WHMGauge that the constructor fetches
 * once from Dalamud's gauge service.
 */
using ECommons.DalamudServices;
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi;

public partial class MemApiWhiteMage : IMemApiWhiteMage
{
    public MemApiWhiteMage()
    {
        _jobGauge = Svc.Gauges.Get<WHMGauge>();
    }

    public int Lily()
    {
        return _jobGauge.Lily;
    }

    public int BloodLily()
    {
        return _jobGauge.BloodLily;
    }
}
