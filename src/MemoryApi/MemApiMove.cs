using Common;
using ECommons.Automation;
using FFXIVClientStructs.FFXIV.Client.Game.Object;

namespace AEAssist.MemoryApi
{
    public class MemApiMove : IMemApiMove
    {
        /// <summary>
        /// Turns the local player to face rot (radians, 0 along +Z), or by rot when relative.
        /// </summary>
        public unsafe void SetRot(float rot, bool relative)
        {
            var player = (GameObject*)Core.Me.Address;
            player->Rotation = relative ? player->Rotation + rot : rot;
        }

        /// <summary>
        /// Switches the game's auto-run on or off through its text command.
        /// </summary>
        public void AutoMove(bool on)
        {
            Chat.Instance.SendMessage(on ? "/automove on" : "/automove off");
        }
    }
}
