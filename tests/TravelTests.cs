/*
 * Checks navigation, teleports, turning and auto-run. With Share.KeyLevel at 0, navigation leaves
 * no teleport, chat line or packet behind. Teleports succeed only for aetherytes the host lists as
 * attuned, and each successful teleport lands in Host.Teleports.
 */
using System.Numerics;

namespace Tests;

public class TravelTests
{
    [Fact]
    public async Task NavigationIsRefusedBelowKeyLevel3()
    {
        using var s = new Started();
        s.Host.Attuned.Add(2);
        var navigation = Core.Get<IMemApiNavigation>();

        // Goto at KeyLevel 0 leaves nothing behind, and MoveToPos returns false.
        await navigation.Goto(s.Player.Position, new Vector3(30, 0, 30), 132, true);
        var moved = await navigation.MoveToPos(new Vector3(30, 0, 30));

        Assert.Equal(0, Share.KeyLevel);
        Assert.False(moved);
        Assert.Empty(s.Host.Teleports);
        Assert.Empty(s.Host.Chat.Log);
        Assert.Empty(s.Host.ChatBox);
        Assert.Empty(s.Host.Packets);
    }

    [Fact]
    public void TeleportToTriesOnlyTheFirstAetheryteOfTheTerritory()
    {
        using var s = new Started();
        var navigation = Core.Get<IMemApiNavigation>();
        s.Host.Attuned.Add(9);

        // The call fails while only 9 is attuned and succeeds once 8 is, and 8 is the only
        // aetheryte teleported to.
        Assert.False(navigation.TeleportTo(128));
        s.Host.Attuned.Add(8);
        Assert.True(navigation.TeleportTo(128));
        Assert.False(navigation.TeleportTo(837));
        Assert.Equal(new uint[] { 8 }, s.Host.Teleports);
    }

    [Fact]
    public void TeleportGoesOnlyToAttunedAetherytes()
    {
        using var s = new Started();
        var teleport = Core.Get<IMemoryAPITeleport>();
        s.Host.Attuned.Add(8);

        Assert.True(teleport.Teleport(8));
        // An aetheryte that is not attuned fails with one error toast; the unknown id 999 fails
        // without adding another toast.
        Assert.False(teleport.Teleport(2));
        Assert.Single(s.Host.Toasts.Errors);
        Assert.False(teleport.Teleport(999));
        Assert.Single(s.Host.Toasts.Errors);
        Assert.Equal(new uint[] { 8 }, s.Host.Teleports);
    }

    [Fact]
    public void MoveTurnsThePlayerAndSwitchesAutoRun()
    {
        using var s = new Started();
        var move = Core.Get<IMemApiMove>();

        move.SetRot(1.5f, false);
        // With true the angle is added to the current rotation: 1.5 then 0.5 gives 2.
        move.SetRot(0.5f, true);
        move.AutoMove(true);
        move.AutoMove(false);

        Assert.Equal(2f, s.Player.Rotation);
        Assert.Equal(new[] { "/automove on", "/automove off" }, s.Host.ChatBox);
    }
}
