/*
 * Reads the scholar job gauge for aetherflow, seraph timer and fairy gauge, checks the buddy list
 * for a pet, and reports whether a fairy has been dismissed.
 */
using Common;
using Dalamud.Game.ClientState.JobGauge.Enums;
using Dalamud.Game.ClientState.JobGauge.Types;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi
{
    public partial class MemApiScholar : IMemApiScholar
    {
        public MemApiScholar()
        {
            _jobGauges = Svc.Gauges;
            _schGauge = _jobGauges.Get<SCHGauge>();
        }

        public int Aetherflow()
        {
            return _schGauge.Aetherflow;
        }

        public short SeraphTimer()
        {
            return _schGauge!.SeraphTimer;
        }

        public int FairyGauge()
        {
            return _schGauge.FairyGauge;
        }

        public bool HasPet
        {
            get
            {
                // Asks the buddy list, not the job gauge, whether a pet buddy is present.
                return Svc.Buddies!.PetBuddyPresent;
            }
        }
        public bool Dissipation()
        {
            // True when the gauge's dismissed fairy is Eos or Selene; any other value, such as
            // none, gives false.
            if (_schGauge.DismissedFairy == DismissedFairy.Eos || _schGauge.DismissedFairy == DismissedFairy.Selene)
            {
                return true;
            }
            else return false;
        }
    }
}
