/*
 * Moves the local player along a computed path. Goto can first teleport to another territory and
 * wait for the zone to change, and can also mount. It then asks PathFindingHelper for a route on
 * the current map, keeps only points at least 3 units apart, and walks each point in turn through
 * MoveToPos. MoveToPos runs a steering loop every 500 ms beside a 30 ms progress check that
 * finishes within 0.3 units, jumps once after 2 s without progress and gives up after 5 s. Goto
 * and MoveToPos do nothing when Share.KeyLevel is below 3.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;
using Common.Helper;
using Common;
using Dalamud.Game.ClientState.Conditions;
using Dalamud.Utility.Numerics;
using ECommons.DalamudServices;
using FFXIVClientStructs.FFXIV.Client.Game;

namespace AEAssist.MemoryApi;

public class MemApiNavigation : IMemApiNavigation
{
    public async Task Goto(Vector3 start, Vector3 end, int territoryId = -1, bool useMount = false)
    {
        if (Share.KeyLevel < 3)
            return;

        // The teleport happens only when a territory is given and it differs from the current one.
        if (territoryId != -1 &&
            territoryId != Core.Get<IMemApiZoneInfo>().GetCurrTerrId())
        {
            if (!TeleportTo(territoryId))
                return;

            // The old territory id is passed in, so this waits until the id is neither that nor 0.
            // The wait returns quietly after 10 s, and Goto then carries on anyway.
            await WaitChangeZone(Core.Get<IMemApiZoneInfo>().GetCurrTerrId());
            LogHelper.Info("传送完成");
        }

        ChatHelper.Print.Echo($"开始导航，目的地 ({end.X:F1},{end.Y:F1},{end.Z:F1})");
        if (useMount)
        {
            // SpellMount also returns quietly on timeout, so this log line is written even if the
            // player never mounted.
            await SpellMount();
            LogHelper.Info("骑上坐骑");
        }

        var mapName = Core.Get<IMemApiZoneInfo>().GetCurrZoneInfo().MapBaseName;
        // The route is requested on the map of the zone the player is in now, which may differ
        // after a teleport, but from the caller's start point.
        var response = PathFindingHelper.Request(mapName, start, end);
        // Only ErrorCode -2 stops navigation; any other code goes on to read Result, which must
        // then hold at least one point.
        if (response.ErrorCode == -2)
        {
            LogHelper.Error("导航获取坐标失败，导航终止！");
            return;
        }
        LogHelper.Info($"正在前往... ({end.X},{end.Y},{end.Z})");
        
        // Intermediate points closer than 3 units to the last kept point are dropped, and the loop
        // stops at the first point equal to the final one, which is always added. Points at
        // 0,1,2,4,5,6 along a line give the path 0,4,6.
        var path = new List<Vector3> {response.Result[0]};
        foreach (var v in response.Result)
        {
            if (v == response.Result[^1])
            {
                path.Add(v);
                break;
            }
            if (Vector3.Distance(v, path[^1]) >= 3)
                path.Add(v);
        }

        foreach (var v in path)
        {
            LogHelper.Info($"next to {v.X:F1},{v.Y:F1},{v.Z:F1}");
            // The first waypoint that cannot be reached ends navigation, and the remaining points
            // are skipped.
            if (!await MoveToPos(v))
            {
                ChatHelper.Print.Echo("无法到达目标点, 导航结束");
                return;
            }
        }
        LogHelper.Info($"到达 ({end.X},{end.Y},{end.Z}) ,导航结束");
        // If the player is still mounted at the end, the mount action is used once more.
        if (useMount && Svc.Condition[ConditionFlag.Mounted])
        {
            Mount();
        }
        ChatHelper.Print.Echo("导航结束");
    }

    public async Task<bool> MoveToPos(Vector3 pos)
    {
        if (Share.KeyLevel < 3)
            return false;

        // The same source stops the steering task on both exits, the success path and the timeout
        // path.
        var cts = new CancellationTokenSource();

        async Task MoveTask(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // The heading is worked out on the horizontal plane. For a target straight along
                // +X the direction is (1,0), and Atan2(1,0) gives π/2.
                var dir = Vector2.Normalize(pos.ToVector2() - Core.Me.Pos.ToVector2());
                var rot = (float)Math.Atan2(dir.X, dir.Y);
                Core.Get<IMemApiMove>().SetRot(rot, false);
                Core.Get<IMemApiMove>().AutoMove(true);
                await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 500);
            }
        }

        // This task is not awaited; it keeps steering alongside the polling loop below until the
        // token is cancelled.
        var move = MoveTask(cts.Token);
        var time = TimeHelper.Now();
        // The large starting value makes the first poll look like progress, so the stall timer
        // starts fresh.
        var lastDistance = 1e9f;
        var isJumped = false;

        while (true)
        {
            // Height is ignored, so a target directly above or below counts as reached.
            var distanceToEnd = (Core.Me.Pos.WithY(0) - pos.WithY(0)).Length();
            if (distanceToEnd < 0.3)
            {
                break;
            }

            // The stall timer restarts whenever the distance changed by more than 0.01 since the
            // previous 30 ms poll.
            if (Math.Abs(distanceToEnd - lastDistance) > 0.01f)
                time = TimeHelper.Now();
            var duration = TimeHelper.Now() - time;
            if (duration >= 5000)
            {
                cts.Cancel();
                Core.Get<IMemApiMove>().AutoMove(false);
                return false;
            }
            // Only one jump is tried per call, after 2 s of no progress; 5 s of no progress ends
            // the move.
            if (duration >= 2000 && !isJumped)
            {
                Jump();
                isJumped = true;
            }

            lastDistance = distanceToEnd;
            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 30);
        }
        cts.Cancel();

        Core.Get<IMemApiMove>().AutoMove(false);
        
        return true;
    }

    /// <summary>
    /// Only the first Aetheryte sheet row whose territory matches and whose IsAetheryte is set is
    /// tried. Its teleport result is returned, and false is returned if no row matches.
    /// </summary>
    public bool TeleportTo(int territoryId)
    {
        var list = Svc.Data.GetExcelSheet<Lumina.Excel.GeneratedSheets.Aetheryte>()!;
        foreach (var row in list)
        {
            var rowId = row.RowId;
            var terriId = row.Territory.Value?.RowId;
            var isAetheryte = row.IsAetheryte;
            var aethernetName = row.AethernetName.Value?.Name;
            var placeNameName = row.PlaceName.Value?.Name;
                
            if (terriId != territoryId || !isAetheryte) 
                continue;
                
            // The place name is preferred over the aethernet name, and it is used only in the log
            // messages.
            var name = placeNameName ?? aethernetName;
            if (Core.Get<IMemoryAPITeleport>().Teleport(rowId))
            {
                LogHelper.Info($"正在传送至 {terriId} {name} ，水晶id {rowId}");
                return true;
            }
            LogHelper.Info($"传送至 {terriId} {name} ，水晶id {rowId} 失败");
            return false;
        }
        return false;
    }
    
    
    /// <summary>
    /// Retries Mount every 200 ms until the Mounted condition is set or 5 s have passed.
    /// </summary>
    private static async Task SpellMount()
    {
        var startTime = DateTime.Now;
        var timeoutSpan = TimeSpan.FromMilliseconds(5000);
        while (!Svc.Condition[ConditionFlag.Mounted])
        {
            if (DateTime.Now - startTime >= timeoutSpan)
                return;
            Mount();
            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 200);
        }
    }
    private static unsafe void Mount()
    {
        // The action is used only when its status check returns 0.
        if (ActionManager.Instance()->GetActionStatus(ActionType.GeneralAction, 9) != 0)
            return;
        ActionManager.Instance()->UseAction(ActionType.GeneralAction, 9);
    }
    
    private static unsafe void Jump()
    {
        ActionManager.Instance()->UseAction(ActionType.GeneralAction, 2);
    }

    private static async Task WaitChangeZone(uint zoneId, int timeout = 10000)
    {
        var startTime = DateTime.Now;
        var timeoutSpan = TimeSpan.FromMilliseconds(timeout);
        // A territory id of 0 counts as still changing.
        while (Core.Get<IMemApiZoneInfo>().GetCurrTerrId() == 0 || 
               Core.Get<IMemApiZoneInfo>().GetCurrTerrId() == zoneId)
        {
            if (DateTime.Now - startTime >= timeoutSpan)
                return;
            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 200);
        }
    }
}
