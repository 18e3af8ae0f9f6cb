/*
 * Checks the zone facts the plug-in derives from the territory id, weather and PvP flag, and the
 * overlay's draw counts. Territory 128 resolves to a named zone with two maps, and 1099 counts as
 * a deep dungeon with its own content id. An unknown id falls back to the shared ZoneInfo.Unknown.
 * The overlay test runs only on x64, where ImGui's native library exists.
 */
using AEAssist.MemoryApi;

namespace Tests;

public class ZoneAndOverlayTests
{
    [Fact]
    public void StartedPluginAnswersZoneFromGameState()
    {
        using var s = new Started();
        var zone = Core.Get<IMemApiZoneInfo>();
        s.Host.Weather = 7;

        Assert.Equal(128u, zone.GetCurrTerrId());
        // 128 gives the name s1t1 and content id 0, and its map ids are numbered after that name.
        Assert.Equal(new ZoneInfo(128, "s1t1", 0), zone.GetCurrZoneInfo());
        Assert.Equal(new[] { "s1t1/00", "s1t1/01" }, MemApiZoneInfo.GetMapInfoFromTerritoryTypeId(128).Select(m => m.MapId));
        Assert.Equal(7, zone.GetWeatherId());
        Assert.False(zone.InDeepDungeon());
        Assert.False(zone.IsPvP());

        // The new territory and PvP flag take effect on the next call, with no frame run.
        s.Host.ClientState.TerritoryType = 1099;
        s.Host.ClientState.IsPvP = true;
        Assert.True(zone.InDeepDungeon());
        Assert.True(zone.IsPvP());
        Assert.Equal(897u, zone.GetCurrZoneInfo().ContentFinderConditionId);
    }

    [Fact]
    public void UnknownTerritoryGivesUnknownAndNoMaps()
    {
        using var s = new Started();
        s.Host.ClientState.TerritoryType = 999;

        // Assert.Same requires the shared Unknown instance, not an equal copy.
        Assert.Same(ZoneInfo.Unknown, Core.Get<IMemApiZoneInfo>().GetCurrZoneInfo());
        Assert.Empty(MemApiZoneInfo.GetMapInfoFromTerritoryTypeId(999));
    }

    [ImGuiFact]
    public void OverlayDrawsRingAndConesInViewAndCullsConesBehindCamera()
    {
        var s = new Started();
        var inView = s.Host.DrawFrame();

        // With its target at z -40, the camera at z -16 faces away from the player and the target
        // near z 0 to 4.
        s.Host.GameGui.CameraTarget = new(0, 12, -40);
        var behind = s.Host.DrawFrame();
        s.Dispose();

        // Behind the camera only the ring, which is never culled, is left.
        Assert.InRange(behind, 1, inView - 1);
        // Once the plug-in is disposed, a frame draws nothing.
        Assert.Equal(0, s.Host.DrawFrame());
    }
}
