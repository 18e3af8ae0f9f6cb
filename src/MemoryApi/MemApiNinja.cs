/*
 * Exposes the NIN job gauge's huton timer, ninki and manual huton cast count, read through the
 * gauge fetched in the constructor.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi;

public partial class MemApiNinja : IMemApiNinja
{
    public MemApiNinja()
    {
        _jobGauge = Svc.Gauges.Get<NINGauge>();
    }

    public int HutonTimer => _jobGauge.HutonTimer;

    public byte Ninki => _jobGauge.Ninki;

    public byte HutonManualCasts => _jobGauge.HutonManualCasts;
}
