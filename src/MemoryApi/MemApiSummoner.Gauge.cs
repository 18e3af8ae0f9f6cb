/*
 * Gives the Summoner reader a field for Dalamud's Summoner job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSummoner
    {
        private SMNGauge _jobGauge;
    }
}
