/*
 * Builds static lookup tables from the game's Excel sheets. TerritoryType rows become ZoneInfo
 * entries keyed by territory id, and Map rows are grouped into MapInfo lists keyed by the map id's
 * first segment. Territory lookups fall back to the Unknown entry under key 0, and a territory's
 * maps are found through its ZoneInfo's MapBaseName. Instance members add the current territory,
 * PvP state and a scene byte read through an EnvManager pointer located by signature scan.
 */
using Common;
using ECommons.DalamudServices;
using System.Collections.Generic;
using Dalamud.Data;
using System.Linq;
using Lumina.Excel.GeneratedSheets;
using System.Runtime.InteropServices;
using System;
using System.Collections.Concurrent;
using Common.Helper;

namespace AEAssist.MemoryApi;

public record MapInfo(string MapId, float SizeFactor, short OffsetX, short OffsetY, string PlaceNameSub);

public unsafe partial class MemApiZoneInfo : IMemApiZoneInfo
{
    static readonly Dictionary<ushort, ZoneInfo> _mZoneInfoDict = new Dictionary<ushort, ZoneInfo>();
    static readonly Dictionary<string, List<MapInfo>> _mMapInfoDict = new Dictionary<string, List<MapInfo>>();
    static readonly List<ushort> _mBodgeIncludeContentFinderConditionIDs = new List<ushort>
    {
        760,761
    };
    public MemApiZoneInfo()
    {
        // Each construction clears and rebuilds the shared static tables.
        Init(Svc.Data);
        var scannedPtr = Svc.SigScanner.ScanText("48 8B 35 ?? ?? ?? ?? 80 BE 73 03 00 00 80");
        // The matched 7-byte instruction holds a 32-bit RIP-relative displacement at offset 3, so
        // the displacement plus the address after the instruction (match + 7) gives the target
        // address.
        this.EnvManager = (EnvManager*)(scannedPtr + 7 + Marshal.ReadInt32(scannedPtr + 3));
    }

    public static void Init(DataManager dataManager)
    {
        LogHelper.Info("CurrTerr:" + Svc.ClientState.TerritoryType);
        var territoryTypesExcelSheet = dataManager.GetExcelSheet<TerritoryType>();
        var contentFinderTypesExcelSheet = dataManager.GetExcelSheet<ContentFinderCondition>();
        var mapsExcelSheet = dataManager.GetExcelSheet<Map>();
        _mZoneInfoDict.Clear();
        _mMapInfoDict.Clear();
        // Key 0 is seeded before the loop so the fallback lookup always finds an entry; a sheet
        // row with id 0 is then skipped by the ContainsKey check.
        _mZoneInfoDict[0] = ZoneInfo.Unknown;
        var zoneList = territoryTypesExcelSheet.ToList();
        foreach (var zone in zoneList)
        {
            LogHelper.Info($"FindZone: {zone.RowId},{zone.Bg.RawString},{zone.ContentFinderCondition.Row}");
            // Row ids are narrowed to ushort; on a duplicate key the first row is kept.
            if (!_mZoneInfoDict.ContainsKey((ushort)zone.RowId))
                _mZoneInfoDict.Add((ushort)zone.RowId, new ZoneInfo(zone.RowId, zone.Bg.RawString.Split('/').Last(), zone.ContentFinderCondition.Row));
        }

        var mapsList = mapsExcelSheet.ToList();

        foreach (var map in mapsList)
        {
            // Map ids sharing the text before the first '/' share one list, e.g. "x/01" and "x/02"
            // both go under "x".
            var mapBaseName = map.Id.ToString().Split('/')[0];

            if (!_mMapInfoDict.ContainsKey(mapBaseName))
            {
                _mMapInfoDict.Add(mapBaseName, new List<MapInfo>());
            }
            _mMapInfoDict[mapBaseName].Add(new MapInfo(map.Id, map.SizeFactor, map.OffsetX, map.OffsetY,map.PlaceNameSub.Value.Name));
        }
    }

    #region 通过id获取场景

    public static ZoneInfo GetZoneInfoFromTerritoryTypeId(ushort id)
    {
        // Unknown ids fall back to the key-0 Unknown entry.
        if (_mZoneInfoDict.ContainsKey(id))
        {
            return _mZoneInfoDict[id];
        }

        return _mZoneInfoDict[0];
    }

    #endregion

    #region 获取所有场景

    public static Dictionary<ushort, ZoneInfo> GetAllZoneInfo()
    {
        // Returns the live dictionary, not a copy, so caller edits affect every lookup.
        return _mZoneInfoDict;
    }

    #endregion

    #region 获取当前场景

    public ZoneInfo GetCurrZoneInfo()
    {
        // Without ClientState this returns Unknown, matching the key-0 fallback.
        if (Svc.ClientState == null)
            return ZoneInfo.Unknown;
        return GetZoneInfoFromTerritoryTypeId(Svc.ClientState.TerritoryType);
    }

    public uint GetCurrTerrId()
    {
        if (Svc.ClientState == null)
            return 0;
        return Svc.ClientState.TerritoryType;
    }

    #endregion

    public static MapInfo[] GetMapInfoFromTerritoryTypeId(uint id)
    {
        // The id is narrowed to ushort; a territory with no maps yields an empty array, otherwise
        // a new array over the shared MapInfo records.
        string mapBaseName = GetZoneInfoFromTerritoryTypeId((ushort)id).MapBaseName;
        if (_mMapInfoDict.ContainsKey(mapBaseName))
        {
            return _mMapInfoDict[mapBaseName].ToArray();
        }
        return Array.Empty<MapInfo>();
    }

    public byte GetWeatherId()
    {
        return (*this.EnvManager).EnvScene->ActiveScene;
    }
    /// <summary>
    /// True only for territory ids 1099 to 1108 inclusive.
    /// </summary>
    public bool InDeepDungeon() => GetCurrTerrId() is 1099 or 1100 or 1101 or 1102 or 1103 or 1104 or 1105 or 1106 or 1107 or 1108;
    public bool IsPvP()
    {
        return Svc.ClientState.IsPvP;
    }
}
