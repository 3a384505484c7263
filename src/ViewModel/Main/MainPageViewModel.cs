/*
 * Drives the main window's content area by keeping one current Page and swapping it in answer to
 * panel-change messages. It also shows short-lived error and team-arrears boxes. The note,
 * time-log and search pages are created on first use and then reused, while a team page is built
 * fresh each time after its status is checked. Most state changes arrive through messenger
 * registrations made in the constructor, so other view models switch panels or raise errors by
 * sending on the matching tokens. Commands are created lazily on first read and cached in their
 * backing fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.Models.Team;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Main;
using ALMEVIA.PC.Views.Settings;
using ALMEVIA.PC.Views.Team;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 程序主页
    /// </summary>
    public class MainPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The page the view shows; switching replaces this reference, so the cached page objects
        /// below are shown again rather than rebuilt.
        /// </summary>
        private Page _curMainPanel;
        private UserInfo _userInfo;
        /// <summary>
        /// Cached page instances; each is null until first requested, except NotePanel, which the
        /// constructor creates as the start page.
        /// </summary>
        private NotePanel NotePanel;
        private NoteTimeLogPage NoteTimeLogPage;
        private NoteSearchPanel NoteSearchPanel;
        private bool _isShowErrorBox;
        private string _errorBoxMsg;
        private RelayCommand _closeErrorBoxCommand;
        private RelayCommand _showSettingsWindowCommand;
        private bool _isShowTeamArrearsBox;
        private RelayCommand _closeTeamArrearsBoxCommand;
        private RelayCommand _teamRechargeCommand;

        public MainPageViewModel()
        {

            UserInfo = UserService.UserInfoGet();
            // The note panel is the start page, so it is built eagerly and stored in the same
            // field that MainPagePanelChange reuses.
            NotePanel = new NotePanel();
            CurMainPanel = NotePanel;

            Messenger.Default.Register<string>(this, VMMessageToken.User_UserInfoChange, s =>
            {
                UserInfo = UserService.UserInfoGet();
            });

            // Payloads are panel names such as "NotePanel" or, for a team, "TeamMainPage|"
            // followed by the team id.
            Messenger.Default.Register<string>(this, VMMessageToken.Main_MainPagePanelChange, s =>
            {
                MainPagePanelChange(s);
            });

            Messenger.Default.Register<VMMessageToken.ApiResultMsg>(this, VMMessageToken.ApiResult_ErrorResult, ApiResult_Error);
            // A successful sync clears any sync error box shown by ApiResult_Error.
            Messenger.Default.Register<string>(this, VMMessageToken.ApiResult_SyncSuccessResult, s =>
            {
                CloseErrorBoxCommand.Execute(null);
            });

            // True shows the arrears box and starts a one-shot 3-second timer that hides it again;
            // false just hides it.
            Messenger.Default.Register<bool>(this, VMMessageToken.TeamMain_TeamShowArrearsBox, b =>
            {
                IsShowTeamArrearsBox = b;
                if (b)
                {
                    // A new timer is made per message and stops itself after its first tick, so
                    // two quick true messages give two timers, and the first to fire hides the
                    // box.
                    DispatcherTimer timer = new DispatcherTimer();
                    timer.Interval = new TimeSpan(0, 0, 0, 3);
                    timer.Tick += (s, e) =>
                    {
                        IsShowTeamArrearsBox = false;
                        timer.Stop();
                    };
                    timer.Start();
                }
            });
        }

        /// <summary>
        /// 用户信息
        /// </summary>
        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                RaisePropertyChanged(() => UserInfo);
            }
        }

        /// <summary>
        /// 主面板
        /// </summary>
        public Page CurMainPanel
        {
            get { return _curMainPanel; }
            set
            {
                _curMainPanel = value;
                RaisePropertyChanged(() => CurMainPanel);
            }
        }

        /// <summary>
        /// Starts true because the note panel, which is the start page, shows the line.
        /// </summary>
        private bool _isShowLine = true;
        /// <summary>
        /// 是否显示标题栏分隔线
        /// </summary>
        public bool IsShowLine
        {
            get { return _isShowLine; }
            set
            {
                _isShowLine = value;
                RaisePropertyChanged(() => IsShowLine);
            }
        }

        /// <summary>
        /// 是否展示错误信息框
        /// </summary>
        public bool IsShowErrorBox
        {
            get { return _isShowErrorBox; }
            set
            {
                _isShowErrorBox = value;
                RaisePropertyChanged(() => IsShowErrorBox);
            }
        }

        /// <summary>
        /// 错误消息框显示的内容
        /// </summary>
        public string ErrorBoxMsg
        {
            get { return _errorBoxMsg; }
            set
            {
                _errorBoxMsg = value;
                RaisePropertyChanged(() => ErrorBoxMsg);
            }
        }

        /// <summary>
        /// 关闭错误框指令
        /// </summary>
        public RelayCommand CloseErrorBoxCommand
        {
            get
            {
                return _closeErrorBoxCommand ?? (_closeErrorBoxCommand = new RelayCommand(() =>
                {
                    IsShowErrorBox = false;
                    // Closing also resets the message to the normal-status text, so no stale error
                    // stays in ErrorBoxMsg.
                    ErrorBoxMsg = "状态正常";
                }));
            }
            set { _closeErrorBoxCommand = value; }
        }

        /// <summary>
        /// 显示设置页面指令
        /// </summary>
        public RelayCommand ShowSettingsWindowCommand
        {
            get
            {
                return _showSettingsWindowCommand ?? (_showSettingsWindowCommand = new RelayCommand(() =>
                {
                    // Reuses the window held in GlobalInfo.SettingsWindow: a new one is created
                    // and shown only when that field is null; otherwise the existing window is
                    // brought forward.
                    if (GlobalInfo.SettingsWindow == null)
                    {
                        GlobalInfo.SettingsWindow = new SettingsWindow();
                        GlobalInfo.SettingsWindow.Show();
                    }
                    else
                    {
                        GlobalInfo.SettingsWindow.Activate();
                    }
                }));
            }
            set { _showSettingsWindowCommand = value; }
        }

        /// <summary>
        /// 是否展示团签欠费提示框
        /// </summary>
        public bool IsShowTeamArrearsBox
        {
            get { return _isShowTeamArrearsBox; }
            set
            {
                _isShowTeamArrearsBox = value;
                RaisePropertyChanged(() => IsShowTeamArrearsBox);
            }
        }
        /// <summary>
        /// 关闭团签欠费提示
        /// </summary>
        public RelayCommand CloseTeamArrearsBoxCommand
        {
            get
            {
                return _closeTeamArrearsBoxCommand ?? (_closeTeamArrearsBoxCommand = new RelayCommand(() =>
                {
                    IsShowTeamArrearsBox = false;
                }));
            }
            set { _closeTeamArrearsBoxCommand = value; }
        }
        /// <summary>
        /// 团签充值指令
        /// </summary>
        public RelayCommand TeamRechargeCommand
        {
            get
            {
                return _teamRechargeCommand ?? (_teamRechargeCommand = new RelayCommand(() =>
               {
                   // Opens, through the shell, the account web address that
                   // StrHelp.WebJumpUrlByAccount builds from an empty string.
                   System.Diagnostics.Process.Start(StrHelp.WebJumpUrlByAccount(""));
               }));
            }
            set { _teamRechargeCommand = value; }
        }

        /// <summary>
        /// 主流程页面切换
        /// </summary>
        /// <param name="name"></param>
        private void MainPagePanelChange(string name)
        {
            // Moving to any non-team panel sends false on the arrears token, which this class's
            // own handler receives and uses to hide the box.
            if (!name.Contains("TeamMainPage"))
            {
                Messenger.Default.Send(false, VMMessageToken.TeamMain_TeamShowArrearsBox);
            }

            // Exact names are tested before the Contains checks. So "NoteSearchPanel" goes to the
            // search page, while names that merely contain "NoteSearchPanel_History" go to the
            // time-log page.
            if (name == "NotePanel")
            {
                if (NotePanel == null)
                {
                    NotePanel = new NotePanel();
                }
                CurMainPanel = NotePanel;
                IsShowLine = true;
            }
            else if (name == "NoteTimeLogPage")
            {
                if (NoteTimeLogPage == null)
                {
                    NoteTimeLogPage = new NoteTimeLogPage();
                }
                CurMainPanel = NoteTimeLogPage;
                // The time-log page hides the title-bar line; the note and search panels show it.
                IsShowLine = false;
                // When returning to a cached time-log page, its view model's current sub-panel
                // name is sent again as a panel-change message. Any name other than the axis or
                // completed panel falls back to "NoteTimePanel".
                if (NoteTimeLogPage.DataContext is NoteTimeLogPageViewModel)
                {
                    var vm = NoteTimeLogPage.DataContext as NoteTimeLogPageViewModel;
                    if (vm.CurPanelName == "NoteTimeAxisPanel")
                    {
                        Messenger.Default.Send<string>("NoteTimeAxisPanel", VMMessageToken.NoteTimeLogPage_PanelChange);
                    }
                    else if (vm.CurPanelName == "NoteCompletedPanel")
                    {
                        Messenger.Default.Send<string>("NoteCompletedPanel", VMMessageToken.NoteTimeLogPage_PanelChange);
                    }
                    else
                    {
                        Messenger.Default.Send<string>("NoteTimePanel", VMMessageToken.NoteTimeLogPage_PanelChange);
                    }
                }
            }
            else if (name == "NoteSearchPanel")
            {
                if (NoteSearchPanel == null)
                {
                    NoteSearchPanel = new NoteSearchPanel();
                }
                CurMainPanel = NoteSearchPanel;
                IsShowLine = true;
            }
            else if (name.Contains("NoteSearchPanel_History"))
            {
                if (NoteTimeLogPage == null)
                {
                    NoteTimeLogPage = new NoteTimeLogPage();
                }
                CurMainPanel = NoteTimeLogPage;
                IsShowLine = false;
                // Search history always opens the time-axis sub-panel, whatever was shown there
                // before.
                Messenger.Default.Send<string>("NoteTimeAxisPanel", VMMessageToken.NoteTimeLogPage_PanelChange);
            }
            else if (name.Contains("TeamMainPage"))
            {
                // The team id follows the first '|': "TeamMainPage|42" gives "42", which ToInt
                // turns into 42 for both the lookup and the new page.
                var tId = name.Split('|')[1];
                var teamDetailInfo = TeamService.TeamDetailInfoGetById(tId.ToInt(), false);
                // Status 1 and status 2 each show a message box and return, leaving the current
                // panel unchanged; any other status opens the team page.
                if (teamDetailInfo.Status == 1)
                {
                    MessageBoxMainInfo.Show("该团签已被冻结！", "提示");
                    return;
                }
                if (teamDetailInfo.Status == 2)
                {
                    MessageBoxMainInfo.Show("该团签已解散！", "提示");
                    return;
                }
                // Unlike the other panels, the team page is not cached: each request builds a new
                // one for the given id.
                CurMainPanel = new ALMEVIA.PC.Views.Team.TeamMainPage(tId.ToInt());
            }
        }

        /// <summary>
        /// API请求错误信息处理
        /// </summary>
        /// <param name="apiResultMsg"></param>
        private void ApiResult_Error(VMMessageToken.ApiResultMsg apiResultMsg)
        {
            // Only errors from the note-sync or version-number calls are shown; this handler
            // ignores errors from other URLs.
            if (apiResultMsg.ApiUrl.Contains("note/sync") || apiResultMsg.ApiUrl.Contains("user/versionNums"))
            {
                IsShowErrorBox = true;
                ErrorBoxMsg = apiResultMsg.Msg;
                // The sync-button status message, with the value 3, is sent on the UI thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    Messenger.Default.Send<int>(3, VMMessageToken.Main_ButtonSyncStatus);
                });
            }
        }
    }
}
