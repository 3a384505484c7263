/*
 * Builds the reminder-time panel from notes that have a reminder. A worker task loads those notes
 * for the chosen class and sort order. Each note becomes a NoteTimeItemViewModel whose GroupName
 * comes from its real, delayed and wifi reminder settings. The items are then split into four
 * fixed groups, ordered by the sort type. The constructor reads the font size, registers Messenger
 * handlers, starts the first load and fetches server classes in the background. Item commands copy
 * text, navigate, or complete and delete a note, broadcasting on success the reload messages this
 * panel listens for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ALMEVIA.PC.Services;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Utils;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 便签-时间面板-ViewModel
    /// </summary>
    public class NoteTimePanelViewModel : ViewModelBase
    {
        #region 字段属性

        /// <summary>
        /// Backing field for NoteFontSize; filled from the system settings in the constructor and
        /// refreshed on each font-size message.
        /// </summary>
        private int _noteFontSize;

        /// <summary>
        /// 便签分类项目
        /// </summary>
        private ObservableCollection<ClassInfo> _noteClassItems;

        /// <summary>
        /// 选中的分类
        /// </summary>
        private string _selectedClassId = "";

        /// <summary>
        /// 选中的排序类型
        /// </summary>
        /// 0-最先到期，1-最晚到期
        private int _selectedSortType = 0;
        /// <summary>
        /// Incremented by every LoadNoteItems call. Each worker task captures its own number and
        /// publishes only while that number is still the latest. With calls 1 and 2 in flight,
        /// result 1 is dropped if call 2 was made before worker 1 reached its check.
        /// </summary>
        private int _loadNoteItemsVersion;

        /// <summary>
        /// 便签项目
        /// </summary>
        private ObservableCollection<NoteTimeItemViewModel> _noteItems;
        /// <summary>
        /// 便签时间分组项目
        /// </summary>
        private ObservableCollection<NoteTimeGroupViewModel> _timeGroups;

        #endregion

        #region 绑定参数

        /// <summary>
        /// 字体大小
        /// </summary>
        public int NoteFontSize
        {
            get { return _noteFontSize; }
            set
            {
                // Setters store and notify without comparing to the old value, so assigning the
                // same size still raises PropertyChanged.
                _noteFontSize = value;
                RaisePropertyChanged(() => NoteFontSize);
            }
        }

        /// <summary>
        /// 选中的分类
        /// </summary>
        public string SelectedClassId
        {
            get { return _selectedClassId; }
            set
            {
                // Changing the class does not reload by itself; the new value is read by the next
                // LoadNoteItems, started through DataFilterCommand or a reload message.
                _selectedClassId = value;
                RaisePropertyChanged(() => SelectedClassId);
            }
        }

        /// <summary>
        /// 便签分类项目
        /// </summary>
        public ObservableCollection<ClassInfo> NoteClassItems
        {
            get { return _noteClassItems; }
            set
            {
                _noteClassItems = value;
                RaisePropertyChanged(() => NoteClassItems);
            }
        }
        /// <summary>
        /// 选中的排序类型
        /// </summary>
        public int SelectedSortType
        {
            get { return _selectedSortType; }
            set
            {
                // Also read only by the next load. 0 keeps the groups in ascending Sort order; any
                // other value reverses them.
                _selectedSortType = value;
                RaisePropertyChanged(() => SelectedSortType);
            }
        }
        /// <summary>
        /// 排序类型集合
        /// </summary>
        public Dictionary<int, string> SortTypeItems { get; set; }

        /// <summary>
        /// 便签项目
        /// </summary>
        public ObservableCollection<NoteTimeItemViewModel> NoteItems
        {
            get { return _noteItems; }
            set
            {
                // LoadNoteItems swaps in a whole new collection instead of clearing this one, so a
                // single PropertyChanged rebinds the list.
                _noteItems = value;
                RaisePropertyChanged(() => NoteItems);
            }
        }
        /// <summary>
        /// 便签时间分组项目
        /// </summary>
        public ObservableCollection<NoteTimeGroupViewModel> TimeGroups
        {
            get { return _timeGroups; }
            set
            {
                _timeGroups = value;
                RaisePropertyChanged(() => TimeGroups);
            }
        }

        #endregion

        #region 命令



        /// <summary>
        /// 数据查询命令
        /// </summary>
        private RelayCommand _dataFilterCommand;
        /// <summary>
        /// 数据查询命令
        /// </summary>
        public RelayCommand DataFilterCommand
        {
            get
            {
                if (_dataFilterCommand == null)
                {
                    // Created lazily on first get and then reused; it has no CanExecute predicate
                    // and restarts a load with the current class and sort selection.
                    _dataFilterCommand = new RelayCommand(() =>
                    {
                        LoadNoteItems();
                    });
                }
                return _dataFilterCommand;
            }
            // The setter lets the command be replaced, after which the getter returns the
            // replacement instead of building one.
            set { _dataFilterCommand = value; }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public NoteTimePanelViewModel()
        {
            //排序选项
            this.SortTypeItems = new Dictionary<int, string>()
            {
                { 0, "最先到期"},
                { 1,"最晚到期" },
            };

            //分类项目
            this.NoteClassItems = new ObservableCollection<ClassInfo>();
            // The placeholder's empty ClassId equals the initial value of _selectedClassId, so
            // this entry matches the starting selection; server classes are appended after it.
            this.NoteClassItems.Add(new ClassInfo() { ClassId = "", Name = "全部分类" });

            //更新设置
            this.NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            // The int payload is ignored; the size is re-read from the system settings so the
            // panel shows the stored value.
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, (fontSize) =>
            {
                this.NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });

            //重新加载数据
            Messenger.Default.Register<string>(this, "NoteTimeLogPage_NoteTime_LoadData", (s) => { LoadNoteItems(); });
            // Both tokens restart a load and ignore the string payload. The item commands send
            // both on success, so one completion causes two LoadNoteItems calls; the version
            // counter drops the older result if the newer call arrives before it publishes.
            Messenger.Default.Register<string>(this, VMMessageToken.Main_NotePanelReload, (s) => { LoadNoteItems(); });

            //载入便签
            LoadNoteItems();

            //加载分类项目
            Task task = new Task(() =>
            {
                //读取便签分类项目
                List<ClassInfo> classList = NoteService.ClassInfoListFromServer();

                // The server call runs on the worker, but NoteClassItems is bound to the view, so
                // the additions are marshalled to the dispatcher thread; WPF rejects changes to a
                // bound ObservableCollection from another thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    classList.ForEach(c =>
                    {
                        // Items are appended to the existing collection, so the placeholder stays
                        // first and each add raises its own change notification.
                        this.NoteClassItems.Add(c);
                    });
                });
            });
            // The task is started without being awaited, so the constructor returns while
            // NoteClassItems may still hold only the placeholder.
            task.Start();

        }

        /// <summary>
        /// 载入便签事项
        /// </summary>
        private void LoadNoteItems()
        {
            // Loading runs on a worker task. The filter and sort values are read once when the
            // task runs, not when it is queued, so a quick change of selection is picked up; a
            // load that a newer one has overtaken shows nothing.
            int loadVersion = ++_loadNoteItemsVersion;
            // The work runs on a started task, so the call returns at once and the panel keeps its
            // previous NoteItems and TimeGroups until this worker publishes.
            Task task = new Task(() =>
            {
                ObservableCollection<NoteTimeItemViewModel> timeItems = new ObservableCollection<NoteTimeItemViewModel>();
                // Captured once into a local so the group ordering below uses the same value the
                // service query received, even if SelectedSortType changes while the worker runs.
                int sortType = this.SelectedSortType;

                // The order of contentList is kept in NoteItems and inside each group, because
                // Where preserves source order.
                List<ContentInfo> contentList = NoteService.ContentInfoListHasRemind(this.SelectedClassId, sortType);
                foreach (ContentInfo contentInfo in contentList)
                {
                    // ConvertToVM sets GroupName per item; an item it leaves without a group stays
                    // in NoteItems but appears in no group.
                    timeItems.Add(ConvertToVM(contentInfo));
                }

                //加入内容
                if (loadVersion != _loadNoteItemsVersion)
                    return;
                // Reached only after the version check above; a superseded load returns before
                // touching NoteItems or TimeGroups.
                this.NoteItems = timeItems;

                //加入分组
                ObservableCollection<NoteTimeGroupViewModel> timeGroups = new ObservableCollection<NoteTimeGroupViewModel>();
                // All four groups are always built, even when empty. Membership is an exact string
                // match against the GroupName values ConvertToVM assigns. AllItemsCount is the
                // total across all loaded items, while the NoteItems setter puts the group's own
                // count in ItemsCount. Example: 5 loaded notes with 2 overdue give this group
                // ItemsCount 2 and AllItemsCount 5.
                timeGroups.Add(new NoteTimeGroupViewModel()
                {
                    GroupName = "超时",
                    Sort = 1,
                    AllItemsCount = timeItems.Count,
                    NoteItems = new ObservableCollection<NoteTimeItemViewModel>(timeItems.Where(c => c.GroupName == "超时")),
                });
                timeGroups.Add(new NoteTimeGroupViewModel()
                {
                    GroupName = "今日",
                    Sort = 2,
                    AllItemsCount = timeItems.Count,
                    NoteItems = new ObservableCollection<NoteTimeItemViewModel>(timeItems.Where(c => c.GroupName == "今日")),
                });
                timeGroups.Add(new NoteTimeGroupViewModel()
                {
                    GroupName = "明日",
                    Sort = 3,
                    AllItemsCount = timeItems.Count,
                    NoteItems = new ObservableCollection<NoteTimeItemViewModel>(timeItems.Where(c => c.GroupName == "明日")),
                });
                // Sort values 1 to 4 serve only the ordering below.
                timeGroups.Add(new NoteTimeGroupViewModel()
                {
                    GroupName = "未来",
                    Sort = 4,
                    AllItemsCount = timeItems.Count,
                    NoteItems = new ObservableCollection<NoteTimeItemViewModel>(timeItems.Where(c => c.GroupName == "未来")),
                });
                // With sortType 0 the order is 超时, 今日, 明日, 未来; any other value gives 未来, 明日, 今日,
                // 超时.
                if (sortType == 0)
                {
                    this.TimeGroups = new ObservableCollection<NoteTimeGroupViewModel>(timeGroups.OrderBy(c => c.Sort));
                }
                else
                {
                    this.TimeGroups = new ObservableCollection<NoteTimeGroupViewModel>(timeGroups.OrderByDescending(c => c.Sort));
                }
            });
            task.Start();

        }

        /// <summary>
        /// 转换为带时间的VM
        /// </summary>
        /// <param name="contentInfo"></param>
        /// <returns></returns>
        private NoteTimeItemViewModel ConvertToVM(ContentInfo contentInfo)
        {
            // Each call builds a fresh item holding a reference to contentInfo; the item's
            // commands later read CId, ClassId, Content and IsCompleted from it.
            NoteTimeItemViewModel model = new NoteTimeItemViewModel();
            model.ContentInfo = contentInfo;
            //判断日期显示在哪个区域（已超期，今天，明天，未来）
            if (contentInfo.RemindSetting != null)
            {
                //时间类型
                if (contentInfo.RemindSetting.RemindRealDateTime != null)
                {
                    // Only a note with a real reminder time can be marked important, and only when
                    // RemindRType is 1.
                    if (contentInfo.RemindSetting.RemindRType == 1)
                    {
                        model.IsImportant = true;
                    }
                    model.IsTimeRemind = true;
                    // This compares against the full current time, so a reminder earlier today
                    // counts as overdue rather than 今日; the later branches compare dates only.
                    // Example at 10:00: a reminder at 09:00 today goes to 超时 with the red dot,
                    // 18:00 today to 今日, and 08:00 tomorrow to 明日.
                    if (contentInfo.RemindSetting.RemindRealDateTime < DateTime.Now)
                    {
                        model.DotColour = GlobalInfo.NoteFontDotRedColor;
                        model.GroupName = "超时";
                    }
                    else if (contentInfo.RemindSetting.RemindRealDateTime.Value.Date == DateTime.Now.Date)
                    {
                        model.GroupName = "今日";
                    }
                    else if (contentInfo.RemindSetting.RemindRealDateTime.Value.Date == DateTime.Now.AddDays(1).Date)
                    {
                        model.GroupName = "明日";
                    }
                    else
                    {
                        model.GroupName = "未来";
                    }
                }
                //延时
                if (contentInfo.RemindSetting.RemindDelayTime != null)
                {
                    // A delay still in the future overrides the grouping from the real time and
                    // resets the dot to the default colour. Example at 10:00, with real time 09:00
                    // and a delay to 15:00 today: first 超时 and red, then 今日 and default. A delay
                    // already past leaves the earlier grouping unchanged.
                    if (contentInfo.RemindSetting.RemindDelayTime > DateTime.Now)
                    {
                        model.IsDelayTime = true;
                        model.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                        if (contentInfo.RemindSetting.RemindDelayTime.Value.Date == DateTime.Now.Date)
                        {
                            model.GroupName = "今日";
                        }
                        else if (contentInfo.RemindSetting.RemindDelayTime.Value.Date == DateTime.Now.AddDays(1).Date)
                        {
                            model.GroupName = "明日";
                        }
                        else
                        {
                            model.GroupName = "未来";
                        }
                    }
                    // Set whenever a delay exists, even one already past; the nullable DateTime's
                    // ToString formats with the current culture.
                    model.DelayTimeStr = contentInfo.RemindSetting.RemindDelayTime.ToString();
                }
                //wifi提醒
                if (!contentInfo.RemindSetting.ConnectWifiIds.IsEmpty())
                {
                    // Checked last, so a wifi reminder overrides both earlier groupings: status 1
                    // puts the note in 超时, any other status in 未来, and the dot colour is left as
                    // it was.
                    model.IsWifiRemind = true;
                    if (contentInfo.RemindSetting.RemindWifiStatus == 1)
                    {
                        model.GroupName = "超时";
                    }
                    else
                    {
                        model.GroupName = "未来";
                    }
                }

                //提醒文本
                string remindStr = RemindDate.GetRemindStr(contentInfo.RemindSetting);
                // The text is built by RemindDate.GetRemindStr from the whole setting. When
                // RemindSetting is null, no flag, group or text is set and DotColour keeps its
                // default.
                model.RemindStr = remindStr;
            }

            return model;
        }

        #endregion

        #region 子类


        /// <summary>
        /// 便签ViewModel
        /// </summary>
        public class NoteTimeItemViewModel : ViewModelBase
        {
            /// <summary>
            /// 便签记录
            /// </summary>
            private ContentInfo _contentInfo;

            /// <summary>
            /// 时间提醒
            /// </summary>
            private bool _isTimeRemind;

            /// <summary>
            /// wifi提醒
            /// </summary>
            private bool _isWifiRemind;


            /// <summary>
            /// 提醒文本
            /// </summary>
            private string _remindStr;

            /// <summary>
            /// 是否到点提醒
            /// </summary>
            private bool _isImportant;
            /// <summary>
            /// 是否延时
            /// </summary>
            private bool _isDelayTime;

            /// <summary>
            /// 延迟显示日期
            /// </summary>
            private string _delayTimeStr;

            /// <summary>
            /// 所属分组
            /// </summary>
            private string _groupName;

            /// <summary>
            /// 便签记录
            /// </summary>
            public ContentInfo ContentInfo
            {
                get { return _contentInfo; }
                set
                {
                    // The commands read this property when they run, not when created, so
                    // replacing ContentInfo changes which note they act on.
                    _contentInfo = value;
                    RaisePropertyChanged(() => ContentInfo);
                }
            }
            /// <summary>
            /// 时间提醒
            /// </summary>
            public bool IsTimeRemind
            {
                get { return _isTimeRemind; }
                set
                {
                    _isTimeRemind = value;
                    RaisePropertyChanged(() => IsTimeRemind);
                }
            }
            /// <summary>
            /// wifi提醒
            /// </summary>
            public bool IsWifiRemind
            {
                get { return _isWifiRemind; }
                set
                {
                    _isWifiRemind = value;
                    RaisePropertyChanged(() => IsWifiRemind);
                }
            }
            /// <summary>
            /// 提醒文本
            /// </summary>
            public string RemindStr
            {
                get { return _remindStr; }
                set
                {
                    _remindStr = value;
                    RaisePropertyChanged(() => RemindStr);
                }
            }
            /// <summary>
            /// 到点提醒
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
            /// <summary>
            ///  延期
            /// </summary>
            public bool IsDelayTime
            {
                get { return _isDelayTime; }
                set
                {
                    _isDelayTime = value;
                    RaisePropertyChanged(() => IsDelayTime);
                }
            }

            /// <summary>
            /// 延迟显示日期
            /// </summary>
            public string DelayTimeStr
            {
                get { return _delayTimeStr; }
                set
                {
                    _delayTimeStr = value;
                    RaisePropertyChanged(() => DelayTimeStr);
                }
            }

            /// <summary>
            /// 提醒时间的圆点颜色
            /// </summary>
            private string _dotColour = GlobalInfo.NoteFontDotDefaultColor;

            /// <summary>
            /// 提醒时间的圆点颜色
            /// </summary>
            public string DotColour
            {
                // Starts as GlobalInfo.NoteFontDotDefaultColor from the field initializer, so
                // items ConvertToVM does not colour keep that value.
                get { return _dotColour; }
                set
                {
                    _dotColour = value;
                    RaisePropertyChanged(() => DotColour);
                }
            }

            /// <summary>
            /// 所属分组
            /// </summary>
            public string GroupName
            {
                get { return _groupName; }
                set
                {
                    // Must equal one of the four strings LoadNoteItems filters on, or the item
                    // shows in no group.
                    _groupName = value;
                    RaisePropertyChanged(() => GroupName);
                }
            }

            #region 命令

            /// <summary>
            /// 弹出复制命令
            /// </summary>
            private RelayCommand _copyCommand;
            /// <summary>
            /// 弹出复制命令
            /// </summary>
            public RelayCommand CopyCommand
            {
                get
                {
                    if (_copyCommand == null)
                    {
                        _copyCommand = new RelayCommand(() =>
                            {
                                // Copies the full note text, ignoring any selection;
                                // CopyByTextBoxCommand is the selection-aware variant.
                                Clipboard.SetText(this.ContentInfo.Content);
                            });
                    }
                    return _copyCommand;
                }
                set { _copyCommand = value; }
            }


            /// <summary>
            /// 弹出复制命令
            /// </summary>
            private RelayCommand<TextBox> _copyByTextBoxCommand;
            /// <summary>
            /// 弹出复制命令
            /// </summary>
            public RelayCommand<TextBox> CopyByTextBoxCommand
            {
                get
                {
                    if (_copyByTextBoxCommand == null)
                    {
                        _copyByTextBoxCommand = new RelayCommand<TextBox>((textBox) =>
                        {
                            // An empty selection falls back to the whole note text; otherwise only
                            // the selected part is copied.
                            if (textBox.SelectedText.IsEmpty())
                            {
                                Clipboard.SetText(this.ContentInfo.Content);
                            }
                            else
                            {
                                Clipboard.SetText(textBox.SelectedText);
                            }
                        });
                    }
                    return _copyByTextBoxCommand;
                }
                set { _copyByTextBoxCommand = value; }
            }

            /// <summary>
            /// 点击跳转命令
            /// </summary>
            private RelayCommand _goItemCommand;
            /// <summary>
            /// 点击跳转命令
            /// </summary>
            public RelayCommand GoItemCommand
            {
                get
                {
                    if (_goItemCommand == null)
                    {
                        _goItemCommand = new RelayCommand(() =>
                        {
                            // Sends only the note's CId; whatever handles Main_NotePanelGoItem
                            // decides how the note is shown.
                            Messenger.Default.Send<string>(this.ContentInfo.CId, VMMessageToken.Main_NotePanelGoItem);
                        });
                    }
                    return _goItemCommand;
                }
                set { _goItemCommand = value; }
            }
            /// <summary>
            /// 完成命令
            /// </summary>
            private RelayCommand _completedCommand;
            /// <summary>
            /// 完成命令
            /// </summary>
            public RelayCommand CompletedCommand
            {
                get
                {
                    if (_completedCommand == null)
                    {
                        _completedCommand = new RelayCommand(() =>
                        {
                            // The overlay is requested before the worker starts. The end message
                            // is sent on the UI thread after the service returns, whether or not
                            // the result succeeded.
                            Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingBegin);
                            //显示Loading遮罩
                            Task task = new Task(() =>
                            {
                                // The service call runs on a worker so the UI thread stays
                                // responsive while it completes.
                                ServiceResult result = NoteService.ContentInfoCompleted(this.ContentInfo.CId, true);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (result.IsSuccess)
                                    {
                                        // Reload messages go out only on success: the first
                                        // reaches this panel's own handler, the second carries the
                                        // note's ClassId under Main_NotePanelReload.
                                        Messenger.Default.Send<string>("NoteTimePanel", "NoteTimeLogPage_NoteTime_LoadData");
                                        Messenger.Default.Send<string>(this.ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                    }
                                    //隐藏Loading遮罩
                                    Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                                });
                            });
                            task.Start();
                        }, () =>
                        {
                            // CanExecute: enabled while IsCompleted is not 1, so any other value,
                            // including 0, allows completion.
                            return this.ContentInfo.IsCompleted != 1;
                        });
                    }
                    return _completedCommand;
                }
                set { _completedCommand = value; }
            }

            /// <summary>
            /// 完成并删除命令
            /// </summary>
            private RelayCommand _completedAndDeleteCommand;
            /// <summary>
            /// 完成并删除命令
            /// </summary>
            public RelayCommand CompletedAndDeleteCommand
            {
                get
                {
                    if (_completedAndDeleteCommand == null)
                    {
                        _completedAndDeleteCommand = new RelayCommand(() =>
                        {
                            Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingBegin);
                            //显示Loading遮罩
                            Task task = new Task(() =>
                            {
                                // Same flow as CompletedCommand, calling
                                // ContentInfoCompletedAndDelete instead, with the same IsCompleted
                                // guard.
                                ServiceResult result = NoteService.ContentInfoCompletedAndDelete(this.ContentInfo.CId, true);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (result.IsSuccess)
                                    {
                                        Messenger.Default.Send<string>("NoteTimePanel", "NoteTimeLogPage_NoteTime_LoadData");
                                        Messenger.Default.Send<string>(this.ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                    }
                                    //隐藏Loading遮罩
                                    Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                                });
                            });
                            task.Start();
                        }, () =>
                        {
                            return this.ContentInfo.IsCompleted != 1;
                        });
                    }
                    return _completedAndDeleteCommand;
                }
                set { _completedAndDeleteCommand = value; }
            }

            /// <summary>
            /// 删除命令
            /// </summary>
            private RelayCommand _deleteCommand;
            /// <summary>
            /// 删除命令
            /// </summary>
            public RelayCommand DeleteCommand
            {
                get
                {
                    if (_deleteCommand == null)
                    {
                        _deleteCommand = new RelayCommand(() =>
                        {
                            // Unlike the completion commands, delete sends no loading messages and
                            // has no CanExecute predicate, so it also works on completed notes.
                            Task task = new Task(() =>
                            {
                                ServiceResult result = NoteService.ContentInfoDelete(this.ContentInfo.CId, true);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // On failure nothing is sent and the list stays as it was.
                                    if (result.IsSuccess)
                                    {
                                        Messenger.Default.Send<string>("NoteTimePanel", "NoteTimeLogPage_NoteTime_LoadData");
                                        Messenger.Default.Send<string>(this.ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                    }
                                });
                            });
                            task.Start();
                        });
                    }
                    return _deleteCommand;
                }
                set { _deleteCommand = value; }
            }

            #endregion

        }

        /// <summary>
        /// 便签ViewModel-时间分组
        /// </summary>
        public class NoteTimeGroupViewModel : ViewModelBase
        {
            /// <summary>
            /// 分组名称
            /// </summary>
            private string _groupName;

            /// <summary>
            /// 分组记录数
            /// </summary>
            private int _itemsCount;

            /// <summary>
            /// 排序
            /// </summary>
            private int _sort;

            /// <summary>
            /// 所有分组记录总数
            /// </summary>
            private int _allItemsCount;

            /// <summary>
            /// 分组名称
            /// </summary>
            public string GroupName
            {
                get { return _groupName; }
                set
                {
                    _groupName = value;
                    RaisePropertyChanged(() => GroupName);
                }
            }
            /// <summary>
            /// 分组记录数
            /// </summary>
            public int ItemsCount
            {
                get { return _itemsCount; }
                set
                {
                    // Set only by the NoteItems setter; adding to or removing from that collection
                    // afterwards does not update it.
                    _itemsCount = value;
                    RaisePropertyChanged(() => ItemsCount);
                }
            }
            /// <summary>
            /// 排序
            /// </summary>
            public int Sort
            {
                get { return _sort; }
                set
                {
                    _sort = value;
                    RaisePropertyChanged(() => Sort);
                }
            }
            /// <summary>
            /// 所有分组记录总数
            /// </summary>
            public int AllItemsCount
            {
                get { return _allItemsCount; }
                set
                {
                    // LoadNoteItems gives every group the same total here.
                    _allItemsCount = value;
                    RaisePropertyChanged(() => AllItemsCount);
                }
            }

            /// <summary>
            /// 便签项目
            /// </summary>
            private ObservableCollection<NoteTimeItemViewModel> _noteItems;

            /// <summary>
            /// 便签项目
            /// </summary>
            public ObservableCollection<NoteTimeItemViewModel> NoteItems
            {
                get { return _noteItems; }
                set
                {
                    _noteItems = value;
                    // Reads Count, so the assigned value must not be null; the count is a snapshot
                    // taken at assignment.
                    this.ItemsCount = _noteItems.Count;
                    RaisePropertyChanged(() => NoteItems);
                }
            }
        }
        #endregion
    }
}
