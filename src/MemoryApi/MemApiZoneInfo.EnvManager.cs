namespace AEAssist.MemoryApi;

public unsafe partial class MemApiZoneInfo
{
    /// <summary>
    /// The game's environment manager, found by signature in the constructor.
    /// </summary>
    private EnvManager* EnvManager;
}

public unsafe struct EnvManager
{
    public EnvScene* EnvScene;
}

public struct EnvScene
{
    public byte ActiveScene;
}
