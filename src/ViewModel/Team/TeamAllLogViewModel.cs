/*
 * Builds the bindable state for a team's activity log page: a member filter, an action filter, a
 * paged list of log entries and a load-more button. The constructor starts a background load of
 * the team details, the filter options and the member list. Log entries load only when
 * DataFilterCommand or DataMoreCommand runs. Both commands call LoadTeamLogItems, which fetches
 * one page of 50 entries off the UI thread, maps each through ConvertToVM, and then replaces or
 * extends TeamLogItems on the UI thread. The page counter, the selected filters and the button
 * state are fields that the commands and the loader share.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Team;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;


namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// Created for one team id, which stays fixed for the view model's life and is sent with every
    /// request.
    /// </summary>
    public class TeamAllLogViewModel : ViewModelBase
    {
        //团签Id
        private int _teamId;
        //团签详细信息
        private TeamDetailInfo _teamDetailInfo;

        //成员列表
        private ObservableCollection<TeamUserItemViewModel> _teamUserItems;
        //消息列表
        private ObservableCollection<TeamLogItemViewModel> _teamLogItems;

        //分页
        private int _dataPage = 1;
        //是否显示更多按钮
        private bool _isShowMoreBtn = true;
        //更多按钮的Str
        private string _MoreBtnStr = "继续加载";

        //切换动作
        private int _selectedActionType;

        //切换成员
        private int _selectedUserId;

        //条件切换命令
        private RelayCommand _dataFilterCommand;
        //更多数据
        private RelayCommand _dataMoreCommand;

        //初始化加载数据
        public TeamAllLogViewModel(int teamId)
        {
            _teamId = teamId;
            // Returns at once. TeamDetailInfo, ActionTypeItems and TeamUserItems are filled later
            // by a background task, and bindings see them arrive through property-change
            // notifications.
            InitDataInfo();
        }

        //加载团签信息
        private void InitDataInfo()
        {
            // Runs the service calls off the calling thread, and the constructor does not wait for
            // them.
            Task task = new Task(() =>
            {
                // Resets paging so that the first log request after construction asks for page 1.
                _dataPage = 1;

                // The keys are the actionType values sent with the log request, and key 0 is the
                // all-actions choice. Only 1, 2, 3 and 5 are offered as filters, while ConvertToVM
                // also labels types 4 and 6.
                ActionTypeItems = new Dictionary<int, string>()
                {
                    { 0, "全部条件" },
                    { 1, "新增" },
                    { 2, "修改" },
                    { 3, "删除" },
                    { 5, "管理" }
                };

                //获取当前团签信息
                TeamDetailInfo teamInfo = ALMEVIA.PC.Services.TeamService.TeamDetailInfoGetById(_teamId, false);
                TeamDetailInfo = teamInfo;

                //加载成员列表
                ObservableCollection<TeamUserItemViewModel> teamUserItems = new ObservableCollection<TeamUserItemViewModel>();
                // A synthetic first entry with UserId 0 stands for all members. Real members
                // follow it in the order the API returns them.
                teamUserItems.Add(new TeamUserItemViewModel()
                {
                    UserId = 0,
                    UserRealName = "全部成员"
                });
                //调用API
                ApiResult<TeamUsersResult> res = ALMEVIA.PC.APIServices.TeamService.TeamUsers(new TeamUsersPost()
                {
                    teamId = _teamId
                });
                // Only a 200 code publishes the list. On any other code TeamUserItems keeps its
                // earlier value, which is null on the first load, and the synthetic entry is
                // dropped.
                if (res.code == 200)
                {
                    foreach (TeamUserInfo model in res.data.datas)
                    {
                        TeamUserItemViewModel item = new TeamUserItemViewModel()
                        {
                            UserId = model.userId,
                            UserNick = model.userNick,
                            UserRealName = model.userRealName
                        };
                        teamUserItems.Add(item);
                    }
                    // The collection is built in full before it is assigned, so the view gets one
                    // change notification rather than one per member.
                    TeamUserItems = teamUserItems;
                }               
            });
            task.Start();
        }

        //加载团签日志列表
        private void LoadTeamLogItems(string indexId = "")
        {
            // Fixed page size. It is also the threshold used below to decide whether more pages
            // may exist.
            int pageSize = 50;

            // Set on the calling thread before the task starts, so the button text changes at once
            // while the request runs.
            MoreBtnStr = "数据加载中…";

            Task task = new Task(() =>
            {
                //修改每页50条
                #region 请求团签日志数据
                ObservableCollection<TeamLogItemViewModel> resItems = new ObservableCollection<TeamLogItemViewModel>();
                // Each request carries both the page number and indexId. indexId is the TId of the
                // last loaded entry, or empty for a first page. The request also carries the
                // current member and action filters, read when the request is built. sortType is
                // always 1 here.
                ApiResult<NoteLogResult> res = ALMEVIA.PC.APIServices.TeamService.NoteLog(new NoteLogPost()
                {
                    teamId = _teamId,
                    indexId = indexId,
                    sortType = 1,
                    page = _dataPage,
                    pageSize = pageSize,

                    userId = SelectedUserId,
                    actionType = SelectedActionType
                });

                // A failed call leaves the list and the more button as they are.
                if (res.code == 200)
                {
                    // Entries are converted in the order the API returns them.
                    foreach (NoteLogInfo model in res.data.datas)
                    {
                        resItems.Add(ConvertToVM(model));
                    }
                }
                else
                {
                    // Restores the idle button text on the UI thread before leaving.
                    DispatcherHelper.CheckBeginInvokeOnUI(() => { MoreBtnStr = "继续加载"; });
                    return;
                }
                #endregion
                
                // The list and button changes are moved to the UI thread because TeamLogItems is
                // bound, and ObservableCollection changes raise view notifications.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // _dataPage is read when this callback runs. A value of 1 means a first load
                    // or a filter change, so the list is replaced. Any higher page appends to it.
                    if (_dataPage == 1)
                    {
                        TeamLogItems = resItems;
                        IsShowMoreBtn = true;
                    }
                    else
                    {
                        foreach (TeamLogItemViewModel item in resItems)
                        {
                            // Entries are appended one at a time, which raises one collection
                            // change per entry.
                            TeamLogItems.Add(item);
                        }
                    }
                    MoreBtnStr = "继续加载";
                    // Example: 50 rows keeps the button; 37 rows hides it. A first page shows it
                    // again, so a filter change can page through the full log.
                    if (resItems.Count < pageSize)
                    {
                        IsShowMoreBtn = false;
                    }
                });
            });
            task.Start();
        }


        //团签View转换为ViewModel
        private TeamLogItemViewModel ConvertToVM(NoteLogInfo apiModel)
        {
            // Maps one API log record into a row view model, reading only apiModel and _teamId.
            TeamLogItemViewModel vm = new TeamLogItemViewModel();
            vm.TeamId = _teamId;
            vm.TId = apiModel.tId;
            vm.TeamLogInfo = apiModel;
            // logTime is converted with the ToDate extension and shown to the minute in
            // year-month-day hour:minute form, so seconds are dropped.
            vm.LogTime = apiModel.logTime.ToDate().ToString("yyyy-MM-dd HH:mm");
            vm.UserAvatar = apiModel.userAvatar;
            vm.UserRealName = apiModel.userRealName;

            // Action type 5 skips reminder and assignment parsing entirely. Every other type,
            // including 6 and unknown types, reads logObj when it is present.
            if (apiModel.actionType != 5)
            {
                if (apiModel.logObj != null)
                {
                    if (apiModel.logObj.newRemindInfo != null)
                    {
                        vm.IsRemind = true;
                        // RemindDate.TeamLogGetRemindStr builds the display text from the new
                        // reminder info.
                        vm.RemindStr = RemindDate.TeamLogGetRemindStr(apiModel.logObj.newRemindInfo);

                        // A remindRType of 1 marks the entry important. Any other value leaves
                        // IsImportant false.
                        if (apiModel.logObj.newRemindInfo.remindRType == 1)
                        {
                            vm.IsImportant = true;
                        }

                        // A null result from ToDateOrNull leaves IsDelayTime false. So does a
                        // delay time at or before DateTime.Now at the moment of conversion. Only a
                        // delay still in the future marks the entry as delayed.
                        DateTime? delayTime = apiModel.logObj.newRemindInfo.remindDelayTime.ToDateOrNull();
                        if (delayTime != null && delayTime > DateTime.Now)
                        {
                            vm.IsDelayTime = true;
                        }
                    }
                    if (apiModel.logObj.newAppointeeInfo != null)
                    {
                        vm.IsAppointee = true;
                        // A completedType of 1 swaps the default assign icon from the field
                        // initialiser for the partial-assign icon. Any other value keeps the
                        // default.
                        if (apiModel.logObj.newAppointeeInfo.completedType == 1)
                        {
                            vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
                        }
                        ObservableCollection<TeamAppointeeItemViewModel> appointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();
                        // Each appointee becomes a TeamAppointeeItemViewModel that carries its
                        // user id, real name and completion state.
                        foreach (AppointeesUserInfo item in apiModel.logObj.newAppointeeInfo.appointeesUser)
                        {
                            TeamAppointeeItemViewModel appointeeItem = new TeamAppointeeItemViewModel()
                            {
                                UserId = item.userId,
                                UserRealName = item.userRealName,
                                State = item.state
                            };
                            appointeeItems.Add(appointeeItem);
                        }
                        vm.TeamAppointeeItems = appointeeItems;
                    }
                }
            }

            // Picks a label and two colour strings for each action type. Types 5 and 6 share the
            // same label and colours, and unknown types reuse the delete colours with an unknown
            // label. Example: actionType 2 gives 修改 with a blue background and a darker blue
            // foreground.
            if (apiModel.actionType == 1)
            {
                vm.ActionTypeName = "新建";
                vm.ActionTypeColor = "#E3C781";
                vm.ActionTypeForeground = "#E38A04";
            }
            else if (apiModel.actionType == 2)
            {
                vm.ActionTypeName = "修改";
                vm.ActionTypeColor = "#4AA6E5";
                vm.ActionTypeForeground = "#0A65B9";
            }
            else if (apiModel.actionType == 3)
            {
                vm.ActionTypeName = "删除";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }
            else if (apiModel.actionType == 4)
            {
                vm.ActionTypeName = "完成";
                // This is the only eight-digit colour, in #AARRGGBB form with an FF alpha, so it
                // is fully opaque.
                vm.ActionTypeColor = "#FF47B887";
                vm.ActionTypeForeground = "#1B8A58";
            }
            else if (apiModel.actionType == 5)
            {
                vm.ActionTypeName = "管理";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }
            else if (apiModel.actionType == 6)
            {
                vm.ActionTypeName = "管理";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }
            else
            {
                vm.ActionTypeName = "未知";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }

            return vm;
        }
        


        //团签详细信息
        public TeamDetailInfo TeamDetailInfo
        {
            // Each property below stores its value and raises PropertyChanged through the
            // MvvmLight expression overload, so bound views refresh.
            get { return _teamDetailInfo; }
            set
            {
                _teamDetailInfo = value;
                RaisePropertyChanged(() => TeamDetailInfo);
            }
        }

        //成员列表
        public ObservableCollection<TeamUserItemViewModel> TeamUserItems
        {
            get { return _teamUserItems; }
            set
            {
                _teamUserItems = value;
                RaisePropertyChanged(() => TeamUserItems);
            }
        }
        //消息列表
        public ObservableCollection<TeamLogItemViewModel> TeamLogItems
        {
            get { return _teamLogItems; }
            set
            {
                _teamLogItems = value;
                RaisePropertyChanged(() => TeamLogItems);
            }
        }


        //[TeamAllLogPage][切换动作]
        private Dictionary<int, string> _actionTypeItems;
        /// <summary>
        /// Filled once by InitDataInfo. Its keys are the values that SelectedActionType holds.
        /// </summary>
        public Dictionary<int, string> ActionTypeItems { get => _actionTypeItems; set { _actionTypeItems = value; RaisePropertyChanged(() => ActionTypeItems); } }
        //切换动作类型
        public int SelectedActionType
        {
            get { return _selectedActionType; }
            set
            {
                // Setting the filter does not reload anything. The new value takes effect the next
                // time DataFilterCommand runs.
                _selectedActionType = value;
                RaisePropertyChanged(() => SelectedActionType);
            }
        }

        //切换成员类型
        public int SelectedUserId
        {
            get { return _selectedUserId; }
            set
            {
                // Like SelectedActionType, a change here only takes effect on the next
                // DataFilterCommand. A value of 0 matches the synthetic all-members entry.
                _selectedUserId = value;
                RaisePropertyChanged(() => SelectedUserId);
            }
        }

        //更多按钮
        public bool IsShowMoreBtn
        {
            get { return _isShowMoreBtn; }
            set
            {
                // Starts true, so the button is shown before any log has loaded.
                _isShowMoreBtn = value;
                RaisePropertyChanged(() => IsShowMoreBtn);
            }
        }
        //更多按钮字样
        public string MoreBtnStr
        {
            get { return _MoreBtnStr; }
            set
            {
                // Holds the loading text while a request runs and the idle text otherwise. The
                // idle text matches the field's initial value.
                _MoreBtnStr = value;
                RaisePropertyChanged(() => MoreBtnStr);
            }
        }

        //条件切换命令
        public RelayCommand DataFilterCommand
        {
            get
            {
                // Created on first read and reused after that. The setter lets a caller replace
                // it.
                if(_dataFilterCommand == null)
                    _dataFilterCommand = new RelayCommand(() =>
                    {
                        // Resets to page 1 before loading. The callback then replaces the list,
                        // and the empty indexId starts from the top under the current filters.
                        _dataPage = 1;
                        LoadTeamLogItems("");
                    });
                return _dataFilterCommand;
            }
            set
            {
                _dataFilterCommand = value;
            }
        }
        //更多命令
        public RelayCommand DataMoreCommand
        {
            get
            {
                if (_dataMoreCommand == null)
                    _dataMoreCommand = new RelayCommand(() =>
                    {
                        // With nothing loaded there is no last TId to continue from, so the
                        // command does nothing.
                        if (TeamLogItems.Count < 1)
                        {
                            return;
                        }
                        // The page advances before the request is made. Example: after two loads
                        // of 50 entries _dataPage is 2, so the next click asks for page 3 and
                        // passes the TId of the 100th entry as indexId.
                        _dataPage++;
                        string indexId = TeamLogItems.LastOrDefault().TId;
                        LoadTeamLogItems(indexId);
                    });
                return _dataMoreCommand;
            }
            set
            {
                _dataMoreCommand = value;
            }
        }







        //团队的成员Item
        public class TeamUserItemViewModel : ViewModelBase
        {
            /// <summary>
            /// Bindable member entry for the member filter list. InitDataInfo adds a synthetic
            /// entry with UserId 0 ahead of the real members.
            /// </summary>
            private int _userId;
            private string _userNick;
            private string _userRealName;

            public int UserId
            {
                get { return _userId; }
                set
                {
                    _userId = value;
                    RaisePropertyChanged(() => UserId);
                }
            }
            public string UserNick
            {
                get { return _userNick; }
                set
                {
                    _userNick = value;
                    RaisePropertyChanged(() => UserNick);
                }
            }
            public string UserRealName
            {
                get { return _userRealName; }
                set
                {
                    _userRealName = value;
                    RaisePropertyChanged(() => UserRealName);
                }
            }
        }

        //团队日志Item
        public class TeamLogItemViewModel : ViewModelBase
        {
            //团签的GUID唯一Id，相当于本地Id
            private int _teamId;
            /// <summary>
            /// The log entry id from the API. DataMoreCommand sends the last entry's value as
            /// indexId.
            /// </summary>
            private string _tId;

            //日志业务对应信息（API返回）
            private NoteLogInfo _teamLogInfo;

            //内容类型
            private string _actionTypeName;
            private string _actionTypeColor;
            private string _actionTypeForeground;

            //时间
            private string _logTime;

            //用户信息
            private string _userAvatar;
            private string _userRealName;

            //团签提醒相关
            private bool _isRemind;
            private string _remindStr;
            private bool _isImportant;
            private bool _isDelayTime;

            //团签指派相关
            private bool _isAppointee;
            /// <summary>
            /// The default assign icon. ConvertToVM replaces it only for partial completion.
            /// </summary>
            private string _appointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            private ObservableCollection<TeamAppointeeItemViewModel> _teamAppointeeItems;

            //团签操作相关
            private RelayCommand _copyCommand;
            private RelayCommand _logCommand;

            //日志业务对应信息（API返回）
            public NoteLogInfo TeamLogInfo
            {
                get { return _teamLogInfo; }
                set
                {
                    _teamLogInfo = value;
                    RaisePropertyChanged(() => TeamLogInfo);
                }
            }

            public int TeamId
            {
                get { return _teamId; }
                set
                {
                    _teamId = value;
                    RaisePropertyChanged(() => TeamId);
                }
            }
            public string TId
            {
                get { return _tId; }
                set
                {
                    _tId = value;
                    RaisePropertyChanged(() => TId);
                }
            }

            public string ActionTypeName
            {
                get { return _actionTypeName; }
                set
                {
                    _actionTypeName = value;
                    RaisePropertyChanged(() => ActionTypeName);
                }
            }
            public string ActionTypeColor
            {
                get { return _actionTypeColor; }
                set
                {
                    _actionTypeColor = value;
                    RaisePropertyChanged(() => ActionTypeColor);
                }
            }
            public string ActionTypeForeground
            {
                get { return _actionTypeForeground; }
                set
                {
                    _actionTypeForeground = value;
                    RaisePropertyChanged(() => ActionTypeForeground);
                }
            }

            public string LogTime
            {
                get { return _logTime; }
                set
                {
                    _logTime = value;
                    RaisePropertyChanged(() => LogTime);
                }
            }

            public string UserAvatar {
                get { return _userAvatar; }
                set
                {
                    _userAvatar = value;
                    // An avatar that the IsEmpty extension reports as empty is replaced with
                    // GlobalInfo.DefaultAvatar before the notification, so the getter returns the
                    // default.
                    if (_userAvatar.IsEmpty())
                    {
                        _userAvatar = GlobalInfo.DefaultAvatar;
                    }
                    RaisePropertyChanged(() => UserAvatar);
                }
            }
            public string UserRealName
            {
                get { return _userRealName; }
                set
                {
                    _userRealName = value;
                    RaisePropertyChanged(() => UserRealName);
                }
            }

            public bool IsRemind
            {
                get { return _isRemind; }
                set
                {
                    _isRemind = value;
                    RaisePropertyChanged(() => IsRemind);
                }
            }
            //提醒显示字样
            public string RemindStr
            {
                get { return _remindStr; }
                set
                {
                    _remindStr = value;
                    RaisePropertyChanged(() => RemindStr);
                }
            }
            //是否重要
            public bool IsImportant
            {
                get { return _isImportant; }
                set
                {
                    _isImportant = value;
                    RaisePropertyChanged(() => IsImportant);
                }
            }
            //是否延期
            public bool IsDelayTime
            {
                get { return _isDelayTime; }
                set
                {
                    _isDelayTime = value;
                    RaisePropertyChanged(() => IsDelayTime);
                }
            }

            //是否指派
            public bool IsAppointee
            {
                get { return _isAppointee; }
                set
                {
                    _isAppointee = value;
                    RaisePropertyChanged(() => IsAppointee);
                }
            }
            public ObservableCollection<TeamAppointeeItemViewModel> TeamAppointeeItems
            {
                get { return _teamAppointeeItems; }
                set
                {
                    _teamAppointeeItems = value;
                    RaisePropertyChanged(() => TeamAppointeeItems);
                }
            }
            public string AppointeeIcon
            {
                get { return _appointeeIcon; }
                set
                {
                    _appointeeIcon = value;
                    RaisePropertyChanged(() => AppointeeIcon);
                }
            }


            //复制
            public RelayCommand CopyCommand
            {
                get
                {
                    // Created lazily. The action reads TeamLogInfo at click time.
                    if(_copyCommand == null)
                        _copyCommand = new RelayCommand(() =>
                        {
                            //复制开始
                            string setClipText = "";
                            // Types below 5 copy logObj's new content. Types 5 and above,
                            // including 6 and unknown higher values, copy logItems joined with
                            // CRLF, so two items become two lines.
                            if (TeamLogInfo.actionType < 5)
                            {
                                if (TeamLogInfo.logObj != null)
                                {
                                    setClipText = TeamLogInfo.logObj.newContent;
                                }
                            }
                            else
                            {
                                if (TeamLogInfo.logItems != null)
                                {
                                    setClipText = string.Join("\r\n", TeamLogInfo.logItems);
                                }
                            }
                            // Empty text leaves the clipboard untouched.
                            if (!string.IsNullOrEmpty(setClipText))
                            {
                                System.Windows.Forms.Clipboard.SetText(setClipText);
                            }
                        });
                    return _copyCommand;
                }
                set
                {
                    _copyCommand = value;
                }
            }

            //打开单独日志窗口
            public RelayCommand LogCommand
            {
                get
                {
                    // Created lazily with a can-execute check, so it is enabled only while IsEmpty
                    // reports TeamLogInfo.cId as not empty. After the window is shown or
                    // activated, the action sends TeamId and cId joined by a bar (for example
                    // 12|abc) on the TeamLog_TeamSingleLogChange token.
                    if (_logCommand == null)
                        _logCommand = new RelayCommand(() =>
                        {
                            // One single-log window is shared across the app through GlobalInfo.
                            // The first click creates and shows it, and later clicks bring it
                            // forward.
                            if (GlobalInfo.TeamSingleLogWindow == null)
                            {
                                //只有在实例不存在且第一次调用时创建实例
                                //否则会重复创建实例，Exception
                                GlobalInfo.TeamSingleLogWindow = new TeamSingleLogWindow();
                                GlobalInfo.TeamSingleLogWindow.Show();
                            }
                            else
                            {
                                GlobalInfo.TeamSingleLogWindow.Activate();
                            }

                            //发送消息
                            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<string>($"{TeamId}|{TeamLogInfo.cId}", VMMessageToken.TeamLog_TeamSingleLogChange);
                        }, () => !TeamLogInfo.cId.IsEmpty());
                    return _logCommand;
                }
                set
                {
                    _logCommand = value;
                }
            }
        }
    }

    /// <summary>
    /// Bindable appointee row built by ConvertToVM. Unlike the other row types, it is declared
    /// outside TeamAllLogViewModel.
    /// </summary>
    public class TeamAppointeeItemViewModel : ViewModelBase
    {
        private int _userId;
        private string _userRealName;
        //指派人员是否完成
        private int _state;

        public int UserId
        {
            get { return _userId; }
            set
            {
                _userId = value;
                RaisePropertyChanged(() => UserId);
            }
        }
        public string UserRealName
        {
            get { return _userRealName; }
            set
            {
                _userRealName = value;
                RaisePropertyChanged(() => UserRealName);
            }
        }
        public int State
        {
            get { return _state; }
            set
            {
                _state = value;
                RaisePropertyChanged(() => State);
            }
        }
    }
}
