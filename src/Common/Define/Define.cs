namespace Common.Define
{
    public enum SpellType
    {
        None,
        GCD,
        Ability,
    }

    /// <summary>
    /// Sides of a target, relative to its facing: North is the front.
    /// </summary>
    public enum CardinalDirection
    {
        North,
        South,
        East,
        West,
    }

    /// <summary>
    /// An action and when its success was seen, in ms.
    /// </summary>
    public struct Castinfo
    {
        public uint ActionId { get; set; }
        public long SuccesTime { get; set; }
    }

    /// <summary>
    /// A GCD and the abilities used after it, keyed 1, 2, 3… in order of use.
    /// </summary>
    public class GcdInfo
    {
        public Castinfo Gcd { get; set; }
        public Dictionary<int, Castinfo> Ability { get; set; } = new();
    }

    public delegate void OnCastSuccesDelegate(SpellType spellType, uint spellId);
}
