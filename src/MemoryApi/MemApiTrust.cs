/*
 * Drives the duty-selection UI through TrustFunc, using duty ids from the DawnContent sheet. The
 * constructor lists every DawnContent row into dutyList and registers an automatic Yes on the
 * content-finder confirmation, which Dispose removes. OpenUiAndChoose and Selectduty poll
 * TrustFunc readiness flags with timed waits before selecting.
 */
using AEAssist.Trust.Windows;
using Dalamud.Data;
using Lumina.Excel.GeneratedSheets;
using Common;
using Common.Enum;
using Common.Helper;
using Lumina.Excel;
using ECommons.DalamudServices;
using TrustFunc = AEAssist.Trust.Windows.Func;

namespace AEAssist.MemoryApi
{
    public class MemApiTrust : IMemApiTrust
    {
        private DataManager _dataManager;
        private ExcelSheet<DawnContent> _contents;
        private ExcelSheet<ContentFinderCondition> _contentFinderSheet;
        public List<uint> dutyList = new();

        public MemApiTrust()
        {
            _dataManager = Svc.Data;
            _contents = _dataManager.GetExcelSheet<DawnContent>();
            _contentFinderSheet = _dataManager.GetExcelSheet<ContentFinderCondition>();
            ListAllDuty();
            // 确认对话框自动点击Yes
            TrustFunc.AutoSelectYesContentsFinderConfirm();
        }

        public void ListAllDuty()
        {
            LogHelper.Info("List Dutys : ");
            // dutyList keeps sheet row order, and Selectduty derives its selection index from that
            // order.
            foreach (var content in _contents)
            {
                LogHelper.Info($"Find Duty : Id {content.RowId} Name {content.Content.Value.Name}");
                dutyList.Add(content.RowId);
            }
        }

        public void Dispose()
        {
            // 确认对话框自动点击Yes
            TrustFunc.RemoveAutoSelectYesContentsFinderConfirmEvent();
        }

        public void GetDungeonTodoList(List<bool> list)
        {
            TrustFunc.GetToDoListInfo(list);
        }

        /// <summary>
        /// Polls CanDoSomething every 200 ms with no upper limit. It then waits a fixed 2000 ms
        /// before selecting the version and 300 ms between the version, duty and Fire steps.
        /// </summary>
        public async Task OpenUiAndChoose(TrustVersion version, int dungeonIndex)
        {
            TrustFunc.OpenDawn();
            while (!TrustFunc.CanDoSomething)
            {
                await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 200);
            }

            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 2000);
            TrustFunc.SelectVersion(version);
            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 300);
            TrustFunc.SelectDuty((uint)dungeonIndex);
            await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 300);
            TrustFunc.Fire();
        }

        public void ExitDungeon()
        {
            TrustFunc.LeaveDuty();
        }

        public void OpenUi()
        {
            TrustFunc.OpenDawn();
        }

        public void OpenDawnStory()
        {
            TrustFunc.OpenOrCloseDawnStory(true);
        }

        public void Selectversion(uint version)
        {
            TrustFunc.SelectVersionDawnAddon(version);
        }
        
        /// <summary>
        /// Retries readiness once after 2000 ms and returns false if the story window is still not
        /// ready.
        /// </summary>
        public async Task<bool> Selectduty(uint duty)
        {
            if (!TrustFunc.CanDoSomethingDawnStory)
            {
                await TimerComponentSystem.WaitAsync(TimerComponent.Instance, 2000);
            }

            if (!TrustFunc.CanDoSomethingDawnStory)
            {
                return false;
            }
            // Position in dutyList minus one, clamped at 0. The third row gives 1, while the first
            // row and an unlisted duty (FindIndex -1, so -2) both give 0.
            var dutyindex = dutyList.FindIndex(item => item == duty) - 1;
            if (dutyindex < 0)
            {
                dutyindex = 0;
            }
            LogHelper.Info($"Select Index:{dutyindex} for Duty: {duty} ");
            TrustFunc.SelectDutyDawnAddon((uint)dutyindex);
            return true;
        }

        /// <summary>
        /// Passes the raw index, bypassing the dutyList mapping that Selectduty applies.
        /// </summary>
        public void SelectIndex(uint index)
        {
            TrustFunc.SelectDutyDawnAddon(index);
        }

        public void Fire()
        {
            TrustFunc.Fire();
        }

        public void FireDutyDawn()
        {
            TrustFunc.FireDutyDawn();
        }
    }
}
