/*
 * Gives the Paladin reader a field for Dalamud's Paladin job gauge.
 */
using Dalamud.Game.ClientState.JobGauge.Types;

namespace AEAssist.MemoryApi
{
    public partial class MemApiPaladin
    {
        private PLDGauge _pldGauge;
    }
}
