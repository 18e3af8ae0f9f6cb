namespace Common.Enum
{
    /// <summary>
    /// The expansion tabs of the Trust window, in tab order.
    /// </summary>
    public enum TrustVersion
    {
        ShadowBringers,
        EndWalker,
    }
}
