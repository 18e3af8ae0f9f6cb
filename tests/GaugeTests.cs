/*
 * Writes values straight into the host's job gauges and checks that the plug-in's per-job readers
 * give them back, some of them converted. A write made after a reader was fetched still changes
 * its next answer, with no frame run between, as the scholar and summoner checks show. The last
 * test has pets detected once a player-owned pet object exists and the buddy list reports a pet.
 */
using Dalamud.Game.ClientState.JobGauge.Enums;
using Dalamud.Game.ClientState.JobGauge.Types;
using Dalamud.Game.ClientState.Objects.Types;

namespace Tests;

public class GaugeTests
{
    [Fact]
    public void ReadersAnswerWhatTheGaugesHold()
    {
        using var s = new Started();
        var gauges = s.Host.Gauges;
        gauges.Get<WARGauge>().BeastGauge = 50;
        gauges.Get<PLDGauge>().OathGauge = 40;
        gauges.Get<WHMGauge>().BloodLily = 2;
        gauges.Get<NINGauge>().Ninki = 60;
        gauges.Get<RPRGauge>().LemureShroud = 3;
        gauges.Get<RDMGauge>().BlackMana = 31;
        gauges.Get<SGEGauge>().Addersting = 1;
        gauges.Get<SCHGauge>().SeraphTimer = 12;
        gauges.Get<SAMGauge>().Kenki = 25;
        gauges.Get<SMNGauge>().SummonTimerRemaining = 900;

        Assert.Equal(50, Core.Get<IMemApiWarrior>().BeastGauge);
        Assert.Equal(40, Core.Get<IMemApiPaladin>().Oath);
        Assert.Equal(2, Core.Get<IMemApiWhiteMage>().BloodLily());
        Assert.Equal(60, Core.Get<IMemApiNinja>().Ninki);
        Assert.Equal(3, Core.Get<IMemApiReaper>().LemureShroud);
        Assert.Equal(31, Core.Get<IMemApiRedMage>().BlackMana());
        Assert.Equal(1, Core.Get<IMemApiSage>().Addersting());
        Assert.Equal(12, Core.Get<IMemApiScholar>().SeraphTimer());
        Assert.Equal(25, Core.Get<IMemApiSamurai>().Kenki());
        Assert.Equal(900, Core.Get<IMemApiSummoner>().PetTimer);
    }

    [Fact]
    public void GaugeRules()
    {
        using var s = new Started();
        var gauges = s.Host.Gauges;
        // Setting two of the Sen flags gives a count of 2.
        gauges.Get<SAMGauge>().HasKa = gauges.Get<SAMGauge>().HasSetsu = true;
        // The timer is written in milliseconds and read back as a TimeSpan: 5000 becomes 5 s.
        gauges.Get<SGEGauge>().AddersgallTimer = 5000;
        var summoner = Core.Get<IMemApiSummoner>();
        var scholar = Core.Get<IMemApiScholar>();

        Assert.Equal(2, Core.Get<IMemApiSamurai>().Sen());
        Assert.Equal(TimeSpan.FromSeconds(5), Core.Get<IMemApiSage>().AddersgallTimer());

        Assert.False(scholar.Dissipation());
        gauges.Get<SCHGauge>().DismissedFairy = DismissedFairy.Selene;
        Assert.True(scholar.Dissipation());

        Assert.Equal(ActivePetType.None, summoner.ActivePetType);
        // With Garuda and Titan both attuned, Titan is reported; adding Ifrit makes Ifrit win over
        // both.
        gauges.Get<SMNGauge>().IsGarudaAttuned = gauges.Get<SMNGauge>().IsTitanAttuned = true;
        Assert.Equal(ActivePetType.Titan, summoner.ActivePetType);
        gauges.Get<SMNGauge>().IsIfritAttuned = true;
        Assert.Equal(ActivePetType.Ifrit, summoner.ActivePetType);

        gauges.Get<SMNGauge>().IsBahamutReady = true;
        Assert.True(summoner.IsPetReady(ActivePetType.Bahamut));
        Assert.False(summoner.IsPetReady(ActivePetType.None));
        // A value outside the enum throws instead of returning false.
        Assert.Throws<ArgumentOutOfRangeException>(() => summoner.IsPetReady((ActivePetType)99));
    }

    [Fact]
    public void PetsAreFoundThroughObjectsAndBuddies()
    {
        using var s = new Started();
        Assert.False(Core.Get<IMemApiSummoner>().HasPet);
        Assert.False(Core.Get<IMemApiScholar>().HasPet);

        // The pet is a BattleNpc owned by the player with SubKind 2. It and the buddy flag are
        // both set before the checks, so these asserts do not show which one each reader needs.
        s.Host.Spawn(new BattleNpc { ObjectId = 0x40000002, OwnerId = s.Player.ObjectId, SubKind = 2 });
        s.Host.Buddies.PetBuddyPresent = true;

        Assert.True(Core.Get<IMemApiSummoner>().HasPet);
        Assert.True(Core.Get<IMemApiScholar>().HasPet);
    }
}
