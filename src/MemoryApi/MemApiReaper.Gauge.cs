/*
 * Gives the Reaper reader a field for Dalamud's Reaper job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiReaper
    {
        private RPRGauge _jobGauge;
    }
}
