/*
 * Gives the White Mage reader a field for Dalamud's White Mage job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiWhiteMage
    {
        private WHMGauge _jobGauge;
    }
}
