/*
 * Reports the red mage gauge's white mana, black mana and mana stack counts by reading properties
 * of a gauge object fetched from the Dalamud gauge service at construction.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiRedMage : IMemApiRedMage
    {
        public MemApiRedMage()
        {
            _jobGauges = Svc.Gauges;
            _rdmGauge = _jobGauges.Get<RDMGauge>();
        }

        public int WhiteMana()
        {
            return _rdmGauge.WhiteMana;
        }

        public int BlackMana()
        {
            return _rdmGauge.BlackMana;
        }

        public int ManaStacks()
        {
            return _rdmGauge.ManaStacks;
        }
    }
}
