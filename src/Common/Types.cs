namespace Common
{
    /// <summary>
    /// A territory: its id, the last segment of its Bg path and its content-finder id.
    /// </summary>
    public record ZoneInfo(uint Id, string MapBaseName, uint ContentFinderConditionId)
    {
        public static readonly ZoneInfo Unknown = new(0, "", 0);
    }

    public enum ActivePetType
    {
        None,
        Ifrit,
        Titan,
        Garuda,
        Phoenix,
        Bahamut,
    }

    public enum CombatRole
    {
        None,
        Tank,
        Healer,
        Dps,
    }
}
