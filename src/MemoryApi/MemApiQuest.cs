/*
 * Answers quest-state queries through the game's QuestManager, using its static completion check
 * and its live instance for acceptance.
 */
using Common;
using ECommons.DalamudServices;
using FFXIVClientStructs.FFXIV.Client.Game;

namespace AEAssist.MemoryApi
{
    public class MemApiQuest : IMemApiQuest
    {
        public bool IsQuestComplete(uint questId)
        {
            return QuestManager.IsQuestComplete(questId);
        }

        public bool IsQuestAccepted(uint questId)
        {
            unsafe
            {
                return QuestManager.Instance()->IsQuestAccepted(questId);
            }
        }
    }
}
