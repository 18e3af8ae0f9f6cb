/*
 * Checks party membership, placeholder resolution during duty recorder playback, quest state and
 * chat output against what the host holds. GetMembers numbers the party from 1 in party-list
 * order, while GetSortedMembers reorders it. The static Resolve gets its answers while playback is
 * on even though the party list stays empty.
 */
using AEAssist.MemoryApi;
using Dalamud.Game.ClientState.Conditions;
using Dalamud.Game.ClientState.Objects.SubKinds;
using Dalamud.Game.ClientState.Objects.Types;

namespace Tests;

public class PartyQuestChatTests
{
    [Fact]
    public void PartyComesFromThePlaceholders()
    {
        using var s = new Started();
        var party = Core.Get<IMemApiParty>();
        Assert.False(party.IsInParty());

        var healer = s.Host.Spawn(new PlayerCharacter { ObjectId = 0x10000003, ClassJob = Started.Job(24) });
        var melee = s.Host.Spawn(new PlayerCharacter { ObjectId = 0x10000002, ClassJob = Started.Job(30) });
        // The healer joins before the melee, yet the sorted list puts the melee first; the paladin
        // player leads both lists.
        s.Host.Party.AddRange(new[] { s.Player, healer, melee });

        Assert.True(party.IsInParty());
        Assert.Equal(new Dictionary<int, uint> { [1] = 0x10000001, [2] = 0x10000003, [3] = 0x10000002 }, party.GetMembers());
        Assert.Equal(new uint[] { 0x10000001, 0x10000002, 0x10000003 }, party.GetSortedMembers());
    }

    [Fact]
    public unsafe void RecorderPlaybackResolvesFromTheObjectTable()
    {
        using var s = new Started();
        var npc = s.Host.Spawn(new BattleNpc { ObjectId = 0x40000002 });
        var melee = s.Host.Spawn(new PlayerCharacter { ObjectId = 0x10000002, ClassJob = Started.Job(30) });
        var healer = s.Host.Spawn(new PlayerCharacter { ObjectId = 0x10000003, ClassJob = Started.Job(24) });
        // After the player, the spawn order is an NPC, a melee player and a healer.
        s.Host.Condition.Set.Add(ConditionFlag.DutyRecorderPlayback);

        // <2> gives the melee player, <h1> the only healer, and <t1> the paladin player.
        Assert.Equal(melee.Address, (nint)MemApiParty.Resolve("<2>"));
        Assert.Equal(healer.Address, (nint)MemApiParty.Resolve("<h1>"));
        Assert.Equal(s.Player.Address, (nint)MemApiParty.Resolve("<t1>"));
        // <0> and a second healer, which does not exist, both resolve to null.
        Assert.True(MemApiParty.Resolve("<0>") == null);
        Assert.True(MemApiParty.Resolve("<h2>") == null);
        // Three members are counted though the party list was never filled.
        Assert.Equal(3, Core.Get<IMemApiParty>().GetMembers().Count);
    }

    [Fact]
    public void QuestsAnswerFromTheQuestState()
    {
        using var s = new Started();
        s.Host.CompletedQuests.Add(65564);
        s.Host.AcceptedQuests.Add(66045);
        var quest = Core.Get<IMemApiQuest>();

        // A completed quest is not reported as accepted, and an accepted one is not reported as
        // complete.
        Assert.True(quest.IsQuestComplete(65564));
        Assert.False(quest.IsQuestComplete(66045));
        Assert.True(quest.IsQuestAccepted(66045));
        Assert.False(quest.IsQuestAccepted(65564));
    }

    [Fact]
    public void MessageReachesTheChatBox()
    {
        using var s = new Started();
        Core.Get<IMemApiSendMessage>().SendMessage("/p ready");

        Assert.Equal(new[] { "/p ready" }, s.Host.ChatBox);
    }
}
