/*
 * Runs the main window: it chooses the current page (the main page or the lock page), applies skin
 * colour and opacity, sets the tray text, and drives reminders for personal and team notes.
 * InitRemindItems builds AllRemindItems and ExpireRemindItems on a background task. A one-second
 * DispatcherTimer pops each reminder as it falls due, and per-item System.Timers.Timer instances
 * repeat alerts for important reminders. The reminder box commands complete, delete, delay or open
 * the selected item, then ExpireRemindHandle drops it and tells other views to reload. Data is
 * pulled by SyncGet at start and on request, and a shared ten-second timer calls GetVersionNums,
 * which starts SyncGet or TeamSync when server and local version numbers differ.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using static ALMEVIA.PC.APIServices.ApiModel.User;
using ALMEVIA.PC.Models;
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.Team;
using UserInfo = ALMEVIA.PC.Models.User.UserInfo;
using SysSetInfo = ALMEVIA.PC.Models.User.SysSetInfo;
using ClassInfo = ALMEVIA.PC.Models.Note.ClassInfo;
using ContentRemindInfo = ALMEVIA.PC.Models.Note.ContentRemindInfo;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Main;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 主界面VM
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
        #region 属性

        private bool _isShowLockPage;
        /// <summary>
        /// 是否显示锁定页
        /// </summary>
        public bool IsShowLockPage
        {
            get { return _isShowLockPage; }
            set
            {
                _isShowLockPage = value;
                RaisePropertyChanged(() => IsShowLockPage);
            }
        }

        /// <summary>
        /// The view binds to this page. The constructor and the lock, unlock and panel commands
        /// switch it between the shared GlobalInfo.MainPage and GlobalInfo.LockPage instances
        /// instead of creating a new page on each switch.
        /// </summary>
        private Page _curMainPage;
        /// <summary>
        /// 当前页面
        /// </summary>
        public Page CurMainPage
        {
            get { return _curMainPage; }
            set
            {
                _curMainPage = value;
                RaisePropertyChanged(() => CurMainPage);
            }
        }

        /// <summary>
        /// 任务栏图标右键内显示
        /// </summary>
        private string _notificationAreaIconText = "torlario";

        /// <summary>
        /// Holds the tray icon text. It starts at the default string above, and the UserInfo setter
        /// rewrites it with the nick.
        /// </summary>
        public string NotificationAreaIconText
        {
            get { return _notificationAreaIconText; }
            set
            {
                _notificationAreaIconText = value;
                RaisePropertyChanged(() => NotificationAreaIconText);
            }
        }

        private UserInfo _userInfo;
        /// <summary>
        /// 我的账户信息
        /// </summary>
        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                // The tray text changes only when the nick is non-empty. A user without a nick
                // keeps whatever text was last set, which on first load is the default.
                if (_userInfo != null && !_userInfo.Nick.IsEmpty())
                {
                    NotificationAreaIconText = string.Format("torlario：{0}", _userInfo.Nick);
                }
                RaisePropertyChanged(() => UserInfo);
            }
        }

        /// <summary>
        /// 是否显示分类
        /// </summary>
        private bool _isShowClass = true;

        public bool IsShowClass
        {
            get { return _isShowClass; }
            set
            {
                _isShowClass = value;
                RaisePropertyChanged(() => IsShowClass);
            }
        }

        private double _skinOpacity;
        /// <summary>
        /// 窗体透明度
        /// </summary>
        public double SkinOpacity
        {
            get { return _skinOpacity; }
            set
            {
                _skinOpacity = value;
                RaisePropertyChanged(() => SkinOpacity);
            }
        }

        private bool _isShowTeamDot;
        /// <summary>
        /// 是否显示团队小点
        /// </summary>
        public bool IsShowTeamDot
        {
            get { return _isShowTeamDot; }
            set
            {
                _isShowTeamDot = value;
                RaisePropertyChanged(() => IsShowTeamDot);
            }
        }

        private string _teamDotColour;
        /// <summary>
        /// 团队小点颜色
        /// </summary>
        public string TeamDotColour
        {
            get { return _teamDotColour; }
            set
            {
                _teamDotColour = value;
                RaisePropertyChanged(() => TeamDotColour);
            }
        }

        private ObservableCollection<RemindMsgViewModel> _expireRemindItems;
        /// <summary>
        /// 过期提醒列表
        /// </summary>
        public ObservableCollection<RemindMsgViewModel> ExpireRemindItems
        {
            get { return _expireRemindItems; }
            set
            {
                _expireRemindItems = value;
                // The count is copied only when a new collection is assigned. Add or Remove on the
                // collection does not update it, so ExpireRemindHandle sets ExpireRemindCount
                // itself after removing an item. The assigned value must not be null because Count
                // is read here.
                ExpireRemindCount = _expireRemindItems.Count;
                RaisePropertyChanged(() => ExpireRemindItems);
            }
        }

        private ObservableCollection<RemindMsgViewModel> _allRemindItems;
        /// <summary>
        /// 所有提醒列表
        /// </summary>
        public ObservableCollection<RemindMsgViewModel> AllRemindItems
        {
            get { return _allRemindItems; }
            set
            {
                _allRemindItems = value;
                RaisePropertyChanged(() => AllRemindItems);
            }
        }

        private int _expireRemindCount;
        /// <summary>
        /// 过期提醒数
        /// </summary>
        public int ExpireRemindCount
        {
            get { return _expireRemindCount; }
            set
            {
                _expireRemindCount = value;
                RaisePropertyChanged(() => ExpireRemindCount);
            }
        }

        private RemindMsgViewModel _selectExpireRemindItem;
        /// <summary>
        /// 当前过期提醒
        /// </summary>
        public RemindMsgViewModel SelectExpireRemindItem
        {
            get { return _selectExpireRemindItem; }
            set
            {
                _selectExpireRemindItem = value;
                RaisePropertyChanged(() => SelectExpireRemindItem);
            }
        }

        private bool _isShowExpireRemindBox;
        /// <summary>
        /// 是否显示过期提醒框
        /// </summary>
        public bool IsShowExpireRemindBox
        {
            get { return _isShowExpireRemindBox; }
            set
            {
                _isShowExpireRemindBox = value;
                // Each assignment sends a message, even when the value does not change. True asks
                // for the main window to be shown, and false reports the box as closed. The
                // early-exit paths of the box commands that set false therefore also send
                // RemindBoxClosed.
                if (_isShowExpireRemindBox)
                {
                    Messenger.Default.Send("ShowMainWindow", "Main_ShowMainWindow");
                }
                else
                {
                    Messenger.Default.Send("RemindBoxClosed", VMMessageToken.RemindBox_RemindBoxClosed);
                }
                RaisePropertyChanged(() => IsShowExpireRemindBox);
            }
        }

        private bool _completedExpireRemindIsEnabled = true;
        /// <summary>
        /// 提醒框内完成操作是否可以点击
        /// </summary>
        public bool CompletedExpireRemindIsEnabled
        {
            get { return _completedExpireRemindIsEnabled; }
            set
            {
                // The complete command clears this while its request runs, so a second click
                // cannot send the same completion again. Both result paths set it back to true on
                // the UI thread.
                _completedExpireRemindIsEnabled = value;
                RaisePropertyChanged(() => CompletedExpireRemindIsEnabled);
            }
        }

        private bool _deleteExpireRemindIsEnabled = true;
        /// <summary>
        /// 提醒框内删除操作是否可以点击
        /// </summary>
        public bool DeleteExpireRemindIsEnabled
        {
            get { return _deleteExpireRemindIsEnabled; }
            set
            {
                // Works the same way as the completion flag, for the delete command, which sets it
                // back once the local or server delete returns.
                _deleteExpireRemindIsEnabled = value;
                RaisePropertyChanged(() => DeleteExpireRemindIsEnabled);
            }
        }

        private int _delayExpireRemindItemIndex;
        /// <summary>
        /// 提醒框内延时选项
        /// </summary>
        public int DelayExpireRemindItemIndex
        {
            get { return _delayExpireRemindItemIndex; }
            set
            {
                // Selected index of the delay drop-down. The delay command resets it to 0 on its
                // early-exit paths and after a team request, and ChangeExpireRemindItemCommand
                // resets it whenever the selection moves.
                _delayExpireRemindItemIndex = value;
                RaisePropertyChanged(() => DelayExpireRemindItemIndex);
            }
        }

        private int _moreExpireRemindItemIndex;
        /// <summary>
        /// 提醒框内更多选项
        /// </summary>
        public int MoreExpireRemindItemIndex
        {
            get { return _moreExpireRemindItemIndex; }
            set
            {
                // Selected index of the "more" drop-down. MoreExpireRemindCommand resets it on its
                // early-exit and team paths, and a selection change resets it too.
                _moreExpireRemindItemIndex = value;
                RaisePropertyChanged(() => MoreExpireRemindItemIndex);
            }
        }
        #endregion

        #region 命令
        private RelayCommand _showNoteTimeLogPageCommand;
        /// <summary>
        /// 显示共享计划任务日志面板命令
        /// </summary>
        public RelayCommand ShowNoteTimeLogPageCommand
        {
            get
            {
                // Created lazily on first get and then reused. The assignment below replaces it.
                return _showNoteTimeLogPageCommand ?? (_showNoteTimeLogPageCommand = new RelayCommand(() =>
                {
                    // The panel-change message names a panel of the main page, so the main page is
                    // made current first when another page is showing.
                    if (CurMainPage != GlobalInfo.MainPage)
                    {
                        CurMainPage = GlobalInfo.MainPage;
                    }
                    Messenger.Default.Send("NoteTimeLogPage", VMMessageToken.Main_MainPagePanelChange);
                }));
            }
            set
            {
                _showNoteTimeLogPageCommand = value;
            }
        }

        private RelayCommand _showNoteSearchPanelCommand;
        /// <summary>
        /// 显示查找命令
        /// </summary>
        public RelayCommand ShowNoteSearchPanelCommand
        {
            get
            {
                // Follows the same pattern as the time-log command: make the main page current if
                // needed, then ask for the search panel by name.
                return _showNoteSearchPanelCommand ?? (_showNoteSearchPanelCommand = new RelayCommand(() =>
                {
                    if (CurMainPage != GlobalInfo.MainPage)
                    {
                        CurMainPage = GlobalInfo.MainPage;
                    }
                    Messenger.Default.Send("NoteSearchPanel", VMMessageToken.Main_MainPagePanelChange);
                }));
            }
            set
            {
                _showNoteSearchPanelCommand = value;
            }
        }

        private RelayCommand _showLockPageCommand;
        /// <summary>
        /// 显示锁定页命令
        /// </summary>
        public RelayCommand ShowLockPageCommand
        {
            get
            {
                return _showLockPageCommand ?? (_showLockPageCommand = new RelayCommand(() =>
                {
                    // Re-reads the user record on each call, so a lock password or lock type saved
                    // since start-up takes effect. An empty password shows a dialog and does not
                    // lock.
                    UserInfo = UserService.UserInfoGet();
                    if (UserInfo.LockScreenPassword.IsEmpty())
                    {
                        MessageBoxMainInfo.ShowDialog("锁屏密码为空，无法锁屏，请先设置锁屏密码！","提示");
                        return;
                    }

                    // Type 0 shows the full lock page, created once and kept in GlobalInfo until
                    // the unlock message clears it. Type 1 keeps the main page, sets
                    // IsLockTimeAxis and moves to the time-axis view with two messages: first the
                    // time-log page, then its time-axis panel. Any other type value does nothing.
                    if (UserInfo.LockScreenType == 0)
                    {
                        IsShowLockPage = true;
                        if (GlobalInfo.LockPage == null)
                        {
                            GlobalInfo.LockPage = new LockPage();
                        }
                        CurMainPage = GlobalInfo.LockPage;
                    }
                    else if (UserInfo.LockScreenType == 1)
                    {
                        GlobalInfo.IsLockTimeAxis = true;
                        if (GlobalInfo.MainPage == null)
                        {
                            GlobalInfo.MainPage = new MainPage();
                        }
                        CurMainPage = GlobalInfo.MainPage;
                        Messenger.Default.Send("NoteTimeLogPage", VMMessageToken.Main_MainPagePanelChange);
                        Messenger.Default.Send(
                            "NoteTimeAxisPanel", VMMessageToken.NoteTimeLogPage_PanelChange);
                    }
                }));
            }
            set
            {
                _showLockPageCommand = value;
            }
        }

        private RelayCommand _noteMandatoryUpdate;
        /// <summary>
        /// 强制与服务器同步数据
        /// </summary>
        public RelayCommand NoteMandatoryUpdate
        {
            get
            {
                if (_noteMandatoryUpdate == null)
                {
                    _noteMandatoryUpdate = new RelayCommand(() =>
                    {
                        // The order matters. The loading screen is shown, all local note data is
                        // deleted, and the user version is reset to "0" so the next pull starts
                        // from scratch. Sending "LoadingEnd" to Main_SyncGetBegin makes SyncGet
                        // close the loading screen when the pull ends.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);
                        NoteService.NoteLocalDataDeleteAll();
                        UserService.UserVersionNumSet("0");
                        Messenger.Default.Send("LoadingEnd", VMMessageToken.Main_SyncGetBegin);
                    });
                }

                return _noteMandatoryUpdate;
            }
            set
            {
                _noteMandatoryUpdate = value;
            }
        }

        private RelayCommand _showExpireRemindBoxCommand;
        /// <summary>
        /// 显示过期提醒框命令
        /// </summary>
        public RelayCommand ShowExpireRemindBoxCommand
        {
            get
            {
                return _showExpireRemindBoxCommand ?? (_showExpireRemindBoxCommand = new RelayCommand(() =>
                {
                    // Can execute only while the box is hidden.
                    IsShowExpireRemindBox = true;
                }, () => !IsShowExpireRemindBox));
            }
            set
            {
                _showExpireRemindBoxCommand = value;
            }
        }

        private RelayCommand<int> _changeExpireRemindItemCommand;
        /// <summary>
        /// 切换过期项
        /// </summary>
        public RelayCommand<int> ChangeExpireRemindItemCommand
        {
            get
            {
                return _changeExpireRemindItemCommand ?? (_changeExpireRemindItemCommand = new RelayCommand<int>((i) =>
                {
                    // The parameter picks the direction: 1 moves to the previous item, and any
                    // other value moves to the next. Both drop-down indexes are reset first so the
                    // box shows no stale option for the new item.
                    DelayExpireRemindItemIndex = 0;
                    MoreExpireRemindItemIndex = 0;

                    // An empty list leaves the selection on the "no overdue items" entry, whose
                    // CId is empty. The other box commands test for that empty CId.
                    if (ExpireRemindItems.Count == 0)
                    {
                        SelectExpireRemindItem = new RemindMsgViewModel()
                        {
                            Title = "提醒",
                            TitleColor = "#ffffff",
                            Content = "当前没有超时事项",
                            ContentColor = GlobalInfo.NoteFontColor
                        };
                        return;
                    }

                    // IndexOf gives -1 when the selection is not in the list. With i == 1 that
                    // selects the first item, and with any other value curIndex + 1 is 0, which
                    // also selects the first. Example: with 3 items, curIndex 2 and i = 2, the
                    // selection stays on the last item.
                    int curIndex = ExpireRemindItems.IndexOf(SelectExpireRemindItem);
                    if (i == 1)
                    {
                        if (curIndex <= 0)
                        {
                            SelectExpireRemindItem = ExpireRemindItems.FirstOrDefault();
                        }
                        else
                        {
                            SelectExpireRemindItem = ExpireRemindItems[curIndex - 1];
                        }
                    }
                    else
                    {
                        if (curIndex == ExpireRemindItems.Count - 1)
                        {
                            SelectExpireRemindItem = ExpireRemindItems.LastOrDefault();
                        }
                        else
                        {
                            SelectExpireRemindItem = ExpireRemindItems[curIndex + 1];
                        }
                    }
                }));
            }
            set
            {
                _changeExpireRemindItemCommand = value;
            }
        }

        private RelayCommand _completedExpireRemindCommand;
        /// <summary>
        /// 完成过期操作命令
        /// </summary>
        public RelayCommand CompletedExpireRemindCommand
        {
            get
            {
                return _completedExpireRemindCommand ?? (_completedExpireRemindCommand = new RelayCommand(() =>
                {
                    // The "no overdue items" entry and a null selection have nothing to complete,
                    // so the box just closes.
                    if (SelectExpireRemindItem == null || SelectExpireRemindItem.CId.IsEmpty())
                    {
                        IsShowExpireRemindBox = false;
                        return;
                    }
                    CompletedExpireRemindIsEnabled = false;
                    // RType 0 marks a personal note, completed through the local NoteService.
                    // Other values mark a team note, completed by a server call that uses the team
                    // id from RTypeId and the team's locally stored version number.
                    if (SelectExpireRemindItem.RType == 0)
                    {
                        new Task(() =>
                        {
                            ServiceResult result = NoteService.ContentInfoCompleted(SelectExpireRemindItem.CId, true);
                            // Results are applied on the UI thread because they change bound
                            // properties and the expired list. The list moves on only when the
                            // local service reports success.
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    ExpireRemindHandle();
                                }
                                CompletedExpireRemindIsEnabled = true;
                            });
                        }).Start();
                    }
                    else
                    {
                        new Task(() =>
                        {
                            ApiResult<NoteCompleteResult> apiResult = APIServices.TeamService.TeamNoteCompleteSave(new NoteCompletePost()
                            {
                                teamId = SelectExpireRemindItem.RTypeId.ToInt(),
                                contentId = SelectExpireRemindItem.CId,
                                version = TeamService.TeamVersionNumGet(SelectExpireRemindItem.RTypeId.ToInt())
                            });
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate()
                            {
                                CompletedExpireRemindIsEnabled = true;
                                // A non-200 code shows the server message and leaves the item in
                                // the box. The button has already been enabled again above.
                                if (apiResult.code != 200)
                                {
                                    MessageBoxMainInfo.Show(apiResult.msg, "提示");
                                    return;
                                }
                                // When the server reports the note completed, it is removed from
                                // the cached team reminder list, so the next InitRemindItems
                                // rebuild does not add it back. ExpireRemindHandle then runs for
                                // every 200 response, whatever isCompleted says.
                                if (apiResult.data.isCompleted == 1)
                                {
                                    //如果是即时团签
                                    var teamRemindNote = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == apiResult.data.cId).FirstOrDefault();
                                    if (teamRemindNote != null)
                                    {
                                        GlobalInfo.TempTeamRemindNoteList.Remove(teamRemindNote);
                                    }
                                }
                                ExpireRemindHandle();
                            });
                        }).Start();
                    }
                }));
            }
            set
            {
                _completedExpireRemindCommand = value;
            }
        }

        private RelayCommand _deleteExpireRemindCommand;
        /// <summary>
        /// 删除过期操作命令
        /// </summary>
        public RelayCommand DeleteExpireRemindCommand
        {
            get
            {
                return _deleteExpireRemindCommand ?? (_deleteExpireRemindCommand = new RelayCommand(() =>
                {
                    // Has the same guard as completion: with no real item selected, the box closes
                    // and nothing is deleted.
                    if (SelectExpireRemindItem == null || SelectExpireRemindItem.CId.IsEmpty())
                    {
                        IsShowExpireRemindBox = false;
                        return;
                    }

                    DeleteExpireRemindIsEnabled = false;
                    if (SelectExpireRemindItem.RType == 0)
                    {
                        //个签
                        new Task(() =>
                        {
                            ServiceResult result = NoteService.ContentInfoDelete(SelectExpireRemindItem.CId, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    ExpireRemindHandle();
                                }
                                DeleteExpireRemindIsEnabled = true;
                            });
                        }).Start();
                    }
                    else
                    {
                        //团签
                        new Task(() =>
                        {
                            // The local team version is read before the request so it can be
                            // compared with the version the server returns.
                            string teamVersion = TeamService.TeamVersionNumGet(SelectExpireRemindItem.RTypeId.ToInt());
                            ApiResult<NoteSaveResult> apiDeleteResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                            {
                                teamId = SelectExpireRemindItem.RTypeId.ToInt(),
                                version = teamVersion,
                                note = new NoteSavePostInfo()
                                {
                                    actionType = 3,
                                    cId = SelectExpireRemindItem.CId
                                }
                            });

                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                DeleteExpireRemindIsEnabled = true;
                                // The request counts as failed when the code is not 200 or the
                                // server did not save the note. The server message is shown and
                                // the item stays in the box.
                                if (apiDeleteResult.code != 200 || !apiDeleteResult.data.notesResult.isSave)
                                {
                                    MessageBoxMainInfo.Show(apiDeleteResult.msg, "提示");
                                    return;
                                }
                                if (apiDeleteResult.code == 200 && apiDeleteResult.data.notesResult.isSave)
                                {
                                    // The local version is advanced only when the server moved
                                    // exactly one step past it. Example: local "5", returned "6",
                                    // so "6" is stored. Returned "8" means other changes happened
                                    // in between, so the local value stays and the next
                                    // GetVersionNums poll finds the gap and runs TeamSync.
                                    if (apiDeleteResult.data.version.ToInt() - teamVersion.ToInt() == 1)
                                    {
                                        TeamService.TeamVersionNumSet(SelectExpireRemindItem.RTypeId.ToInt(), apiDeleteResult.data.version);
                                    }
                                    ExpireRemindHandle();
                                }
                            });

                        }).Start();
                    }
                }));
            }
            set
            {
                _deleteExpireRemindCommand = value;
            }
        }

        private RelayCommand<int> _delayExpireRemindCommand;

        /// <summary>
        /// 延时操作命令
        /// </summary>
        public RelayCommand<int> DelayExpireRemindCommand
        {
            get
            {
                return _delayExpireRemindCommand ?? (_delayExpireRemindCommand = new RelayCommand<int>((i) =>
                {
                    // With no real item selected, the drop-down is reset and the box closes.
                    if (SelectExpireRemindItem == null ||
                        SelectExpireRemindItem.CId.IsEmpty())
                    {
                        DelayExpireRemindItemIndex = 0;
                        IsShowExpireRemindBox = false;
                        return;
                    }

                    //wifi提醒无法延时
                    if (SelectExpireRemindItem.RemindRealDateTime == null)
                    {
                        DelayExpireRemindItemIndex = 0;
                        MessageBoxMainInfo.ShowDialog("wifi提醒无法延时","提示");
                        return;
                    }

                    // The delay target starts from the current time. A value below 1440 is a plain
                    // number of minutes from now. Larger values step from the stored reminder time
                    // in i-minute steps.
                    DateTime delayDate = DateTime.Now;
                    //个签延时
                    if (SelectExpireRemindItem.RType == 0)
                    {
                        ContentRemindInfo remindSetting = NoteService.ContentRemindInfoGetByCId(SelectExpireRemindItem.CId);
                        // Example: i = 30 at 10:00 gives 10:30.
                        if (i < 1440)
                        {
                            delayDate = delayDate.AddMinutes(i);
                        }
                        else
                        {
                            delayDate = remindSetting.RemindRealDateTime.Value;
                            //判断是否重复提醒
                            if (remindSetting.RemindCycleType == 0)
                            {
                                // A non-repeating reminder steps forward until it passes now.
                                // Example: i = 1440, stored time yesterday 09:00, now 10:00: one
                                // step gives today 09:00, which is still past, so a second step
                                // gives tomorrow 09:00.
                                while (delayDate < DateTime.Now)
                                {
                                    delayDate = delayDate.AddMinutes(i);
                                }
                            }
                            else
                            {
                                // A repeating reminder must land at least a day ahead, and its
                                // target must come before the next time returned by
                                // RemindDate.GetContentRemindRealDateTime. Otherwise a dialog
                                // refuses the delay and nothing is saved.
                                while (delayDate < DateTime.Now.AddDays(1))
                                {
                                    delayDate = delayDate.AddMinutes(i);
                                }
                                DateTime? remindRealDateTime = RemindDate.GetContentRemindRealDateTime(remindSetting);
                                if (delayDate >= remindRealDateTime)
                                {
                                    DelayExpireRemindItemIndex = 0;
                                    MessageBoxMainInfo.ShowDialog("延时时间不能超过下一次提醒的时间", "提示");
                                    return;
                                }
                            }
                        }

                        // The delay is stored as RemindDelayTime. The real time is unchanged, and
                        // InitRemindItems uses the delay instead once the real time has passed and
                        // the delay is still ahead.
                        remindSetting.RemindDelayTime = delayDate;
                        new Task(() =>
                        {
                            ServiceResult result = NoteService.ContentInfoRemindSave(remindSetting, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    ExpireRemindHandle();
                                }
                            });
                        }).Start();
                    }
                    else
                    {
                        // Team reminders are delayed from the cached team reminder list. If the
                        // note is no longer there, the item is handled as finished and dropped
                        // from the box.
                        ContentListTimeInfo note = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == SelectExpireRemindItem.CId).FirstOrDefault();
                        if (note == null)
                        {
                            DelayExpireRemindItemIndex = 0;
                            ExpireRemindHandle();
                            return;
                        }

                        if (i < 1440)
                        {
                            delayDate = delayDate.AddMinutes(i);
                        }
                        else
                        {
                            // Repeats the personal rule, but reads the note's string fields and
                            // converts them to dates.
                            delayDate = note.remindRealDateTime.ToDate();
                            //判断是否重复提醒
                            if (note.remindCycleType == 0)
                            {
                                while (delayDate < DateTime.Now)
                                {
                                    delayDate = delayDate.AddMinutes(i);
                                }
                            }
                            else
                            {
                                while (delayDate < DateTime.Now.AddDays(1))
                                {
                                    delayDate = delayDate.AddMinutes(i);
                                }

                                // Copies the team note's reminder fields into a ContentRemindInfo
                                // so RemindDate can compute the next occurrence the same way it
                                // does for personal notes.
                                ContentRemindInfo tempRemind = new ContentRemindInfo();
                                tempRemind.CId = note.cId;
                                tempRemind.RemindDateType = note.remindDateType;
                                tempRemind.RemindDateTime = note.remindDateTime.ToDateOrNull();
                                tempRemind.RemindEndTime = note.remindEndTime.ToDateOrNull();
                                tempRemind.ConnectWifiIds = note.connectWifiIds;
                                tempRemind.RemindRealDateTime = note.remindRealDateTime.ToDateOrNull();
                                tempRemind.RemindCycleType = note.remindCycleType;
                                tempRemind.RemindCycleInterval = note.remindCycleInterval;
                                tempRemind.RemindCycleSpecific = note.remindCycleSpecific;
                                DateTime? remindRealDateTime = RemindDate.GetContentRemindRealDateTime(tempRemind);
                                if (delayDate >= remindRealDateTime)
                                {
                                    DelayExpireRemindItemIndex = 0;
                                    MessageBoxMainInfo.ShowDialog("延时时间不能超过下一次提醒的时间", "提示");
                                    return;
                                }
                            }
                        }

                        // The cached note gets the new time before the request, so later rebuilds
                        // of the reminder lists use the delayed time.
                        note.remindRealDateTime = delayDate.ToString();
                        new Task(() =>
                        {
                            string teamVersion = TeamService.TeamVersionNumGet(SelectExpireRemindItem.RTypeId.ToInt());
                            ApiResult<NoteSaveResult> apiResult = APIServices.TeamService.TeamRemindDelay(new RemindDelayPost()
                            {
                                teamId = SelectExpireRemindItem.RTypeId.ToInt(),
                                cId = SelectExpireRemindItem.CId,
                                delayTime = delayDate.ToString(),
                                version = teamVersion
                            });

                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                DelayExpireRemindItemIndex = 0;
                                // Same success rule as the team delete: the code must be 200 and
                                // the note saved. Otherwise the server message is shown.
                                if (apiResult.code != 200 || !apiResult.data.notesResult.isSave)
                                {
                                    MessageBoxMainInfo.Show(apiResult.msg, "提示");
                                    return;
                                }
                                if (apiResult.code == 200 && apiResult.data.notesResult.isSave)
                                {
                                    // Same one-step rule as the team delete: the returned version
                                    // is stored only when it is exactly one more than the local
                                    // value read before the request.
                                    if (apiResult.data.version.ToInt() - teamVersion.ToInt() == 1)
                                    {
                                        TeamService.TeamVersionNumSet(SelectExpireRemindItem.RTypeId.ToInt(),
                                            apiResult.data.version);
                                    }
                                    ExpireRemindHandle();
                                }
                            });
                        }).Start();

                    }
                }));
            }
            set
            {
                _delayExpireRemindCommand = value;
            }
        }

        private RelayCommand<int> _moreExpireRemindCommand;
        /// <summary>
        /// 更多操作命令
        /// </summary>
        public RelayCommand<int> MoreExpireRemindCommand
        {
            get
            {
                return _moreExpireRemindCommand ?? (_moreExpireRemindCommand = new RelayCommand<int>((i) =>
                {
                    // With no real item selected, the drop-down is reset and the box closes.
                    if (SelectExpireRemindItem == null ||
                        SelectExpireRemindItem.CId.IsEmpty())
                    {
                        MoreExpireRemindItemIndex = 0;
                        IsShowExpireRemindBox = false;
                        return;
                    }
                    if (SelectExpireRemindItem.RType == 0)
                    {
                        //完成并删除
                        if (i == 1)
                        {
                            new Task(() =>
                            {
                                ServiceResult result = NoteService.ContentInfoCompletedAndDelete(SelectExpireRemindItem.CId, true);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (result.IsSuccess)
                                    {
                                        ExpireRemindHandle();
                                    }
                                });
                            }).Start();
                        }
                        else if (i == 2)
                        {
                            //删除提醒
                            new Task(() =>
                            {
                                ServiceResult result = NoteService.ContentInfoRemindDelete(SelectExpireRemindItem.CId, true);
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (result.IsSuccess)
                                    {
                                        ExpireRemindHandle();
                                    }
                                });
                            }).Start();
                        }
                    }
                    else
                    {
                        // Team reminders have no "more" actions. The drop-down is reset and a
                        // dialog says the action is not available.
                        MoreExpireRemindItemIndex = 0;
                        MessageBoxMainInfo.ShowDialog("团签提醒暂不支持该操作","提示");
                    }
                }));
            }
            set
            {
                _moreExpireRemindCommand = value;
            }
        }

        private RelayCommand _detailExpireRemindCommand;
        /// <summary>
        /// 查看过期操作命令
        /// </summary>
        public RelayCommand DetailExpireRemindCommand
        {
            get
            {
                return _detailExpireRemindCommand ?? (_detailExpireRemindCommand = new RelayCommand(() =>
                {
                    // Opening needs a real item. Unlike the other commands, this guard returns
                    // without closing the box.
                    if (SelectExpireRemindItem == null ||
                        SelectExpireRemindItem.CId.IsEmpty())
                    {
                        return;
                    }

                    Messenger.Default.Send("Open", "Main_DetailExpireRemind");

                    if (SelectExpireRemindItem.RType == 0)
                    {
                        // Personal notes are opened by asking the note panel to go to the CId.
                        Messenger.Default.Send(SelectExpireRemindItem.CId, VMMessageToken.Main_NotePanelGoItem);
                    }
                    else
                    {
                        //如果是当前团签页面
                        bool isTeamPageShown = false;
                        // Walks the page view-model chain (main page, then team main panel, then
                        // team note page, then the team id) to see whether this team's note page
                        // is already showing. If it is, the item can be opened directly.
                        if (CurMainPage.DataContext is MainPageViewModel)
                        {
                            MainPageViewModel mainPageVM = CurMainPage.DataContext as MainPageViewModel;
                            if (mainPageVM.CurMainPanel.DataContext is ALMEVIA.PC.ViewModel.Team.TeamMainPageViewModel)
                            {
                                var teamMainPageVM = mainPageVM.CurMainPanel.DataContext as ALMEVIA.PC.ViewModel.Team.TeamMainPageViewModel;
                                if (teamMainPageVM.CurPage.DataContext is ALMEVIA.PC.ViewModel.Team.TeamNotePageViewModel)
                                {
                                    if (teamMainPageVM.TeamDetailInfo.TeamId == SelectExpireRemindItem.RTypeId.ToInt())
                                    {
                                        isTeamPageShown = true;
                                        Messenger.Default.Send(SelectExpireRemindItem.CId
                                            , VMMessageToken.TeamNote_TeamNotePageGoItem(SelectExpireRemindItem.RTypeId.ToInt()));
                                    }
                                }
                            }
                        }

                        // Otherwise the team is selected and the team main panel is requested. The
                        // go-to-item message is sent after a 500 ms wait on a background task, so
                        // it arrives after the panel change has been handled.
                        if (!isTeamPageShown)
                        {
                            Messenger.Default.Send(SelectExpireRemindItem.RTypeId.ToInt(), VMMessageToken.Class_TeamSelectChange);
                            Messenger.Default.Send(string.Format("TeamMainPage|{0}", SelectExpireRemindItem.RTypeId.ToInt()), VMMessageToken.Main_MainPagePanelChange);
                            new Task(() =>
                            {
                                System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, 0, 500));
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    Messenger.Default.Send(SelectExpireRemindItem.CId
                                        , VMMessageToken.TeamNote_TeamNotePageGoItem(SelectExpireRemindItem.RTypeId.ToInt()));
                                });
                            }).Start();
                        }
                    }
                    // The box closes after any navigation has started.
                    IsShowExpireRemindBox = false;
                }));
            }
            set
            {
                _detailExpireRemindCommand = value;
            }
        }

        #endregion

        #region 成员
        /// <summary>
        /// 提醒数据定时器监视器
        /// </summary>
        private object remindLockObj = new object();

        /// <summary>
        /// 提醒数据定时器
        /// </summary>
        private DispatcherTimer remindDataTimer = new DispatcherTimer();
        /// <summary>
        /// Cursor of the last reminder popped by RemindDataTimerAction: its due time and its CId.
        /// Starting at construction time means reminders that were already due at start-up are not
        /// popped by the timer. They only appear in the expired list.
        /// </summary>
        private DateTime remindDataLastTime = DateTime.Now;
        private string remindDataLastCId = "";

        /// <summary>
        /// 关闭定时器
        /// </summary>
        private DispatcherTimer remindCloseTimer = new DispatcherTimer();

        /// <summary>
        /// 非常重要提醒定时器
        /// </summary>
        private Dictionary<string, System.Timers.Timer> remindImportantTimerDic = new Dictionary<string, Timer>();

        #endregion

        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        public MainViewModel()
        {
            // Must run first, on the UI thread, because every later CheckBeginInvokeOnUI in this
            // class depends on the dispatcher captured here.
            DispatcherHelper.Initialize();

            //初始化
            UserInfo = UserService.UserInfoGet();
            // Stored system settings, read once for the skin colour at start-up.
            SysSetInfo userSetting = UserService.SysSetInfoGet();

            //皮肤
            SkinColorChange(userSetting.NewSkinColor);
            // Passing 0 makes SkinOpacityChange load the opacity from the local config.
            SkinOpacityChange(0);

            //默认进入
            GlobalInfo.MainPage = new MainPage();
            // Start-up lock applies only when default locking is on and a password exists. Type 0
            // opens the lock page. Type 1 only sets IsLockTimeAxis and shows the main page,
            // without the panel messages that the lock command sends. Any other type leaves
            // CurMainPage unset.
            if (UserInfo.IsDefaultLockScreen && !UserInfo.LockScreenPassword.IsEmpty())
            {
                if (UserInfo.LockScreenType == 0)
                {
                    IsShowLockPage = true;
                    if (GlobalInfo.LockPage == null)
                    {
                        GlobalInfo.LockPage = new LockPage();
                    }
                    CurMainPage = GlobalInfo.LockPage;
                }
                else if (UserInfo.LockScreenType == 1)
                {
                    GlobalInfo.IsLockTimeAxis = true;
                    IsShowLockPage = false;
                    CurMainPage = GlobalInfo.MainPage;
                }
            }
            else
            {
                IsShowLockPage = false;
                CurMainPage = GlobalInfo.MainPage;
            }

            // The list starts empty and the selection starts on the "no overdue items" entry with
            // an empty CId. Commands and ExpireRemindHandle need both to be non-null before the
            // first InitRemindItems finishes.
            ExpireRemindItems = new ObservableCollection<RemindMsgViewModel>();
            SelectExpireRemindItem = new RemindMsgViewModel()
            {
                Title = "提醒",
                TitleColor = "#ffffff",
                Content = "当前没有超时事项",
                ContentColor = GlobalInfo.NoteFontColor
            };

            //注册各种消息事件
            Messenger.Default.Register<string>(this, VMMessageToken.Main_NotePanelReload, s =>
            {
                // Every note panel reload also rebuilds the reminder lists, so reminders follow
                // note edits.
                InitRemindItems();
            });
            Messenger.Default.Register<string>(this, VMMessageToken.User_UserInfoChange, s =>
            {
                UserInfo = UserService.UserInfoGet();
            });
            Messenger.Default.Register<string>(this, VMMessageToken.Main_SyncGetBegin, s =>
            {
                SyncGet(s);
            });

            Messenger.Default.Register<string>(this, VMMessageToken.Main_NoteMandatoryUpdate, s =>
            {
                // The message text is passed to Execute, but the command's action ignores it.
                NoteMandatoryUpdate.Execute(s);
            });

            Messenger.Default.Register<string>(this, VMMessageToken.Main_LockScreen, s =>
            {
                ShowLockPageCommand.Execute(s);
            });

            Messenger.Default.Register<string>(this, VMMessageToken.Main_UnLockScreen, s =>
            {
                //锁定页面隐藏 显示主界面
                if (GlobalInfo.MainPage == null)
                {
                    // Unlocking makes the main page current (creating it if needed) and clears
                    // LockPage, so the next type-0 lock builds a new lock page. Both lock flags
                    // are cleared.
                    GlobalInfo.MainPage = new MainPage();
                }
                CurMainPage = GlobalInfo.MainPage;

                GlobalInfo.LockPage = null;
                IsShowLockPage = false;
                GlobalInfo.IsLockTimeAxis = false;
            });

            Messenger.Default.Register<string>(this, VMMessageToken.Skin_SkinColorChange,
                s =>
            {
                SkinColorChange(s);
            });

            Messenger.Default.Register<double>(this, VMMessageToken.Skin_SkinOpacityChange, i =>
            {
                SkinOpacityChange(i);
            });

            Messenger.Default.Register<string>(this, VMMessageToken.Team_TeamListReload, s =>
            {
                TeamListChange();
            });

            Messenger.Default.Register<bool>(this, VMMessageToken.TeamRemind_TeamRemindReload, b =>
            {
                // True fetches the team reminders from the server and then rebuilds. False
                // rebuilds at once from the cached team list.
                if (b)
                {
                    InitTeamRemindItems();
                }
                else
                {
                    InitRemindItems();
                }
            });

            //第一次同步数据
            SyncGet("", true);

            //团队小点
            TeamListChange();

            //获取团即时提醒
            InitTeamRemindItems();

            //提醒数据定时器
            remindDataTimer.Tick += RemindDataTimerAction;
            // The 1-second interval must stay in step with the exact-second match in
            // RemindDataTimerAction. A longer interval would skip reminders.
            remindDataTimer.Interval = new TimeSpan(0, 0, 0, 1);
            // The first tick compares against remindDataLastTime, which was set when the object
            // was created.
            remindDataTimer.Start();

            //延时关闭窗体定时器
            remindCloseTimer.Tick += RemindCloseTimerAction;

            //拉取数据
            if (GlobalInfo.SyncGetTimer == null)
            {
                // The sync timer lives in GlobalInfo and outlives this object. The handler below
                // is added to it each time the constructor runs.
                GlobalInfo.SyncGetTimer = new DispatcherTimer();
            }
            GlobalInfo.SyncGetTimer.Tick += (s, e) =>
            {
                GetVersionNums();
            };
            // The ten-second interval pairs with the ten-second check at the start of
            // GetVersionNums.
            GlobalInfo.SyncGetTimer.Interval = new TimeSpan(0, 0, 0, 10);
            GlobalInfo.SyncGetTimer.Start();

        }

        #endregion

        #region 方法

        private void ExpireRemindHandle()
        {
            // The item is captured before the selection moves, because the rest of the method
            // works on this item, not on the new selection.
            RemindMsgViewModel expireRemindItem = SelectExpireRemindItem;
            // Moves the selection to the next item before the removal. When the handled item is
            // last, the selection stays on it.
            ChangeExpireRemindItemCommand.Execute(2);


            ExpireRemindItems.Remove(expireRemindItem);
            // The count is set by hand because Remove does not go through the ExpireRemindItems
            // setter.
            ExpireRemindCount = ExpireRemindItems.Count;

            // The box closes once no overdue items remain.
            if (ExpireRemindCount == 0)
            {
                IsShowExpireRemindBox = false;
            }
            //结束提醒
            if (remindImportantTimerDic.ContainsKey(expireRemindItem.CId))
            {
                // Stops and drops the repeat timer for this CId, so the important alert does not
                // fire again for an item that has been handled.
                Timer remindImportantTimer = remindImportantTimerDic[expireRemindItem.CId];
                if (remindImportantTimer != null)
                {
                    remindImportantTimer.Stop();
                    remindImportantTimer.Dispose();
                }
                remindImportantTimerDic.Remove(expireRemindItem.CId);
            }
            // Stops any reminder sound that is still playing.
            CMediaPlayer.stop();

            // Personal items reload their note panel and class. Team items trigger a team reminder
            // fetch, a team detail refresh and reloads of the team list and that team's note page.
            if (expireRemindItem.RType == 0)
            {
                Messenger.Default.Send(expireRemindItem.RTypeId, VMMessageToken.Main_NotePanelReload);
                Messenger.Default.Send(expireRemindItem.RTypeId, VMMessageToken.Class_ClassSingleChange);
            }
            else
            {
                Messenger.Default.Send(true, VMMessageToken.TeamRemind_TeamRemindReload);

                TeamService.TeamDetailInfoGetById(expireRemindItem.RTypeId.ToInt(), true);
                Messenger.Default.Send(expireRemindItem.RTypeId, VMMessageToken.Team_TeamListReload);
                Messenger.Default.Send(expireRemindItem.RTypeId, VMMessageToken.TeamNote_NotePageReload(expireRemindItem.RTypeId.ToInt()));
            }
        }

        private void InitRemindItems()
        {
            // Runs on a background task. The new collections are filled off the UI thread and are
            // only assigned to the bound properties inside the dispatcher call at the end.
            new Task(() =>
            {
                // Several messages can start rebuilds close together. The lock runs them one at a
                // time, so two rebuilds never change the important-timer dictionary together.
                lock (remindLockObj)
                {
                    //更新最新值
                    DelayExpireRemindItemIndex = 0;
                    MoreExpireRemindItemIndex = 0;

                    SysSetInfo userSetting = UserService.SysSetInfoGet();
                    ObservableCollection<RemindMsgViewModel> allRemindItems = new ObservableCollection<RemindMsgViewModel>();
                    ObservableCollection<RemindMsgViewModel> expireRemindItems = new ObservableCollection<RemindMsgViewModel>();
                    //个签
                    List<ContentInfo> contentList =
                        NoteService.ContentInfoListHasRemind(sortType: 0);
                    foreach (ContentInfo mnd in contentList)
                    {
                        ClassInfo classInfo = NoteService.ClassInfoGetById(mnd.ClassId);
                        // Personal notes whose class cannot be found are skipped.
                        if (classInfo == null)
                        {
                            continue;
                        }
                        RemindMsgViewModel remindMsgVm = new RemindMsgViewModel()
                            {
                                //基本数据
                                RType = 0,
                                RTypeId = classInfo.ClassId,
                                Title = classInfo.Name,
                                TitleColor = classInfo.BackColor,
                                CId = mnd.CId,

                                //备忘内容数据
                                Content = mnd.Content,
                                ContentColor = mnd.FontColor,

                                RemindRType = mnd.RemindSetting.RemindRType,
                                RemindRealDateTime = mnd.RemindSetting.RemindRealDateTime,
                                RemindNextDateTime = mnd.RemindSetting.RemindRealDateTime,
                                RemindWifiStatus = mnd.RemindSetting.RemindWifiStatus,
                                ImportantRemindInterval = userSetting.ImportantRemindInterval
                            };
                        // Once the real time has passed, a delay that is still ahead replaces both
                        // the real and next times. Example: due 09:00, delayed to 11:00, now
                        // 10:00: the item shows 11:00 and is not overdue until then. Comparisons
                        // with a null time are false, so an item without a time stays unchanged.
                        if (remindMsgVm.RemindRealDateTime < DateTime.Now)
                        {
                            if (mnd.RemindSetting.RemindDelayTime > DateTime.Now)
                            {
                                remindMsgVm.RemindRealDateTime = mnd.RemindSetting.RemindDelayTime;
                                remindMsgVm.RemindNextDateTime = mnd.RemindSetting.RemindDelayTime;
                            }
                        }

                        // A repeating reminder whose time has passed gets its next occurrence from
                        // RemindDate. A non-repeating one keeps its past time as the next time,
                        // which the timer's cursor has already passed.
                        if (remindMsgVm.RemindRealDateTime < DateTime.Now &&
                            mnd.RemindSetting.RemindCycleType > 0)
                        {
                            remindMsgVm.RemindNextDateTime = RemindDate.GetContentRemindRealDateTime(mnd.RemindSetting);
                        }
                        allRemindItems.Add(remindMsgVm);
                    }
                    // Team reminders come from the cached list filled by InitTeamRemindItems.
                    // Teams that are not stored locally are skipped.
                    if (GlobalInfo.TempTeamRemindNoteList != null)
                    {
                        foreach (var timeList in GlobalInfo.TempTeamRemindNoteList)
                        {
                            TeamDetailInfo team = TeamService.TeamDetailInfoGetById(timeList.teamId);
                            if (team == null)
                            {
                                continue;
                            }
                            // Team items always repeat important alerts every 60 minutes. Personal
                            // items use the user's ImportantRemindInterval setting.
                            RemindMsgViewModel remindMsgVm = new RemindMsgViewModel()
                            {
                                //基本数据
                                RType = 1,
                                RTypeId = timeList.teamId.ToString(),
                                Title = team.ShortName,
                                TitleColor = "#00A8FF",
                                CId = timeList.cId,

                                //备忘内容数据
                                Content = timeList.content,
                                ContentColor = timeList.fontColor.IsEmpty() ? GlobalInfo.NoteFontColor : timeList.fontColor,

                                RemindRType = timeList.remindRType,
                                RemindRealDateTime = timeList.remindRealDateTime.ToDateOrNull(),
                                RemindNextDateTime = timeList.remindRealDateTime.ToDateOrNull(),
                                RemindWifiStatus = timeList.remindWifiStatus,
                                ImportantRemindInterval = 60
                            };
                            // Uses the same delay rule as for personal notes, applied to the team
                            // note's string fields after conversion.
                            if (remindMsgVm.RemindRealDateTime < DateTime.Now)
                            {
                                if (timeList.remindDelayTime.ToDateOrNull() > DateTime.Now)
                                {
                                    remindMsgVm.RemindRealDateTime = timeList.remindDelayTime.ToDateOrNull();
                                    remindMsgVm.RemindNextDateTime = timeList.remindDelayTime.ToDateOrNull();
                                }
                            }

                            if (remindMsgVm.RemindRealDateTime < DateTime.Now &&
                                timeList.remindCycleType > 0)
                            {
                                // Builds a ContentRemindInfo from the team fields only so
                                // RemindDate can compute the next occurrence.
                                ContentRemindInfo tempRemind = new ContentRemindInfo();
                                tempRemind.CId = timeList.cId;
                                tempRemind.RemindDateType = timeList.remindDateType;
                                tempRemind.RemindDateTime = timeList.remindDateTime.ToDateOrNull();
                                tempRemind.RemindEndTime = timeList.remindEndTime.ToDateOrNull();
                                tempRemind.ConnectWifiIds = timeList.connectWifiIds;
                                tempRemind.RemindRealDateTime = timeList.remindRealDateTime.ToDateOrNull();
                                tempRemind.RemindCycleType = timeList.remindCycleType;
                                tempRemind.RemindCycleInterval = timeList.remindCycleInterval;
                                tempRemind.RemindCycleSpecific = timeList.remindCycleSpecific;
                                remindMsgVm.RemindNextDateTime = RemindDate.GetContentRemindRealDateTime(tempRemind);
                            }
                            allRemindItems.Add(remindMsgVm);
                        }
                    }

                    // Sorted by real time ascending. Null times compare lowest, so wifi-only items
                    // come first.
                    var allRemindItemList = allRemindItems.OrderBy(c => c.RemindRealDateTime).ToList();
                    allRemindItems.Clear();
                    foreach (var item in allRemindItemList)
                    {
                        allRemindItems.Add(item);
                        // An item is overdue when its time has passed or its wifi status is 1. A
                        // null time makes the first test false, so such items are overdue only
                        // through the wifi status.
                        if ((item.RemindRealDateTime < DateTime.Now) || item.RemindWifiStatus == 1)
                        {
                            expireRemindItems.Add(item);
                        }
                        // Each important reminder (RemindRType 1) gets one repeat timer per CId,
                        // created the first time it is seen and kept across rebuilds. Items that
                        // are no longer important lose theirs.
                        if (item.RemindRType == 1)
                        {
                            if (!remindImportantTimerDic.ContainsKey(item.CId))
                            {
                                Timer remindImportantTimer = new Timer();
                                // ImportantRemindInterval is in minutes. Example: 60 gives
                                // 1000*60*60 = 3,600,000 ms. System.Timers.Timer raises Elapsed
                                // on a thread-pool thread, so the action is handed to the UI thread.
                                remindImportantTimer.Interval = 1000 * 60 * item.ImportantRemindInterval;
                                // The lambda captures this item, so the timer always reports the
                                // CId it was created for.
                                remindImportantTimer.Elapsed += (s, e) =>
                                {
                                    DispatcherHelper.CheckBeginInvokeOnUI(() => RemindImportantTimerAction(s, e, item.CId));
                                };
                                remindImportantTimer.Start();
                                remindImportantTimerDic.Add(item.CId, remindImportantTimer);
                            }
                        }
                        else
                        {
                            if (remindImportantTimerDic.ContainsKey(item.CId))
                            {
                                Timer remindImportantTimer = remindImportantTimerDic[item.CId];
                                if (remindImportantTimer != null)
                                {
                                    remindImportantTimer.Stop();
                                    remindImportantTimer.Dispose();
                                }
                                remindImportantTimerDic.Remove(item.CId);
                            }
                        }
                    }

                    //remindImportantTimerDic清理已忽略掉的提醒
                    var allRemindImportantCIdList = allRemindItems.Where(c => c.RemindRType == 1).Select(c => c.CId).ToList();
                    // Timers whose CId no longer belongs to any important item in the new list are
                    // stopped and removed, which covers notes that were deleted or lost their
                    // reminder.
                    var timerImportantCIdList = remindImportantTimerDic.Keys.ToList();

                    var timerImportantCId = timerImportantCIdList.Except(allRemindImportantCIdList).ToList();
                    foreach (var cId in timerImportantCId)
                    {
                        if (remindImportantTimerDic.ContainsKey(cId))
                        {
                            Timer remindImportantTimer = remindImportantTimerDic[cId];
                            if (remindImportantTimer != null)
                            {
                                remindImportantTimer.Stop();
                                remindImportantTimer.Dispose();
                            }
                            remindImportantTimerDic.Remove(cId);
                        }
                    }

                    // Swaps in the new collections on the UI thread. Assigning ExpireRemindItems
                    // also updates ExpireRemindCount.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        AllRemindItems = allRemindItems;
                        ExpireRemindItems = expireRemindItems;
                        if (ExpireRemindItems != null && ExpireRemindItems.Count > 0)
                        {
                            // Keeps the selection on the same CId when it is still overdue.
                            // Otherwise the selection moves to the first overdue item, or to the
                            // "no overdue items" entry when the list is empty.
                            if (SelectExpireRemindItem != null)
                            {
                                var selectItem = ExpireRemindItems.Where(c => c.CId == SelectExpireRemindItem.CId).FirstOrDefault();
                                if (selectItem != null)
                                {
                                    SelectExpireRemindItem = selectItem;
                                }
                                else
                                {
                                    SelectExpireRemindItem = ExpireRemindItems.FirstOrDefault();
                                }
                            }
                            else
                            {
                                SelectExpireRemindItem = ExpireRemindItems.FirstOrDefault();
                            }
                        }
                        else
                        {
                            SelectExpireRemindItem = new RemindMsgViewModel()
                            {
                                Title = "提醒",
                                TitleColor = "#ffffff",
                                Content = "当前没有超时事项",
                                ContentColor = GlobalInfo.NoteFontColor
                            };
                        }
                    });
                }
            }).Start();
        }

        /// <summary>
        /// 获取团队即时提醒
        /// </summary>
        private void InitTeamRemindItems()
        {
            new Task(() =>
            {
                // On a 200 response with data, the cached team reminder list is replaced and the
                // reminder lists rebuilt. On any other response the old cache stays and no rebuild
                // runs.
                ApiResult<ContentListTimeResult> apiGetResult = APIServices.TeamService.ContentListTime(0, 1, 500);
                if (apiGetResult.code == 200 && apiGetResult.data.datas != null)
                {
                    GlobalInfo.TempTeamRemindNoteList = apiGetResult.data.datas;
                    InitRemindItems();
                }
            }).Start();
        }

        /// <summary>
        /// 更换皮肤颜色
        /// </summary>
        /// <param name="skinColor"></param>
        private void SkinColorChange(string skinColor)
        {
            App app = Application.Current as App;
            // An empty colour means "use the stored setting". SyncGet sends an empty string when
            // the synced skin setting changes, so this re-reads it.
            if (skinColor.IsEmpty())
            {
                skinColor = UserService.SysSetInfoGet().NewSkinColor;
            }
            app.ApplySkin(skinColor);
        }

        private void SkinOpacityChange(double skinOpacity)
        {
            // A zero opacity means "use the local config". The constructor passes 0 for that
            // reason.
            if (skinOpacity == 0)
            {
                skinOpacity = UserService.UserLocalConfigInfoGet().SkinOpacity;
            }
            SkinOpacity = skinOpacity;
        }

        /// <summary>
        /// 团队列表发生变化
        /// </summary>
        private void TeamListChange()
        {
            // The dot starts hidden and transparent. Any team with a non-zero NoteStatus shows it.
            // Status 1 gives blue and takes precedence over status 2, which gives red. If only
            // other non-zero statuses exist, the dot shows with the transparent colour.
            IsShowTeamDot = false;
            TeamDotColour = "Transparent";
            List<TeamDetailInfo> teamList = TeamService.TeamDetailInfoList();
            if (teamList.Where(c => c.NoteStatus != 0).Count() > 0)
            {
                IsShowTeamDot = true;

                if (teamList.Where(c => c.NoteStatus == 1).Count() > 0)
                {
                    TeamDotColour = GlobalInfo.TeamDotBlueColor;
                }
                else if (teamList.Where(c => c.NoteStatus == 2).Count() > 0)
                {
                    TeamDotColour = GlobalInfo.TeamDotRedColor;
                }
            }
        }

        /// <summary>
        /// 提醒数据定时器处理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RemindDataTimerAction(object sender, EventArgs e)
        {
            // Runs on the UI thread each second. The cursor is advanced to now before the search,
            // so when nothing is found the next tick looks only at reminders due after this one.
            DateTime dtNow = DateTime.Now;
            DateTime dtLast = remindDataLastTime;
            string lastCId = remindDataLastCId;
            remindDataLastTime = dtNow;
            remindDataLastCId = "";
            // With no reminders there is nothing to pop. The cursor has still moved to now.
            if (AllRemindItems == null || AllRemindItems.Count == 0)
            {
                return;
            }

            SysSetInfo userSetting = UserService.SysSetInfoGet();

            // Matches the reminders that fell due since the last one shown, so a delayed tick
            // still fires them; of those due together, one is shown per tick in time and CId
            // order.
            RemindMsgViewModel remindItem = AllRemindItems.Where(c => c.RemindNextDateTime != null
                && (c.RemindNextDateTime.Value > dtLast || c.RemindNextDateTime.Value == dtLast && string.CompareOrdinal(c.CId, lastCId) > 0)
                && c.RemindNextDateTime.Value <= dtNow).OrderBy(c => c.RemindNextDateTime).ThenBy(c => c.CId, StringComparer.Ordinal).FirstOrDefault();
            // A found item moves the cursor back to that item's due time and CId. Example: items
            // "a" and "b" both due at 10:00:00, last cursor 09:59:59: this tick pops "a" and
            // stores (10:00:00, "a"). The next tick still matches "b", because it has the same
            // time and a greater CId.
            if (remindItem != null)
            {
                remindDataLastTime = remindItem.RemindNextDateTime.Value;
                remindDataLastCId = remindItem.CId;
            }

            if (remindItem == null)
                return;

            // An item with empty content is not shown. The cursor has already moved past it, so
            // the timer will not pop it again.
            if (remindItem.Content.IsEmpty())
                return;

            // The due item becomes the selection and the box opens. The taskbar window gets the
            // item through the message below.
            SelectExpireRemindItem = remindItem;
            IsShowExpireRemindBox = true;

            //通知任务栏窗体显示提醒消息
            Messenger.Default.Send(SelectExpireRemindItem, VMMessageToken.RemindBox_HasNewRemindMsg);

            if (SelectExpireRemindItem.RType == 0)
            {
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.Main_NotePanelReload);
            }
            else
            {
                Messenger.Default.Send(true, VMMessageToken.TeamRemind_TeamRemindReload);

                TeamService.TeamDetailInfoGetById(SelectExpireRemindItem.RTypeId.ToInt(), true);
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.Team_TeamListReload);
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.TeamNote_NotePageReload(SelectExpireRemindItem.RTypeId.ToInt()));
            }

            // Sound plays only when the RemindTypes setting contains "2". The volume setting is
            // divided by 100, so 80 becomes 0.8.
            if (userSetting.RemindTypes.Contains("2"))
            {
                CMediaPlayer.play(RemindHelp.RemindSoundLocalPath(userSetting.RemindSoundName),
                    userSetting.RemindSoundVolume / 100.0,
                    userSetting.RemindSoundKeepSecond);
            }

            // A positive keep time starts the close timer, which hides the box and stops the sound
            // after that many seconds. With 0 the box stays open.
            if (userSetting.RemindKeepSecond > 0)
            {
                remindCloseTimer.Interval = new TimeSpan(0, 0, 0, userSetting.RemindKeepSecond);
                remindCloseTimer.Start();
            }
        }

        /// <summary>
        /// 重要提示定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void RemindImportantTimerAction(object sender, EventArgs e, string cId)
        {
            // Called on the UI thread from a System.Timers.Timer for important reminders. It only
            // re-alerts items that are still in the expired list.
            RemindMsgViewModel remindItem = ExpireRemindItems.Where(c => c.CId == cId && c.RemindRType == 1).FirstOrDefault();

            if (remindItem == null)
                return;

            if (remindItem.Content.IsEmpty())
                return;

            // Settings are read at alert time, so sound and keep time follow the latest saved
            // values.
            SysSetInfo userSetting = UserService.SysSetInfoGet();

            SelectExpireRemindItem = remindItem;
            IsShowExpireRemindBox = true;

            //通知任务栏窗体显示提醒消息
            Messenger.Default.Send(SelectExpireRemindItem, VMMessageToken.RemindBox_HasNewRemindMsg);

            // Sends the same reload messages as the one-second timer, chosen by RType.
            if (SelectExpireRemindItem.RType == 0)
            {
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.Main_NotePanelReload);
            }
            else
            {
                Messenger.Default.Send(true, VMMessageToken.TeamRemind_TeamRemindReload);

                TeamService.TeamDetailInfoGetById(SelectExpireRemindItem.RTypeId.ToInt(), true);
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.Team_TeamListReload);
                Messenger.Default.Send(SelectExpireRemindItem.RTypeId, VMMessageToken.TeamNote_NotePageReload(SelectExpireRemindItem.RTypeId.ToInt()));
            }

            if (userSetting.RemindTypes.Contains("2"))
            {
                CMediaPlayer.play(RemindHelp.RemindSoundLocalPath(userSetting.RemindSoundName),
                    userSetting.RemindSoundVolume / 100.0,
                    userSetting.RemindSoundKeepSecond);
            }

            //提醒消息关闭定时器
            if (userSetting.RemindKeepSecond > 0)
            {
                // Stop before Start restarts the countdown, so the box stays open the full keep
                // time after this latest alert.
                remindCloseTimer.Stop();
                remindCloseTimer.Interval = new TimeSpan(0, 0, 0, userSetting.RemindKeepSecond);
                remindCloseTimer.Start();
            }
        }

        public void RemindCloseTimerAction(object sender, EventArgs e)
        {
            // Closes the box, stops the sound and stops this timer, so it fires once each time it
            // is started.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IsShowExpireRemindBox = false;
                CMediaPlayer.stop();
                remindCloseTimer.Stop();
            });
        }

        /// <summary>
        /// The first call shows the loading screen. A call with msg "LoadingEnd" (sent by
        /// NoteMandatoryUpdate) closes it at the end. Other calls leave the loading screen alone.
        /// </summary>
        private void SyncGet(string msg = "", bool isFirst = false)
        {
            //第一次同步数据，应该是初始化同步
            if (isFirst)
            {
                Messenger.Default.Send("初始化", VMMessageToken.Main_LoadingBegin);
            }
            //正在运行
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Status 2 marks the sync button as running, and the end paths set it back to 0.
                Messenger.Default.Send(2, VMMessageToken.Main_ButtonSyncStatus);
            });
            // Ends the sync button and the loading screen when the pull fails or throws.
            Action syncFailedEnd = () =>
            {
                Messenger.Default.Send(string.Empty, VMMessageToken.Main_SyncGetEnd);
                Messenger.Default.Send(0, VMMessageToken.Main_ButtonSyncStatus);
                if (isFirst || msg == "LoadingEnd")
                    Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
            };
            new Task(() =>
            {
                try
                {
                    // The pull runs on the background task. Its result is applied on the UI thread
                    // because the handling sends messages that change bound views.
                    ApiResult<NoteSyncGetResult> result = NoteService.NoteSyncGet();

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // On failure only the end messages are sent; the main window stops the
                        // sync button and the loading screen on them.
                        if (result.code != 200)
                        {
                            syncFailedEnd();
                            return;
                        }

                        // Each part of the result triggers only the reloads it needs: class list,
                        // note panel, user info, or skin and system settings.
                        if (result.data.syncClassResult.count > 0)
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.Class_ClassListReload);
                        }
                        if (result.data.syncContentResult.count > 0)
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.Main_NotePanelReload);
                        }
                        if (result.data.syncUserInfoResult.isChange)
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.User_UserInfoChange);
                        }
                        //皮肤改变
                        if (result.data.syncUserSetResult.isChange)
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.Skin_SkinColorChange);
                            Messenger.Default.Send(string.Empty, VMMessageToken.User_SysSetInfoChange);
                        }

                        //同步日志
                        if (result.data.syncClearDataResult.isClearAllTimeAxis)
                        {
                            // When the server cleared all time-axis data, both time-log views
                            // reload from the server.
                            Messenger.Default.Send("Reload", "NoteTimeLogPage_NoteTimeAxis_LoadDataFromServer");
                            Messenger.Default.Send("Reload",
                                "NoteTimeLogPage_NoteCompleted_LoadDataFromServer");
                        }

                        //还原快照
                        if (result.data.SnapshotRestoreResult != null)
                        {
                            // A restored snapshot with a date runs the full forced update: local
                            // note data is wiped, the version is reset, and this method runs again
                            // with "LoadingEnd".
                            if (!result.data.SnapshotRestoreResult.snapshotDate.IsEmpty())
                            {
                                NoteMandatoryUpdate.Execute(null);
                            }
                        }

                        if (result.data.syncContentLogDelResult != null)
                        {
                            if (result.data.syncContentLogDelResult.count > 0 &&
                                result.data.syncContentLogDelResult.datas != null)
                            {
                                // Deleted log entries of type 1 reload the completed view. Only
                                // when none are type 1 do type 2 entries reload the time-axis
                                // view, so at most one view reloads.
                                if (result.data.syncContentLogDelResult.datas.Where(c => c.delType == 1).Count() > 0)
                                {
                                    Messenger.Default.Send("Reload",
                                        "NoteTimeLogPage_NoteCompleted_LoadDataFromServer");
                                }
                                else if (result.data.syncContentLogDelResult.datas.Where(c => c.delType == 2).Count() > 0)
                                {
                                    Messenger.Default.Send("Reload",
                                        "NoteTimeLogPage_NoteTimeAxis_LoadDataFromServer");
                                }
                            }
                        }

                        //团队相关
                        if (result.data.syncUserTeamResult != null && result.data.syncUserTeamResult.count > 0)
                        {
                            // Teams reported with actionType 2 are deleted locally. The team list
                            // is then fetched from the server, reloaded in the view, and the team
                            // reminders fetched again.
                            foreach (var user in result.data.syncUserTeamResult.datas)
                            {
                                if (user.actionType == 2)
                                {
                                    TeamService.TeamDetailInfoDelete(user.teamId);
                                }
                            }
                            //刷新列表
                            TeamService.TeamDetailInfoListFromServer();
                            Messenger.Default.Send("all", VMMessageToken.Team_TeamListReload);
                            InitTeamRemindItems();
                        }

                        // A successful pull ends the same way as a failure: the sync end message
                        // and the idle button status, plus the loading-screen end under the same
                        // condition.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_SyncGetEnd);
                        Messenger.Default.Send(0, VMMessageToken.Main_ButtonSyncStatus);
                        if (isFirst || msg == "LoadingEnd")
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and the same end messages are sent, so the button and
                    // the loading screen do not stay in their running state.
                    LogHelp.Error("SyncGet", ex.ToString());
                    DispatcherHelper.CheckBeginInvokeOnUI(syncFailedEnd);
                }
            }).Start();
        }

        /// <summary>
        /// 单个团队拉取数据
        /// </summary>
        /// <param name="teamId"></param>
        private void TeamSync(int teamId)
        {
            // Pulls changes for one team on a background task, starting from the locally stored
            // team version.
            new Task(() =>
            {
                try
                {
                    var teamSyncResult = APIServices.TeamService.TeamSync(new TeamSyncPost()
                    {
                        teamId = teamId,
                        version = TeamService.TeamVersionNumGet(teamId)
                    });
                    // A failed request returns before the version is stored, so the next
                    // GetVersionNums poll still sees the gap and retries.
                    if (teamSyncResult.code != 200)
                    {
                        return;
                    }
                    TeamDetailInfo teamDetail = TeamService.TeamDetailInfoGetById(teamId);
                    if (teamSyncResult.data.syncUserResult.count > 0)
                    {
                        //签写发生变化
                        Messenger.Default.Send(teamId.ToString(), VMMessageToken.TeamNote_NotePageReload(teamId));
                        foreach (TeamSync_User_Result_Info user in teamSyncResult.data.syncUserResult.datas)
                        {
                            // Only entries for the current user matter. ActionType 1 fetches the
                            // team list from the server, and actionType 2 deletes the team
                            // locally. Both reload the team list and the team reminders. Any other
                            // entry with a changed user state is saved to the stored team.
                            if (user.userId == GlobalInfo.UserId)
                            {
                                //被邀请
                                if (user.actionType == 1)
                                {
                                    TeamService.TeamDetailInfoListFromServer();

                                    //刷新列表
                                    Messenger.Default.Send(teamId.ToString(), VMMessageToken.Team_TeamListReload);

                                    //获取团队所有即时
                                    InitTeamRemindItems();
                                }
                                //被移交，删除团队
                                else if (user.actionType == 2)
                                {
                                    TeamService.TeamDetailInfoDelete(teamId);

                                    //刷新列表
                                    Messenger.Default.Send(teamId.ToString(), VMMessageToken.Team_TeamListReload);

                                    //获取团队所有即时
                                    InitTeamRemindItems();
                                }
                                //状态发生变更
                                else if (user.detail != null && user.detail.userState != teamDetail.MyUserState)
                                {
                                    teamDetail.MyUserState = user.detail.userState;
                                    TeamService.TeamDetailInfoSave(teamDetail);
                                }
                            }
                        }
                    }

                    //团队信息发生变化
                    if (teamSyncResult.data.syncInfoResult.isChange)
                    {
                        //保存团队信息
                        TeamDetailInfo curTeam =
                            TeamService.ApiModelToTeamDetailInfo(teamSyncResult.data.syncInfoResult.detail);
                        // The detail from the server replaces the stored team, but keeps the local
                        // MyUserState so the current user's state is not lost.
                        curTeam.MyUserState = teamDetail.MyUserState;
                        TeamService.TeamDetailInfoSave(curTeam);

                        //列表头像及团队信息发生变化
                        Messenger.Default.Send(teamId.ToString(), VMMessageToken.Team_TeamListReload);
                    }

                    // Note changes refresh the team detail when team info did not already change,
                    // then fetch team reminders again and reload the team's note page. The server
                    // version is stored last.
                    if (teamSyncResult.data.syncNoteResult.count > 0)
                    {
                        //团队信息未发生改变
                        if (!teamSyncResult.data.syncInfoResult.isChange)
                        {
                            //保存团队信息
                            TeamService.TeamDetailInfoGetById(teamId, true);

                            //签写列表团队团队信息相关字段发生改变
                            Messenger.Default.Send(teamId.ToString(), VMMessageToken.Team_TeamListReload);
                        }

                        //刷新即时提醒
                        InitTeamRemindItems();
                        Messenger.Default.Send(teamId.ToString(), VMMessageToken.TeamNote_NotePageReload(teamId));
                    }

                    //更新本地最后同步数据版本
                    TeamService.TeamVersionNumSet(teamId, teamSyncResult.data.version);
                }
                catch (Exception ex)
                {
                    LogHelp.Error("TeamSync", ex.ToString());
                }
            }).Start();
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        private void GetVersionNums()
        {
            // Skips the poll when the last sync was under ten seconds ago. That matches the timer
            // interval, so a recent pull suppresses the next tick.
            DateTime lastDt = UserService.LastSyncDateGet();
            if ((DateTime.Now - lastDt).TotalSeconds < 10)
            {
                return;
            }

            new Task(() =>
            {
                try
                {
                    ApiResult<VersionNumsResult> result = APIServices.UserService.VersionNums();
                    if (result.code == 200)
                    {
                        string userVersion = UserService.UserVersionNumGet();
                        VersionNumsResult userVersionInfo = result.data;
                        // A different user version starts a full SyncGet.
                        if (userVersionInfo.userVersion != userVersion)
                        {
                            SyncGet();
                        }

                        //保存团队新的版本号
                        if (result.data.teamVersions != null && result.data.teamVersions.Count > 0)
                        {
                            foreach (UserTeamVersionInfo teamVersionInfo in result.data.teamVersions)
                            {
                                string teamVersion = TeamService.TeamVersionNumGet(teamVersionInfo.teamId);
                                // A team with no usable local version ("", "0" or "1") takes the
                                // server version as its own, so the comparison below finds no
                                // difference and no TeamSync runs for it on this poll.
                                if (teamVersion.IsEmpty() || teamVersion == "0" || teamVersion == "1")
                                {
                                    //以服务器版本号为准
                                    teamVersion = teamVersionInfo.teamVersion;
                                    TeamService.TeamVersionNumSet(teamVersionInfo.teamId, teamVersion);
                                }

                                // Any other difference starts TeamSync for that team. TeamSync
                                // stores the new version once it succeeds.
                                if (teamVersion != teamVersionInfo.teamVersion)
                                {
                                    TeamSync(teamVersionInfo.teamId);
                                }
                            }
                        }

                        // The success message is sent on the UI thread after any SyncGet or
                        // TeamSync tasks have been started, without waiting for them to finish.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Messenger.Default.Send(string.Empty, VMMessageToken.ApiResult_SyncSuccessResult);
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelp.Error("GetVersionNums", ex.ToString());
                }
            }).Start();
        }
        #endregion
    }
}
