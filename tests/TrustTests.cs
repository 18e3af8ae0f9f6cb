/*
 * Checks the trust-duty helpers by the addon callbacks they fire, which Callbacks flattens into
 * "Addon:values" strings in firing order. The tests cover the duty list built from the sheet,
 * opening the Dawn windows and choosing a duty, and leaving a dungeon. They also cover answering
 * the duty pop until dispose and reading objective states from the to-do list.
 */
using AEAssist.MemoryApi;
using Common.Enum;

namespace Tests;

public class TrustTests
{
    [Fact]
    public void DutiesAreListedInSheetOrder()
    {
        using var s = new Started();

        // dutyList follows the sheet's id order.
        Assert.Equal(new uint[] { 1, 2, 3 }, ((MemApiTrust)Core.Get<IMemApiTrust>()).dutyList);
    }

    [Fact]
    public async Task OpenUiAndChooseFiresVersionDutyAndRegisterInOrder()
    {
        using var s = new Started();

        // Three callbacks go to Dawn in order: 20 with 1, then 15 with 2, then 14 alone.
        await Core.Get<IMemApiTrust>().OpenUiAndChoose(TrustVersion.EndWalker, 2);

        Assert.True(s.Host.Addons.ContainsKey("Dawn"));
        Assert.Equal(new[] { "Dawn:20,1", "Dawn:15,2", "Dawn:14" }, Callbacks(s));
    }

    [Fact]
    public async Task SelectdutyPicksTheIndexBelowTheDutyAndNeedsTheWindow()
    {
        using var s = new Started();
        var trust = Core.Get<IMemApiTrust>();

        // Without the DawnStory window the call returns false and fires nothing.
        Assert.False(await trust.Selectduty(3));
        trust.OpenDawnStory();
        // Duty 3 selects index 1, while duty 1 and the unknown duty 99 both select index 0.
        Assert.True(await trust.Selectduty(3));
        Assert.True(await trust.Selectduty(1));
        Assert.True(await trust.Selectduty(99));
        Assert.Equal(new[] { "DawnStory:15,1", "DawnStory:15,0", "DawnStory:15,0" }, Callbacks(s));
    }

    [Fact]
    public void ExitDungeonLeavesThroughTheDutyMenu()
    {
        using var s = new Started();

        Core.Get<IMemApiTrust>().ExitDungeon();

        // After the callback with 0, the menu is no longer open.
        Assert.Equal(new[] { "ContentsFinderMenu:0" }, Callbacks(s));
        Assert.False(s.Host.Addons.ContainsKey("ContentsFinderMenu"));
    }

    [Fact]
    public void DutyPopIsAnsweredUntilDisposed()
    {
        var s = new Started();
        s.Host.OpenAddon("ContentsFinderConfirm");
        s.Host.RunFrame();
        // Two frames with the confirm window open give a single callback with 8. After Dispose, a
        // reopened window gets none and no detour is left.
        s.Host.RunFrame();
        s.Dispose();
        s.Host.OpenAddon("ContentsFinderConfirm");
        s.Host.RunFrame();

        Assert.Equal(new[] { "ContentsFinderConfirm:8" }, Callbacks(s));
        Assert.Empty(s.Host.Detours);
    }

    [Fact]
    public void ToDoListGivesEachObjectiveState()
    {
        using var s = new Started();
        var list = new List<bool>();

        Core.Get<IMemApiTrust>().GetDungeonTodoList(list);
        Assert.Empty(list);
        s.Host.OpenAddon("ToDoList", true, false);
        Core.Get<IMemApiTrust>().GetDungeonTodoList(list);

        Assert.Equal(new[] { true, false }, list);
    }

    private static IEnumerable<string> Callbacks(Started s) =>
        s.Host.Callbacks.Select(c => $"{c.Addon}:{string.Join(",", c.Values)}");
}
