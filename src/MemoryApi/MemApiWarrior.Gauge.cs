/*
 * Gives the Warrior reader a field for Dalamud's Warrior job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiWarrior
    {
        private WARGauge _jobGauge;
    }
}
