/*
 * Backs the dialog that sets, changes or clears a note's reminder. The constructor fills the
 * cycle-type table and a blank ContentRemindInfo. ContentChange then loads one of two things: the
 * pending copy in GlobalInfo.TempAddNoteRemindInfo when the note has no id (empty or "0"), or the
 * stored reminder from NoteService. RemindCycleTypeChangeCommand rebuilds the checkable day, week,
 * month or year options from RemindCycleType and RemindDateType, and the RemindDateType setter
 * re-runs it. RemindSaveCommand writes the form state back into RemindInfo. It either parks the
 * reminder in GlobalInfo for an unsaved note or saves or deletes it through NoteService on a
 * background task. Every path of that command calls SendClosedMsg, which re-enables the button and
 * broadcasts the close result.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;

#endregion

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteRemindBoxViewModel : ViewModelBase
    {
        #region --变量定义

        private int _remindWayType; //提醒时间设定0，时间点选择1
        private ContentRemindInfo _remindInfo; //提醒数据
        private int _remindDateType; //提醒日期类型：公历0，农历1
        private Dictionary<int, string> _remindCycleTypeItems; //提醒周期项
        private int _remindCycleType; //提醒周期类型：不重复0，按天1，按周2，按月3，按季度4，按年5
        private bool _isShowRemindCycleInterval; //是否显示周期间隔
        private bool _isShowRemindCycleSpecific; //是否显示特定项
        private string _remindCycleName; //提醒周期类型名
        private ObservableCollection<NoteRemindCycleSpecificViewModel> _remindCycleSpecificItems; //提醒特定项
        private bool _isImportant; //重要性
        /// <summary>
        /// Label shown beside the importance option, built once in the constructor from the system
        /// setting.
        /// </summary>
        private string _importantRemindIntervalStr;
        private string _btnSaveStr = "确定";
        /// <summary>
        /// True while no save is in flight; its setter also swaps the button caption.
        /// </summary>
        private bool _btnIsEnabled = true;

        #endregion // #变量定义

        public NoteRemindBoxViewModel(string cId)
        {
            // Lets CheckBeginInvokeOnUI marshal back to the dispatcher captured here, so the box
            // has to be constructed on the UI thread.
            DispatcherHelper.Initialize();

            // Keys are the cycle codes stored in RemindInfo.RemindCycleType, and they also index
            // the unit-name array in RemindCycleTypeChangeCommand.
            RemindCycleTypeItems = new Dictionary<int, string>
            {
                {0, "不重复"},
                {1, "按天"},
                {2, "按周"},
                {3, "按月"},
                {4, "按季度"},
                {5, "按年"}
            };

            RemindCycleSpecificItems = new ObservableCollection<NoteRemindCycleSpecificViewModel>();

            // RemindInfo has to exist before RemindDateType is assigned, because that setter
            // writes into RemindInfo and runs the cycle command, which reads it.
            RemindInfo = new ContentRemindInfo();

            // Runs the cycle command once with cycle type 0, so the option list starts empty until
            // ContentChange loads real data.
            RemindDateType = RemindInfo.RemindDateType;

            var sysSetInfo = UserService.SysSetInfoGet();
            // For example, an interval of 15 gives "每15分钟触发提醒".
            ImportantRemindIntervalStr = "每" + sysSetInfo.ImportantRemindInterval + "分钟触发提醒";

            ContentChange(cId);
        }

        #region --命令定义

        /// <summary>
        /// 提醒提醒方式切换
        /// </summary>
        private RelayCommand<int> _wayTypeChangeCommand;

        public RelayCommand<int> WayTypeChangeCommand
        {
            get
            {
                // The command parameter is the way code, 0 for a time setting and 1 for picking a
                // time point.
                return _wayTypeChangeCommand ?? (_wayTypeChangeCommand = new RelayCommand<int>(i => { RemindWayType = i; }));
            }
            set { _wayTypeChangeCommand = value; }
        }

        /// <summary>
        /// 提醒周期设定变更
        /// </summary>
        private RelayCommand _remindCycleTypeChangeCommand;

        public RelayCommand RemindCycleTypeChangeCommand
        {
            get
            {
                // Items are pre-checked from the stored RemindInfo only when the stored cycle type
                // equals the one now chosen, so switching from weekly to monthly starts with
                // nothing checked.
                return _remindCycleTypeChangeCommand ?? (_remindCycleTypeChangeCommand = new RelayCommand(() =>
                {
                    if (RemindCycleType > 0)
                    {
                        IsShowRemindCycleInterval = true;
                    }
                    else
                    {
                        IsShowRemindCycleInterval = false;
                    }
                    // Unit word shown after the interval, empty for "no repeat"; a RemindCycleType
                    // outside 0–5 throws IndexOutOfRangeException here.
                    RemindCycleName = (new[] {"", "天", "周", "月", "季度", "年"})[RemindCycleType];

                    // A fresh collection is filled and assigned at the end, so the view gets a
                    // single RemindCycleSpecificItems change instead of one per item.
                    var remindCycleSpecificItems = new ObservableCollection<NoteRemindCycleSpecificViewModel>();
                    if (RemindCycleType == 2) //周
                    {
                        IsShowRemindCycleSpecific = true;
                        var dictWeek = new[] {"一", "二", "三", "四", "五", "六", "日"};
                        // Weekday values run 1 (Monday) to 7 (Sunday).
                        for (var k = 1; k <= 7; k++)
                        {
                            var model = new NoteRemindCycleSpecificViewModel
                            {
                                SpecificValue = k.ToString(),
                                SpecificName = string.Format("周{0}", dictWeek[k - 1])
                            };
                            if (RemindInfo.RemindCycleType == 2)
                            {
                                // RemindCycleSpecific holds the chosen SpecificValue strings
                                // joined by commas, for example "1,3,5" checks Monday, Wednesday
                                // and Friday.
                                if (RemindInfo.RemindCycleSpecific.Split(',').Contains(k.ToString()))
                                {
                                    model.IsSelect = true;
                                }
                            }
                            remindCycleSpecificItems.Add(model);
                        }
                    }
                    else if (RemindCycleType == 3) //月
                    {
                        IsShowRemindCycleSpecific = true;
                        // Lunar months offer days 1–30 with traditional names, while Gregorian
                        // months offer 1–31 as plain numbers.
                        if (RemindDateType == 1) //农历
                        {
                            var tensNames = new[] {"初", "十", "廿", "三"};
                            var unitNames = new[] {"一", "二", "三", "四", "五", "六", "七", "八", "九", "十"};
                            for (var k = 1; k <= 30; k++)
                            {
                                // Tens prefix comes from (k-1)/10 and unit from (k-1)%10, for
                                // example k=1 gives 初一, k=10 gives 初十 and k=21 gives 廿一.
                                var name = string.Format("{0}{1}", tensNames[(k-1)/10], unitNames[(k-1)%10]);
                                // The formula would give 十十 for 20 and 廿十 for 30, so those two get
                                // fixed names instead.
                                name = k == 30 ? "三十" : k == 20 ? "廿十" : name;

                                var model = new NoteRemindCycleSpecificViewModel
                                {
                                    SpecificValue = k.ToString(),
                                    SpecificName = name
                                };
                                if (RemindInfo.RemindCycleType == 3)
                                {
                                    if (RemindInfo.RemindCycleSpecific.Split(',').Contains(k.ToString()))
                                    {
                                        model.IsSelect = true;
                                    }
                                }

                                remindCycleSpecificItems.Add(model);
                            }
                        }
                        else
                        {
                            for (var k = 1; k <= 31; k++)
                            {
                                var model = new NoteRemindCycleSpecificViewModel
                                {
                                    SpecificValue = k.ToString(),
                                    SpecificName = k.ToString()
                                };
                                if (RemindInfo.RemindCycleType == 3)
                                {
                                    if (RemindInfo.RemindCycleSpecific.Split(',').Contains(k.ToString()))
                                    {
                                        model.IsSelect = true;
                                    }
                                }

                                remindCycleSpecificItems.Add(model);
                            }
                        }
                    }
                    else if (RemindCycleType == 5) //年
                    {
                        IsShowRemindCycleSpecific = true;
                        // A yearly cycle offers the twelve months as values 1–12.
                        for (var k = 1; k <= 12; k++)
                        {
                            var model = new NoteRemindCycleSpecificViewModel
                            {
                                SpecificValue = k.ToString(),
                                SpecificName = string.Format("{0}月", k)
                            };
                            if (RemindInfo.RemindCycleType == 5)
                            {
                                if (RemindInfo.RemindCycleSpecific.Split(',').Contains(k.ToString()))
                                {
                                    model.IsSelect = true;
                                }
                            }

                            remindCycleSpecificItems.Add(model);
                        }
                    }
                    else
                    {
                        // Cycle types 0 (no repeat), 1 (daily) and 4 (quarterly) have no specific
                        // items to pick.
                        IsShowRemindCycleSpecific = false;
                        remindCycleSpecificItems.Clear();
                    }

                    RemindCycleSpecificItems = remindCycleSpecificItems;
                }));
            }
            set { _remindCycleTypeChangeCommand = value; }
        }

        /// <summary>
        /// 提醒确认
        /// </summary>
        private RelayCommand _remindSaveCommand;
        public RelayCommand RemindSaveCommand
        {
            get
            {
                return _remindSaveCommand ?? (_remindSaveCommand = new RelayCommand(() =>
                {
                    // Switches the caption to the waiting text; SendClosedMsg turns the button
                    // back on.
                    BtnIsEnabled = false;

                    var isDeleteRemind = false; //是否是取消提醒操作
                    // A cleared date and time is treated as cancelling the reminder.
                    if (RemindInfo.RemindDateTime == null)
                    {
                        isDeleteRemind = true;

                        // A note not yet saved has nothing to delete on the server, so only the
                        // pending copy is dropped and the box closes.
                        if (RemindInfo.CId.IsEmpty() || RemindInfo.CId == "0")
                        {
                            GlobalInfo.TempAddNoteRemindInfo = null;
                            SendClosedMsg(false);
                            return;
                        }

                        // For a saved note the box closes with false at once, and the delete still
                        // runs on the task below, whose outcome sends a second close message.
                        SendClosedMsg(false);
                    }
                    else
                    {
                        // Form values reach RemindInfo only here, so until confirm the form's
                        // cycle type may differ from the stored one.
                        RemindInfo.RemindCycleType = RemindCycleType;
                        if (RemindInfo.RemindCycleType > 0)
                        {
                            // Only checked items are kept, for example Monday and Friday under
                            // weekly gives "1,5"; a non-repeating reminder keeps whatever string
                            // it had before.
                            RemindInfo.RemindCycleSpecific =
                                string.Join(",",
                                    RemindCycleSpecificItems.Where(c => c.IsSelect).Select(c => c.SpecificValue));
                        }

                        RemindInfo.RemindRealDateTime = RemindInfo.RemindDateTime;
                        var remindRealDateTime = RemindInfo.RemindRealDateTime;
                        // A repeating reminder whose chosen time has already passed gets its next
                        // occurrence from RemindDate, while a one-off reminder keeps the past time
                        // as entered.
                        if (RemindInfo.RemindCycleType > 0 && remindRealDateTime < DateTime.Now)
                        {
                            remindRealDateTime = RemindDate.GetContentRemindRealDateTime(RemindInfo);
                        }
                        RemindInfo.RemindRealDateTime = remindRealDateTime;
                        RemindInfo.RemindRType = IsImportant ? 1 : 0;
                        // Any earlier postponement is dropped so the newly chosen time applies
                        // directly.
                        RemindInfo.RemindDelayTime = null;
                        // A note without an id only keeps the reminder in GlobalInfo, which
                        // ContentChange reads back the next time the box opens for an unsaved
                        // note.
                        if (RemindInfo.CId.IsEmpty() || RemindInfo.CId == "0")
                        {
                            GlobalInfo.TempAddNoteRemindInfo = RemindInfo;
                            SendClosedMsg(true);
                            return;
                        }
                    }

                    // The service call runs off the UI thread, and its outcome is posted back
                    // because the messages and property changes drive bound views; the Failed
                    // default is replaced on both branches.
                    new Task(() =>
                    {
                        ServiceResult result = ServiceResult.Failed(-1, "操作失败");
                        if (isDeleteRemind)
                        {
                            result = NoteService.ContentInfoRemindDelete(RemindInfo.CId, true);
                        }
                        else
                        {
                            result = NoteService.ContentInfoRemindSave(RemindInfo, true);
                        }
                        DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                        {
                            if (result.IsSuccess)
                            {
                                // On success the note panel reloads for this note id, and the
                                // note's class is refreshed by its ClassId.
                                Messenger.Default.Send(RemindInfo.CId, VMMessageToken.Main_NotePanelReload);
                                Messenger.Default.Send(RemindInfo.ClassId, VMMessageToken.Class_ClassSingleChange);

                                SendClosedMsg(true);
                            }
                            else
                            {
                                SendClosedMsg(false);
                            }
                        }));
                    }).Start();
                }));
            }
            set { _remindSaveCommand = value; }
        }

        /// <summary>
        /// 发送窗体关闭消息
        /// </summary>
        /// <param name="closedResult">关闭原因（true窗体内操作关闭；false直接关闭）</param>
        private void SendClosedMsg(bool closedResult)
        {
            // CheckBeginInvokeOnUI runs inline when already on the UI thread and posts otherwise,
            // so this is callable from the background save task.
            DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
            {
                BtnIsEnabled = true;

                // Listeners on this token get true when an action in the box closed it and false
                // for a plain close.
                Messenger.Default.Send(closedResult, "Remind_NoteRemindBoxClosed");
            }));
        }

        #endregion //#命令定义

        #region --属性定义

        /// <summary>
        /// 提醒提醒方式
        /// </summary>
        public int RemindWayType
        {
            get { return _remindWayType; }
            set
            {
                _remindWayType = value;
                RaisePropertyChanged(() => RemindWayType);
            }
        }

        /// <summary>
        /// 提醒信息
        /// </summary>
        public ContentRemindInfo RemindInfo
        {
            get { return _remindInfo; }
            set
            {
                _remindInfo = value;
                RaisePropertyChanged(() => RemindInfo);
            }
        }

        /// <summary>
        /// 提醒日期方式
        /// </summary>
        public int RemindDateType
        {
            get { return _remindDateType; }
            set
            {
                _remindDateType = value;
                // After storing the calendar type, the options are rebuilt because the lunar and
                // Gregorian monthly lists differ (30 versus 31 days); the command reads the new
                // value through this property.
                if (RemindInfo.RemindDateType != _remindDateType)
                {
                    RemindInfo.RemindDateType = _remindDateType;
                }
                RemindCycleTypeChangeCommand.Execute(null);
                RaisePropertyChanged(() => RemindDateType);
            }
        }

        /// <summary>
        /// 提醒周期设定类型项
        /// </summary>
        public Dictionary<int, string> RemindCycleTypeItems
        {
            get { return _remindCycleTypeItems; }
            set
            {
                _remindCycleTypeItems = value;
                RaisePropertyChanged(() => RemindCycleTypeItems);
            }
        }

        /// <summary>
        /// 提醒周期类型
        /// </summary>
        public int RemindCycleType
        {
            get { return _remindCycleType; }
            // Setting this alone does not rebuild the options; RemindCycleTypeChangeCommand has to
            // be run afterwards, as ContentChange does.
            set
            {
                _remindCycleType = value;
                RaisePropertyChanged(() => RemindCycleType);
            }
        }

        /// <summary>
        /// 是否显示周期周期时间定义
        /// </summary>
        public bool IsShowRemindCycleInterval
        {
            get { return _isShowRemindCycleInterval; }
            set
            {
                _isShowRemindCycleInterval = value;
                RaisePropertyChanged(() => IsShowRemindCycleInterval);
            }
        }

        /// <summary>
        /// 是否显示特定时间定义
        /// </summary>
        public bool IsShowRemindCycleSpecific
        {
            get { return _isShowRemindCycleSpecific; }
            set
            {
                _isShowRemindCycleSpecific = value;
                RaisePropertyChanged(() => IsShowRemindCycleSpecific);
            }
        }

        /// <summary>
        /// 提醒周期名
        /// </summary>
        public string RemindCycleName
        {
            get { return _remindCycleName; }
            set
            {
                _remindCycleName = value;
                RaisePropertyChanged(() => RemindCycleName);
            }
        }

        /// <summary>
        /// 提醒周期特定定义项集
        /// </summary>
        public ObservableCollection<NoteRemindCycleSpecificViewModel> RemindCycleSpecificItems
        {
            get { return _remindCycleSpecificItems; }
            set
            {
                _remindCycleSpecificItems = value;
                RaisePropertyChanged(() => RemindCycleSpecificItems);
            }
        }

        /// <summary>
        /// 重要性
        /// </summary>
        public bool IsImportant
        {
            get { return _isImportant; }
            set
            {
                _isImportant = value;
                RaisePropertyChanged(() => IsImportant);
            }
        }

        public string ImportantRemindIntervalStr
        {
            get { return _importantRemindIntervalStr; }
            set
            {
                _importantRemindIntervalStr = value;
                RaisePropertyChanged(() => ImportantRemindIntervalStr);
            }
        }

        public string BtnSaveStr
        {
            get { return _btnSaveStr; }
            set
            {
                _btnSaveStr = value;
                RaisePropertyChanged(() => BtnSaveStr);
            }
        }

        public bool BtnIsEnabled
        {
            get { return _btnIsEnabled; }
            set
            {
                _btnIsEnabled = value;

                // The caption follows the state: "确定" when idle and the waiting text while a save
                // runs.
                if (_btnIsEnabled)
                {
                    BtnSaveStr = "确定";
                }
                else
                {
                    BtnSaveStr = "请稍后……";
                }

                RaisePropertyChanged(() => BtnIsEnabled);
            }
        }

        #endregion

        #region --私有方法定义

        /// <summary>
        /// An empty or "0" id means the note is unsaved, so any pending copy in GlobalInfo is used;
        /// otherwise the stored reminder is fetched, or a blank one carrying the id is created.
        /// </summary>
        private void ContentChange(string cId)
        {
            if (cId.IsEmpty() || cId == "0")
            {
                if (GlobalInfo.TempAddNoteRemindInfo != null)
                {
                    RemindInfo = GlobalInfo.TempAddNoteRemindInfo;

                    // RemindDateType is set before RemindCycleType, so the list its setter builds
                    // uses the old cycle type; the Execute at the end rebuilds it with the loaded
                    // one.
                    RemindDateType = RemindInfo.RemindDateType;
                    RemindCycleType = GlobalInfo.TempAddNoteRemindInfo.RemindCycleType;
                    IsImportant = GlobalInfo.TempAddNoteRemindInfo.RemindRType == 1;
                }
            }
            else
            {
                var remindInfo = NoteService.ContentRemindInfoGetByCId(cId);
                if (remindInfo != null)
                {
                    RemindInfo = remindInfo;

                    RemindDateType = RemindInfo.RemindDateType;
                    RemindCycleType = remindInfo.RemindCycleType;
                    IsImportant = remindInfo.RemindRType == 1;
                }
                else
                {
                    // No stored reminder yet, so the new one carries the note id and a later save
                    // targets this note; RemindDateType keeps its earlier value.
                    RemindInfo = new ContentRemindInfo
                    {
                        CId = cId
                    };

                    RemindCycleType = 0;
                    IsImportant = false;
                }
            }
            // An interval of 0 is raised to 1, so a repeating reminder defaults to every single
            // day, week and so on.
            if (RemindInfo.RemindCycleInterval == 0)
            {
                RemindInfo.RemindCycleInterval = 1;
            }
            RemindCycleTypeChangeCommand.Execute(null);
        }
        #endregion //#私有方法定义
    }
}
