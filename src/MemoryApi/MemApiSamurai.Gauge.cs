/*
 * Gives the Samurai reader fields for the job gauge service and its gauge.
 */
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiSamurai
    {
        private JobGauges _jobGauges;
        private SAMGauge _samGauge;
    }
}
