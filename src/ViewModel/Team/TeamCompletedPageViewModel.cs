/*
 * Shows one team's completed work items as a list, filtered by time range and member and fetched
 * from the team service page by page. The constructor fills both filter dictionaries, starts a
 * background fetch of the team's members, and starts the first list load. DataFilterCommand
 * restarts at page one. DataMoreCommand, which a messenger message keyed by team id can also
 * trigger, moves to the next page and passes the last row's TId as indexId. LoadTeamCompletedItems
 * queries on a Task, converts each result with ConvertToVM, then on the UI thread either replaces
 * or appends to the list and hides the more button after a short page. The page counter and
 * IsShowMoreBtn are shared by the commands and the loader, and each row view model offers copy and
 * single-item log commands.
 */
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Services;
using UserService = ALMEVIA.PC.Services.UserService;
using TeamService = ALMEVIA.PC.APIServices.TeamService;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views;
using ALMEVIA.PC.Views.Team;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ALMEVIA.PC.ViewModel.Team
{
    public class TeamCompletedPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor and read by the member query, every list query, each row's
        /// TeamId and the more-message token, so one page only reacts to messages for its own team.
        /// </summary>
        private int _teamId;

        /// <summary>
        /// 1-based page sent to the API; page 1 makes the loader replace the whole list, any higher
        /// page appends to it. DataFilterCommand resets it to 1 and DataMoreCommand increments it.
        /// </summary>
        private int _dataPage = 1;

        /// <summary>
        /// Read from system settings at construction and again on each settings-change message, so
        /// bound note text follows the font-size setting.
        /// </summary>
        private int _noteFontSize;

        public int NoteFontSize
        {
            get
            {
                return _noteFontSize;
            }
            set
            {
                _noteFontSize = value;
                RaisePropertyChanged(() => NoteFontSize);
            }
        }

        /// <summary>
        /// Keys are the exact searchTime values sent to the API. The dictionary is filled once and
        /// never raises a change, so replacing it later would not reach the view.
        /// </summary>
        public Dictionary<int, string> TimeTypeItems { get; set; }

        private Dictionary<int, string> _teamUserItems;
        /// <summary>
        /// Keys are user ids sent as userId. Key 0 is the all-members entry and matches the default
        /// SelectedUserId, so queries use 0 until a member is picked.
        /// </summary>
        public Dictionary<int, string> TeamUserItems { get => _teamUserItems; set { _teamUserItems = value; RaisePropertyChanged(() => TeamUserItems); } }

        /// <summary>
        /// Defaults to 0, the key of the all-time entry, so the first load is unfiltered by time.
        /// </summary>
        private int _selectedTimeType;

        /// <summary>
        /// 所选时间类型
        /// </summary>
        public int SelectedTimeType
        {
            get
            {
                return _selectedTimeType;
            }
            set
            {
                _selectedTimeType = value;
                RaisePropertyChanged(() => SelectedTimeType);
            }
        }

        private int _selectedUserId;

        /// <summary>
        /// 所选用户ID
        /// </summary>
        public int SelectedUserId
        {
            get
            {
                return _selectedUserId;
            }
            set
            {
                _selectedUserId = value;
                RaisePropertyChanged(() => SelectedUserId);
            }
        }

        /// <summary>
        /// Null until the first page is applied on the UI thread, which is why DataMoreCommand
        /// checks for null before paging.
        /// </summary>
        private ObservableCollection<TeamCompletedItemViewModel> _teamCompletedItems;

        /// <summary>
        /// 工作完成列表数据
        /// </summary>
        public ObservableCollection<TeamCompletedItemViewModel> TeamCompletedItems
        {
            get
            {
                return _teamCompletedItems;
            }
            set
            {
                _teamCompletedItems = value;
                RaisePropertyChanged(() => TeamCompletedItems);
            }
        }
        
        /// <summary>
        /// Also gates loading: while false, LoadTeamCompletedItems sends no request. It turns false
        /// after a page returns fewer rows than the page size, and only DataFilterCommand sets it
        /// back to true.
        /// </summary>
        private bool _isShowMoreBtn = true;

        /// <summary>
        /// 是否展示查看更多按钮
        /// </summary>
        public bool IsShowMoreBtn
        {
            get
            {
                return _isShowMoreBtn;
            }
            set
            {
                _isShowMoreBtn = value;
                RaisePropertyChanged(() => IsShowMoreBtn);
            }
        }

        /// <summary>
        /// Button text switches to the loading text before each request and back to this value once
        /// results are applied.
        /// </summary>
        private string _MoreBtnStr = "继续加载";

        /// <summary>
        /// 查看更多按钮文字
        /// </summary>
        public string MoreBtnStr
        {
            get
            {
                return _MoreBtnStr;
            }
            set
            {
                _MoreBtnStr = value;
                RaisePropertyChanged(() => MoreBtnStr);
            }
        }

        private RelayCommand _dataFilterCommand;

        /// <summary>
        /// 数据过滤
        /// </summary>
        public RelayCommand DataFilterCommand
        {
            get
            {
                return _dataFilterCommand
                    ?? (_dataFilterCommand = new RelayCommand(
                    () =>
                    {
                        // The page is reset and the button re-enabled before loading, because the
                        // loader returns early while IsShowMoreBtn is false; without this,
                        // changing a filter after the last page would load nothing. No indexId is
                        // passed, so the first page is requested with an empty one.
                        _dataPage = 1;
                        IsShowMoreBtn = true;
                        LoadTeamCompletedItems();
                    }));
            }
            set
            {
                _dataFilterCommand = value;
            }
        }

        private RelayCommand _dataMoreCommand;

        /// <summary>
        /// 读取更多数据
        /// </summary>
        public RelayCommand DataMoreCommand
        {
            get
            {
                return _dataMoreCommand
                    ?? (_dataMoreCommand = new RelayCommand(
                     () =>
                     {
                         // No rows means there is no last TId to page from, so nothing is
                         // requested and the page counter stays unchanged.
                         if (TeamCompletedItems == null || TeamCompletedItems.Count < 1)
                         {
                             return;
                         }
                         // Incremented before the call because the background task reads _dataPage
                         // when it builds the request and again when it decides whether to replace
                         // or append.
                         _dataPage++;
                         // The TId of the last shown row goes out as indexId together with the new
                         // page number; for example, after 50 rows, page 2 is requested with the
                         // 50th row's TId.
                         string indexId = TeamCompletedItems.LastOrDefault().TId;
                         LoadTeamCompletedItems(indexId);
                     }));
            }
            set
            {
                _dataMoreCommand = value;
            }
        }

        /// <summary>
        /// 团队群工作完成-构造
        /// </summary>
        public TeamCompletedPageViewModel(int teamId)
        {
            // Stored first because the member task, the first load and the more-message token
            // built below all read it.
            _teamId = teamId;

            // The labels read all time, yesterday, today, this week, last week, this month and
            // last month, so the keys do not follow a time order; yesterday is -1 and all time is
            // 0.
            TimeTypeItems = new Dictionary<int, string>()
            {
                {0,"全部时间" },
                {-1,"昨天" },
                {1,"今天"},
                {2,"本周" },
                {3,"上周" },
                {4,"本月" },
                {5,"上月" }
            };

            // Starts with only the all-members entry under key 0; team members are appended when
            // the member request returns.
            TeamUserItems = new Dictionary<int, string>() { { 0, "全部成员" } };

            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;

            //成员列表加载
            new Task(new Action(() =>
            {
                // Runs on a started Task so the constructor does not wait for the member request;
                // the result is only touched inside the UI-thread callback below.
                var teamUserListResult = TeamService.TeamUsers(new TeamUsersPost()
                {
                    teamId = _teamId
                });

                //返回UI线程
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    // Members are added on the UI thread because TeamUserItems is shown in a
                    // drop-down. It is a plain Dictionary, so a filled copy is set to tell the view.
                    // On a non-200 code only the "all members" entry with key 0 remains.
                    if (teamUserListResult.code == 200)
                    {
                        // Each member is keyed by userId, so Dictionary.Add throws inside this
                        // callback if a userId repeats or equals 0.
                        foreach (TeamUserInfo item in teamUserListResult.data.datas)
                        {
                            //加载成员下拉
                            TeamUserItems.Add(item.userId, item.userRealName);
                        }
                        TeamUserItems = new Dictionary<int, string>(TeamUserItems);
                    }
                }));
            })).Start();

            //默认加载
            LoadTeamCompletedItems();

            //消息-设置修改通知
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, i =>
            {
                // The int payload is ignored; the size is always re-read from settings.
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });
            
            //消息-【查看更多】
            Messenger.Default.Register<int>(this, "TeamNote_NoteCompleted_More_" + _teamId, i =>
            {
                // Routes the request through DataMoreCommand, so the empty-list guard, the page
                // increment and the last-TId lookup apply the same as for the button.
                this.DataMoreCommand.Execute(null);
            });
        }

        /// <summary>
        /// 加载团队群工作完成列表数据
        /// </summary>
        private void LoadTeamCompletedItems(string indexId = "")
        {
            //不显示查看更多按钮
            if (!IsShowMoreBtn)
            {
                // Returning before the loading-begin message keeps begin and end messages paired,
                // since only a started request sends the end message.
                return;
            }

            // Serves as both the request size and the end-of-data test: a page with fewer rows
            // than this hides the more button.
            int pageSize = 50;

            //加载中
            Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

            MoreBtnStr = "数据加载中…";

            // The query and conversion run off the UI thread. Only the finished local collection
            // is handed to the dispatcher, so the bound collection is changed on the UI thread
            // alone.
            new Task(new Action(() =>
            {
                //查询工作
                ObservableCollection<TeamCompletedItemViewModel> teamCompletedItems = new ObservableCollection<TeamCompletedItemViewModel>();

                // sortType is fixed at 1. SelectedUserId and SelectedTimeType are read when the
                // task runs, so a filter changed before then is already included.
                ApiResult<NoteCompletedResult> noteCompletedResult = TeamService.NoteCompleted(new NoteCompletedPost()
                {
                    teamId = _teamId,
                    indexId = indexId,
                    sortType = 1,
                    page = _dataPage,
                    pageSize = pageSize,
                    userId = SelectedUserId,
                    searchTime = SelectedTimeType
                });

                // On a non-200 code the local collection stays empty, so page 1 clears the list
                // and the zero count hides the more button.
                if (noteCompletedResult.code == 200)
                {
                    foreach (NoteCompletedInfo apiModel in noteCompletedResult.data.datas)
                    {
                        teamCompletedItems.Add(ConvertToVM(apiModel));
                    }
                }

                //返回UI线程
                DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
                {
                    // Read on the UI thread after the fetch, so a paging or filter command run in
                    // between changes which branch is taken here.
                    if (_dataPage == 1)
                    {
                        //覆盖列表
                        TeamCompletedItems = teamCompletedItems;
                    }
                    else
                    {
                        // Appends into the existing bound collection, which raises one add
                        // notification per row instead of replacing the list.
                        foreach (TeamCompletedItemViewModel item in teamCompletedItems)
                        {
                            //加载列表
                            TeamCompletedItems.Add(item);
                        }
                    }

                    MoreBtnStr = "继续加载";

                    // For example, a page of 37 rows hides the button and blocks further loads. A
                    // full page of 50 keeps it visible, and if no more rows exist, the next
                    // request returns 0 rows and hides it then.
                    if (teamCompletedItems.Count < pageSize)
                    {
                        //不显示查看更多按钮
                        IsShowMoreBtn = false;
                    }

                    //加载结束
                    Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                }));
            })).Start();
        }

        /// <summary>
        /// 转ViewModel模型
        /// </summary>
        /// <param name="apiModel"></param>
        /// <returns></returns>
        private TeamCompletedItemViewModel ConvertToVM(NoteCompletedInfo apiModel)
        {
            // Each row gets this page's team id, since the API item is not read for it, and later
            // uses it in the log message.
            TeamCompletedItemViewModel completedItemVM = new TeamCompletedItemViewModel();

            completedItemVM.TeamId = _teamId;
            completedItemVM.TId = apiModel.tId;
            completedItemVM.CId = apiModel.cId;
            completedItemVM.Content = apiModel.content;
            // The raw completion time goes through the ToDate extension and is shown as yyyy/MM/dd
            // HH:mm.
            completedItemVM.CompletedTime = apiModel.completedTime.ToDate().ToString("yyyy/MM/dd HH:mm");
            completedItemVM.IsOverTime = apiModel.isOverTime;
            completedItemVM.IsImportant = apiModel.isImportant;
            completedItemVM.IsDelayTime = apiModel.isDelay;

            // Overdue rows get the red dot and all other rows the default dot, overwriting the
            // default the row field already holds.
            if (completedItemVM.IsOverTime)
            {
                //逾期-原点红色
                completedItemVM.DotColour = GlobalInfo.NoteFontDotRedColor;
            }
            else
            {
                //默认原点
                completedItemVM.DotColour = GlobalInfo.NoteFontDotDefaultColor;
            }

            // An empty collection is set first so the creator branch can add to it and a null
            // appointees list still leaves an empty, not null, collection.
            completedItemVM.TeamAppointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();

            // A completedType of -1 shows the item's own user as the single entry with state 2.
            // Any other type shows the appointees list as received.
            if (apiModel.completedType != -1)
            {
                //添加被派人
                if (apiModel.appointees != null)
                {
                    // Filled in a separate collection and assigned once, so the row raises a
                    // single change for the whole list.
                    ObservableCollection<TeamAppointeeItemViewModel> teamAppointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();

                    foreach (var item in apiModel.appointees)
                    {
                        TeamAppointeeItemViewModel teamAppointeeItem = new TeamAppointeeItemViewModel()
                            {
                                UserId = item.userId,
                                UserRealName = item.userRealName,
                                State = item.state
                            };

                        teamAppointeeItems.Add(teamAppointeeItem);
                    }

                    completedItemVM.TeamAppointeeItems = teamAppointeeItems;
                }
            }
            else
            {
                //添加创建人
                completedItemVM.TeamAppointeeItems.Add(new TeamAppointeeItemViewModel()
                {
                    UserId = apiModel.userId,
                    UserRealName = apiModel.userRealName,
                    State = 2
                });
            }

            //被派人部分填写
            if (apiModel.completedType == 1)
            {
                // Only completedType 1 gets the partial-assignment icon. Every other value, -1
                // included, gets the same icon as the field default.
                completedItemVM.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
            }
            else
            {
                completedItemVM.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            }

            return completedItemVM;
        }

        #region 团队工作完成列表-列表项
        /// <summary>
        /// 团队工作完成列表-列表项
        /// </summary>
        public class TeamCompletedItemViewModel : ViewModelBase
        {
            /// <summary>
            /// Sent as the first half of the log message payload by LogCommand.
            /// </summary>
            private int _teamId;

            /// <summary>
            /// 团队群ID
            /// </summary>
            public int TeamId
            {
                get
                {
                    return _teamId;
                }
                set
                {
                    _teamId = value;
                    RaisePropertyChanged(() => TeamId);
                }
            }

            /// <summary>
            /// When this row is last in the list, its TId becomes the indexId of the next page
            /// request.
            /// </summary>
            private string _tId;

            /// <summary>
            /// 工作ID
            /// </summary>
            public string TId
            {
                get
                {
                    return _tId;
                }
                set
                {
                    _tId = value;
                    RaisePropertyChanged(() => TId);
                }
            }

            /// <summary>
            /// Sent with TeamId to the single-item log window to choose which record to show.
            /// </summary>
            private string _cId;

            /// <summary>
            /// 汇报ID
            /// </summary>
            public string CId
            {
                get
                {
                    return _cId;
                }
                set
                {
                    _cId = value;
                    RaisePropertyChanged(() => CId);
                }
            }

            private string _content;

            /// <summary>
            /// 工作内容
            /// </summary>
            public string Content
            {
                get
                {
                    return _content;
                }
                set
                {
                    _content = value;
                    RaisePropertyChanged(() => Content);
                }
            }

            private string _completedTime;

            /// <summary>
            /// 完成时间
            /// </summary>
            public string CompletedTime
            {
                get
                {
                    return _completedTime;
                }
                set
                {
                    _completedTime = value;
                    RaisePropertyChanged(() => CompletedTime);
                }
            }

            /// <summary>
            /// Starts at the default colour; ConvertToVM always sets it again from IsOverTime.
            /// </summary>
            private string _dotColour = GlobalInfo.NoteFontDotDefaultColor;

            /// <summary>
            /// 圆点颜色
            /// </summary>
            public string DotColour
            {
                get
                {
                    return _dotColour;
                }
                set
                {
                    _dotColour = value;
                    RaisePropertyChanged(() => DotColour);
                }
            }
            
            private bool _isOverTime;

            /// <summary>
            /// 是否逾期
            /// </summary>
            public bool IsOverTime
            {
                get
                {
                    return _isOverTime;
                }
                set
                {
                    _isOverTime = value;
                    RaisePropertyChanged(() => IsOverTime);
                }
            }

            private bool _isImportant;

            /// <summary>
            /// 是否重要
            /// </summary>
            public bool IsImportant
            {
                get
                {
                    return _isImportant;
                }
                set
                {
                    _isImportant = value;
                    RaisePropertyChanged(() => IsImportant);
                }
            }

            private bool _isDelayTime;

            /// <summary>
            /// 是否延时
            /// </summary>
            public bool IsDelayTime
            {
                get
                {
                    return _isDelayTime;
                }
                set
                {
                    _isDelayTime = value;
                    RaisePropertyChanged(() => IsDelayTime);
                }
            }

            private ObservableCollection<TeamAppointeeItemViewModel> _teamAppointeeItems;

            /// <summary>
            /// 工作指派人列表
            /// </summary>
            public ObservableCollection<TeamAppointeeItemViewModel> TeamAppointeeItems
            {
                get
                {
                    return _teamAppointeeItems;
                }
                set
                {
                    _teamAppointeeItems = value;
                    RaisePropertyChanged(() => TeamAppointeeItems);
                }
            }

            /// <summary>
            /// Default icon path; ConvertToVM sets it again from completedType.
            /// </summary>
            private string _appointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";

            /// <summary>
            /// 指派人标识
            /// </summary>
            public string AppointeeIcon
            {
                get
                {
                    return _appointeeIcon;
                }
                set
                {
                    _appointeeIcon = value;
                    RaisePropertyChanged(() => AppointeeIcon);
                }
            }

            private RelayCommand _copyCommand;

            /// <summary>
            /// 复制工作
            /// </summary>
            public RelayCommand CopyCommand
            {
                get
                {
                    // Copies the row's Content as plain text; Clipboard.SetText throws if Content
                    // is null.
                    return _copyCommand
                        ?? (_copyCommand = new RelayCommand(
                        () =>
                        {
                            //粘贴工作到剪切板
                            Clipboard.SetText(Content);
                        }));
                }
                set
                {
                    _copyCommand = value;
                }
            }

            private RelayCommand _logCommand;

            /// <summary>
            /// 单条查看日志
            /// </summary>
            public RelayCommand LogCommand
            {
                get
                {
                    return _logCommand
                        ?? (_logCommand = new RelayCommand(
                        () =>
                        {
                            // A single log window is shared through GlobalInfo: it is created and
                            // shown when absent, otherwise brought to the front.
                            if (GlobalInfo.TeamSingleLogWindow == null)
                            {
                                //新窗口
                                GlobalInfo.TeamSingleLogWindow = new TeamSingleLogWindow();
                                GlobalInfo.TeamSingleLogWindow.Show();
                            }
                            else
                            {
                                //置顶窗口
                                GlobalInfo.TeamSingleLogWindow.Activate();
                            }
                            // Sent whether the window is new or reused, so it switches to this
                            // row. The payload is TeamId and CId joined by a pipe, e.g. team 12
                            // with CId "a7" gives "12|a7".
                            Messenger.Default.Send<string>(this.TeamId + "|" + this.CId, VMMessageToken.TeamLog_TeamSingleLogChange);
                        }));
                }
                set
                {
                    _logCommand = value;
                }
            }
        } 
        #endregion
    }
}
