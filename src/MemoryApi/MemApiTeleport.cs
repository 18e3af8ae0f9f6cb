/*
 * Teleports the player to an aetheryte by its Aetheryte sheet row id. The id is checked against
 * the sheet before the game's Telepo instance is asked to teleport, and every failure path returns
 * false. Construction gets two IPC subscribers and logs every aetheryte row.
 */
using Dalamud.Plugin.Ipc;
using ECommons.DalamudServices;
using Common;
using Common.Helper;
using FFXIVClientStructs.FFXIV.Client.Game.UI;
using Lumina.Excel.GeneratedSheets;

namespace AEAssist.MemoryApi;

public class MemApiTeleport : IMemoryAPITeleport
{
    readonly ICallGateSubscriber<uint, byte, bool> teleportIpc;
    readonly ICallGateSubscriber<bool> showChatMessageIpc;

    public MemApiTeleport()
    {
        teleportIpc = Svc.PluginInterface.GetIpcSubscriber<uint, byte, bool>("Teleport");
        showChatMessageIpc = Svc.PluginInterface.GetIpcSubscriber<bool>("Teleport.ChatMessage");
        // Writes one info line per Aetheryte row, with the row id, aethernet name and place name,
        // so valid ids can be read from the log.
        var sheet = Svc.Data.GetExcelSheet<Aetheryte>();
        foreach (var aetheryte in sheet)
        {
            LogHelper.Info($"[Aetheryte] Id: {aetheryte.RowId} \tName: {aetheryte.AethernetName.Value?.Name}\tPlaceName: {aetheryte.PlaceName.Value?.Name}");
        }
    }

    public unsafe bool Teleport(uint id)
    {
        try
        {
            // An id with no sheet row is rejected here, without calling the game.
            var row = Svc.Data.GetExcelSheet<Aetheryte>().GetRow(id);
            if (row is null)
            {
                LogHelper.Error($"Cant Find Aetheryte by: Id {id} ");
                return false;
            }

            // A false return from the game shows an error toast and fails the call.
            if (!Telepo.Instance()->Teleport(id, 0))
            {
                Svc.Toasts.ShowError($"[AEAssist] Cant not teleport to {id}");
                return false;
            }
        }
        catch (System.Exception ex)
        {
            // An exception is logged, and the teleport counts as failed.
            LogHelper.Error(ex.ToString());
            return false;
        }

        return true;
    }
}
