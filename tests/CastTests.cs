/*
 * Drives the plug-in through Started.Use, which sleeps, uses an action and runs one frame, then
 * checks what the cast readers report. IMemApiSpellCastInfo is checked for the last spell, the
 * mudra sequence and potion use. IMemApiSpellCastSucces is checked for the last GCD and ability,
 * the recent-use queue, the success event and cooldown timing. Each test starts a fresh plug-in.
 * Several depend on the order of their Use calls because the readers keep history from one use to
 * the next.
 */
using Common.Define;
using FFXIVClientStructs.FFXIV.Client.Game;

namespace Tests;

public class CastTests
{
    [Fact]
    public void CastInfoRecordsTheLastSpellAfterAFrame()
    {
        using var s = new Started();
        var castInfo = Core.Get<IMemApiSpellCastInfo>();

        // Use already runs a frame, so the values are read with no further RunFrame.
        s.Use(9);

        Assert.Equal(9u, castInfo.LastSpell);
        Assert.Equal(9u, castInfo.LastSpellId);
        Assert.Equal((int)ActionType.Action, castInfo.GetUsedActionType);
        // 9 is classed as GCD and 7520 as Ability; 846, used as an item in the potion test, is
        // classed as None.
        Assert.Equal(SpellType.GCD, Core.Get<IMemApiSpell>().GetSpellType(9));
        Assert.Equal(SpellType.Ability, Core.Get<IMemApiSpell>().GetSpellType(7520));
        Assert.Equal(SpellType.None, Core.Get<IMemApiSpell>().GetSpellType(846));
    }

    [Fact]
    public void MudrasAreKeptAsTheirNinjutsuIdsAndTheSequenceRestartsAndBreaks()
    {
        using var s = new Started();
        var castInfo = Core.Get<IMemApiSpellCastInfo>();

        s.Use(2259);
        // After an extra frame, LastSpellId reads 18805 while the sequence keeps the id actually
        // used, 2259, at position 1.
        s.Host.RunFrame();
        Assert.Equal(18805u, castInfo.LastSpellId);
        Assert.Equal(new Dictionary<int, uint> { [1] = 2259 }, castInfo.GetNinjutsu());

        s.Use(18806);
        s.Use(18807);
        // Positions count from 1 in use order.
        Assert.Equal(new Dictionary<int, uint> { [1] = 2259, [2] = 18806, [3] = 18807 }, castInfo.GetNinjutsu());
        // Using 18805 after three mudras empties the sequence, and 2261 then starts a new one at
        // position 1.
        s.Use(18805);
        Assert.Empty(castInfo.GetNinjutsu());

        s.Use(2261);
        Assert.Equal(new Dictionary<int, uint> { [1] = 2261 }, castInfo.GetNinjutsu());
        // An action that is not a mudra, 9, also empties the sequence.
        s.Use(9);
        Assert.Empty(castInfo.GetNinjutsu());
    }

    [Fact]
    public void PotionStateIsTheItem846()
    {
        using var s = new Started();
        var castInfo = Core.Get<IMemApiSpellCastInfo>();

        // 846 counts as a potion when used as ActionType.Item, and the next plain action 9 clears
        // the state.
        s.Use(846, ActionType.Item);
        Assert.True(castInfo.GetUsedPotionState);
        s.Use(9);
        Assert.False(castInfo.GetUsedPotionState);
    }

    [Fact]
    public void ActionPacketsGiveLastGcdAbilityAndSpell()
    {
        using var s = new Started();
        var succes = Core.Get<IMemApiSpellCastSucces>();

        s.Use(9);
        Assert.Equal(9u, succes.LastGcd);
        Assert.Equal(9u, succes.LastSpell);
        s.Use(7520);
        // 7 comes after the ability 7520 but changes neither LastAbility nor LastSpell, and no
        // cast time is stored for it.
        s.Use(7);
        Assert.Equal(7520u, succes.LastAbility);
        Assert.Equal(7520u, succes.LastSpell);
        Assert.False(succes.SpellCastTime.ContainsKey(7));
        s.Use(7439);
        Assert.Equal(7439u, succes.LastAbility);
        // Three uses follow the GCD 9, yet the count of abilities within it is 2.
        Assert.Equal(2, succes.GetAbiilityTimeInGcd());
    }

    [Fact]
    public void ActionEffectsFillTheQueueOfThreeAndRaiseOnCastSucces()
    {
        using var s = new Started();
        var succes = Core.Get<IMemApiSpellCastSucces>();
        var seen = new List<(SpellType, uint)>();
        succes.OnCastSucces += (type, id) => seen.Add((type, id));

        foreach (var id in new uint[] { 9, 15, 7520, 2259 })
            s.Use(id);
        // 7531 arrives only as a received action effect on the target, not as a use.
        s.Host.ReceiveActionEffect(s.Target.ObjectId, 7531);

        // The queue holds three ids, so the fourth use pushes out the first, 9; 7531 never enters
        // it.
        Assert.False(succes.IsRecentlyUsed(9));
        Assert.True(succes.IsRecentlyUsed(15) && succes.IsRecentlyUsed(7520) && succes.IsRecentlyUsed(2259));
        Assert.False(succes.IsRecentlyUsed(7531));
        // One event per use, in use order; the received effect for 7531 raises none.
        Assert.Equal(new[] { (SpellType.GCD, 9u), (SpellType.GCD, 15u), (SpellType.None, 7520u), (SpellType.Ability, 2259u) }, seen);
        // SpellUsedId stays at the last used id, 2259, not the effect's 7531.
        Assert.Equal(2259u, succes.SpellUsedId);
    }

    [Fact]
    public void LastGcdInfoHoldsTheEndedGcdWithItsAbilities()
    {
        using var s = new Started();
        var succes = Core.Get<IMemApiSpellCastSucces>();
        var abilities = new Dictionary<int, uint>();

        foreach (var id in new uint[] { 9, 7520, 7531, 15 })
            s.Use(id);

        // Using the GCD 15 ends the GCD 9, so 9 is returned, and the two abilities between them
        // fill the dictionary from key 1.
        Assert.Equal(9u, succes.GetLastGcdInfo(ref abilities));
        Assert.Equal(new Dictionary<int, uint> { [1] = 7520, [2] = 7531 }, abilities);
    }

    [Fact]
    public void DamageUpCooldownIsTheTimeSinceItsUseWithinTheRecast()
    {
        using var s = new Started();
        var succes = Core.Get<IMemApiSpellCastSucces>();

        s.Use(7520);
        // The wait makes the elapsed time at least 20 ms; 120 s is the upper bound.
        Thread.Sleep(20);

        Assert.InRange(succes.GetIncreaseDamageSpellCooldowm(7520), TimeSpan.FromMilliseconds(20), TimeSpan.FromSeconds(120));
        // An action that was never used gives zero.
        Assert.Equal(TimeSpan.Zero, succes.GetIncreaseDamageSpellCooldowm(7531));
    }
}
