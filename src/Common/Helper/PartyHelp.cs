using Dalamud.Game.ClientState.Objects.Types;

namespace Common.Helper
{
    public static class PartyHelp
    {
        /// <summary>
        /// From the class-job's role: 1 tank, 4 healer, 2 and 3 (melee, ranged) dps.
        /// </summary>
        public static CombatRole GetRole(Character character)
        {
            return character.ClassJob.GameData?.Role switch
            {
                1 => CombatRole.Tank,
                4 => CombatRole.Healer,
                2 or 3 => CombatRole.Dps,
                _ => CombatRole.None
            };
        }
    }
}
