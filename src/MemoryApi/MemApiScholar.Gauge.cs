/*
 * Gives the Scholar reader fields for the job gauge service and its gauge.
 */
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiScholar
    {
        private JobGauges _jobGauges;
        private SCHGauge _schGauge;
    }
}
