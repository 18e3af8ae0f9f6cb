// Stand-in for the Lumina game-data library: sheets of rows that the host loads (Stubs.GameData),
// lazy row references, and the game's text type. Only the members the plug-in reads.
using System.Collections;

namespace Lumina
{
    /// <summary>The loaded game data: one sheet per row type.</summary>
    public class GameData
    {
        readonly Dictionary<Type, object> sheets = new();

        public void Add<T>(params T[] rows) where T : Excel.ExcelRow => sheets[typeof(T)] = new Excel.ExcelSheet<T>(rows);

        public Excel.ExcelSheet<T> GetExcelSheet<T>() where T : Excel.ExcelRow =>
            sheets.TryGetValue(typeof(T), out var sheet) ? (Excel.ExcelSheet<T>)sheet : null;
    }
}

namespace Lumina.Excel
{
    public class ExcelRow
    {
        public uint RowId { get; set; }
    }

    /// <summary>Rows in id order; GetRow gives null for an id the sheet lacks.</summary>
    public class ExcelSheet<T> : IEnumerable<T> where T : ExcelRow
    {
        readonly SortedDictionary<uint, T> rows = new();

        public ExcelSheet(IEnumerable<T> rows)
        {
            foreach (var row in rows)
                this.rows[row.RowId] = row;
        }

        public T GetRow(uint row) => rows.GetValueOrDefault(row);

        public IEnumerator<T> GetEnumerator() => rows.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A reference to a row of another sheet, looked up when Value is read.</summary>
    public class LazyRow<T> where T : ExcelRow
    {
        readonly GameData gameData;

        public LazyRow(GameData gameData, uint row)
        {
            this.gameData = gameData;
            Row = row;
        }

        public uint Row { get; }

        /// <summary>
        /// Looks the row up again on every read. Lumina's LazyRow keeps the row after its first
        /// lookup.
        /// </summary>
        public T Value => gameData.GetExcelSheet<T>()?.GetRow(Row);
    }
}

namespace Lumina.Text
{
    public class SeString
    {
        public SeString(string rawString) => RawString = rawString;

        public string RawString { get; }

        public override string ToString() => RawString;

        public static implicit operator string(SeString text) => text?.RawString;

        public static implicit operator SeString(string text) => new(text);
    }
}

namespace Lumina.Excel.GeneratedSheets
{
    using Lumina.Text;

    public class Action : ExcelRow
    {
        public SeString Name { get; set; }
        public LazyRow<ActionCategory> ActionCategory { get; set; }
        public byte CooldownGroup { get; set; }
        public byte AdditionalCooldownGroup { get; set; }
        public ushort Recast100ms { get; set; }
        public bool TargetArea { get; set; }
    }

    public class ActionCategory : ExcelRow
    {
    }

    public class Aetheryte : ExcelRow
    {
        public LazyRow<PlaceName> PlaceName { get; set; }
        public LazyRow<PlaceName> AethernetName { get; set; }
        public LazyRow<TerritoryType> Territory { get; set; }
        public bool IsAetheryte { get; set; }
    }

    public class ClassJob : ExcelRow
    {
        public byte Role { get; set; }
    }

    public class ContentFinderCondition : ExcelRow
    {
        public SeString Name { get; set; }
    }

    public class DawnContent : ExcelRow
    {
        public LazyRow<ContentFinderCondition> Content { get; set; }
    }

    public class Map : ExcelRow
    {
        public SeString Id { get; set; }
        public ushort SizeFactor { get; set; }
        public short OffsetX { get; set; }
        public short OffsetY { get; set; }
        public LazyRow<PlaceName> PlaceNameSub { get; set; }
    }

    public class PlaceName : ExcelRow
    {
        public SeString Name { get; set; }
    }

    public class TerritoryType : ExcelRow
    {
        public SeString Name { get; set; }
        public SeString Bg { get; set; }
        public LazyRow<ContentFinderCondition> ContentFinderCondition { get; set; }
    }
}
