namespace AEAssist.MemoryApi
{
    public partial class MemApiParty
    {
        private string[] _placeholders;

        /// <summary>
        /// Party slot (1 to 8) to object id.
        /// </summary>
        private Dictionary<int, uint> PartyList;

        private SortedSet<uint> SortedSet;
    }
}
