// The stand-in game's data: one small set of sheet rows, loaded by the host and shared by the
// example and the tests.
using Lumina.Excel;
using Lumina.Excel.GeneratedSheets;
using Action = Lumina.Excel.GeneratedSheets.Action;

namespace Stubs;

public static class GameData
{
    public static Lumina.GameData Load()
    {
        // Built with no path and filled by Add in this stub, unlike Lumina, whose GameData takes
        // the game's data folder and reads its sheets from the files there.
        var data = new Lumina.GameData();
        LazyRow<T> Row<T>(uint row) where T : ExcelRow => new(data, row);
        PlaceName Place(uint id, string name) => new() { RowId = id, Name = name };
        Action Spell(uint id, string name, uint category, byte group, byte additionalGroup, ushort recast, bool area = false) =>
            new() { RowId = id, Name = name, ActionCategory = Row<ActionCategory>(category), CooldownGroup = group, AdditionalCooldownGroup = additionalGroup, Recast100ms = recast, TargetArea = area };

        data.Add(Place(0, ""), Place(41, "Limsa Lominsa Lower Decks"), Place(42, "The Aftcastle"), Place(52, "New Gridania"),
            Place(181, "Limsa Lominsa"), Place(2000, "Holminster"));
        data.Add(
            new TerritoryType { RowId = 128, Name = "s1t1", Bg = "ffxiv/sea_s1/twn/s1t1/level/s1t1", ContentFinderCondition = Row<ContentFinderCondition>(0) },
            new TerritoryType { RowId = 132, Name = "f1t1", Bg = "ffxiv/fst_f1/twn/f1t1/level/f1t1", ContentFinderCondition = Row<ContentFinderCondition>(0) },
            new TerritoryType { RowId = 837, Name = "d01", Bg = "ex3/02_dun/d01/level/d01", ContentFinderCondition = Row<ContentFinderCondition>(676) },
            new TerritoryType { RowId = 1099, Name = "d05", Bg = "ex4/06_dun/d05/level/d05", ContentFinderCondition = Row<ContentFinderCondition>(897) });
        data.Add(
            new Map { RowId = 11, Id = "s1t1/00", SizeFactor = 200, PlaceNameSub = Row<PlaceName>(0) },
            new Map { RowId = 12, Id = "s1t1/01", SizeFactor = 400, OffsetX = -16, OffsetY = 24, PlaceNameSub = Row<PlaceName>(42) },
            new Map { RowId = 2, Id = "f1t1/00", SizeFactor = 200, PlaceNameSub = Row<PlaceName>(0) },
            new Map { RowId = 606, Id = "d01/00", SizeFactor = 200, PlaceNameSub = Row<PlaceName>(2000) });
        data.Add(
            new Aetheryte { RowId = 8, PlaceName = Row<PlaceName>(41), AethernetName = Row<PlaceName>(181), Territory = Row<TerritoryType>(128), IsAetheryte = true },
            new Aetheryte { RowId = 9, PlaceName = Row<PlaceName>(42), AethernetName = Row<PlaceName>(42), Territory = Row<TerritoryType>(128) },
            new Aetheryte { RowId = 2, PlaceName = Row<PlaceName>(52), AethernetName = Row<PlaceName>(52), Territory = Row<TerritoryType>(132), IsAetheryte = true });
        data.Add(
            new ContentFinderCondition { RowId = 676, Name = "The Holminster Switch" },
            new ContentFinderCondition { RowId = 649, Name = "Dohn Mheg" },
            new ContentFinderCondition { RowId = 651, Name = "The Qitana Ravel" },
            new ContentFinderCondition { RowId = 897, Name = "The Palace of the Dead" });
        data.Add(
            new DawnContent { RowId = 1, Content = Row<ContentFinderCondition>(676) },
            new DawnContent { RowId = 2, Content = Row<ContentFinderCondition>(649) },
            new DawnContent { RowId = 3, Content = Row<ContentFinderCondition>(651) });
        data.Add(
            new ClassJob { RowId = 19, Role = 1 },
            new ClassJob { RowId = 24, Role = 4 },
            new ClassJob { RowId = 25, Role = 3 },
            new ClassJob { RowId = 30, Role = 2 });
        // Category 1 is auto-attack; cooldown group 58 is the GCD.
        data.Add(
            Spell(7, "attack", 1, 0, 0, 0),
            Spell(9, "Fast Blade", 3, 58, 0, 25),
            Spell(15, "Riot Blade", 3, 58, 0, 25),
            Spell(7520, "Embolden", 4, 14, 0, 1200),
            Spell(7531, "Rampart", 4, 9, 0, 900),
            Spell(7439, "Earthly Star", 4, 6, 0, 600, area: true),
            Spell(2259, "Ten", 4, 8, 58, 200),
            Spell(2261, "Chi", 4, 8, 58, 200),
            Spell(2263, "Jin", 4, 8, 58, 200),
            Spell(18805, "Ten", 4, 58, 0, 5),
            Spell(18806, "Chi", 4, 58, 0, 5),
            Spell(18807, "Jin", 4, 58, 0, 5));
        return data;
    }
}
