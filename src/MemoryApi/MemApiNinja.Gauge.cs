/*
 * Gives the Ninja reader a field for Dalamud's Ninja job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiNinja
    {
        private NINGauge _jobGauge;
    }
}
