using Common;
using Common.Define;
using ECommons.DalamudServices;
using Action = Lumina.Excel.GeneratedSheets.Action;

namespace AEAssist.MemoryApi
{
    public class MemApiSpell : IMemApiSpell
    {
        /// <summary>
        /// Cooldown group 58 in either slot is a GCD and any other action an ability. An id with no
        /// action row gives None.
        /// </summary>
        public SpellType GetSpellType(uint spellId)
        {
            var spell = Svc.Data.GetExcelSheet<Action>().GetRow(spellId);
            if (spell == null)
            {
                return SpellType.None;
            }
            return spell.CooldownGroup == 58 || spell.AdditionalCooldownGroup == 58 ? SpellType.GCD : SpellType.Ability;
        }
    }
}
