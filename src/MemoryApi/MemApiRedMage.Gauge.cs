/*
 * Gives the Red Mage reader fields for the job gauge service and its gauge.
 */
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiRedMage
    {
        private JobGauges _jobGauges;
        private RDMGauge _rdmGauge;
    }
}
