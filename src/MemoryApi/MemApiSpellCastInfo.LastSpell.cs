/*
 * Gives the cast-info reader a private field for a last spell id.
 */
namespace AEAssist.MemoryApi
{
    public partial class MemApiSpellCastInfo
    {
        private uint _lastSpellId;
    }
}
