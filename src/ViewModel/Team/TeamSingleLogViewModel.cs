/*
 * Backs a team log window scoped to one team and one cId. A messenger message names the team and
 * cId, resets paging, loads the team's details for the window title and fetches the first page of
 * log records. LoadTeamLogItems fetches one page on a background task and turns each record into a
 * TeamLogItemViewModel through ConvertToVM. It then hands the batch to the UI thread, where page 1
 * replaces the list and later pages are appended. DataMoreCommand moves _dataPage forward and
 * loads the next page, and the load-more button hides once a page comes back short. _teamId, _cId
 * and _dataPage are shared state read by every load, so the messenger handler must set them before
 * any page is fetched.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views;
using ALMEVIA.PC.Views.Team;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace ALMEVIA.PC.ViewModel.Team
{
    public class TeamSingleLogViewModel : ViewModelBase
    {
        /// <summary>
        /// Team id of the log being shown; set only by the messenger handler and read by every page
        /// request together with _cId.
        /// </summary>
        private int _teamId;
        private string _cId;
        private string _windowTitle;
        private TeamDetailInfo _teamDetailInfo;
        private ObservableCollection<TeamLogItemViewModel> _teamLogItems;

        /// <summary>
        /// 1-based number of the page to request next; 1 means the result replaces the list,
        /// anything higher means it is appended.
        /// </summary>
        private int _dataPage = 1;
        /// <summary>
        /// Starts visible and is turned off once a page returns fewer rows than the page size; only
        /// a new messenger message turns it back on.
        /// </summary>
        private bool _isShowMoreBtn = true;
        private string _MoreBtnStr = "继续加载";
        private RelayCommand _dataMoreCommand;

        /// <summary>
        /// Only sets a default title and registers the reload handler; nothing is loaded until a
        /// TeamLog_TeamSingleLogChange message arrives.
        /// </summary>
        public TeamSingleLogViewModel()
        {
            this.WindowTitle = "单条团签日志";

            //日志变化 重新加载
            Messenger.Default.Register<string>(this, VMMessageToken.TeamLog_TeamSingleLogChange, s =>
            {
                // Clearing the list first empties the view at once, before the team lookup and the
                // page request finish.
                this.TeamLogItems = new ObservableCollection<TeamLogItemViewModel>();

                // The payload has the form "teamId|cId": the text before the first '|' goes
                // through ToInt as the team id and the second part is kept as-is, e.g. "12|a1"
                // gives "12" and "a1"; any further parts are ignored.
                var teamId = s.Split('|')[0].ToInt();
                var cId = s.Split('|')[1];

                _teamId = teamId;
                _cId = cId;

                // A new note starts again from page 1, so the first load replaces the list instead
                // of appending to the previous note's items, and its button shows again.
                _dataPage = 1;
                IsShowMoreBtn = true;

                // This lookup runs inside the handler before the page load starts, so the title
                // below uses the new team's ShortName.
                var tdInfo = ALMEVIA.PC.Services.TeamService.TeamDetailInfoGetById(_teamId, false);
                this.TeamDetailInfo = tdInfo;
                this.WindowTitle = "单条团签日志-" + this.TeamDetailInfo.ShortName;

                // Called without an indexId, so it requests page 1 with the state reset above.
                LoadTeamLogItems();
            });
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="indexId"></param>
        private void LoadTeamLogItems(string indexId = "")
        {
            // The same value is sent to the API and compared with the returned count below to
            // decide whether another page may exist.
            int pageSize = 50;
            // Set on the calling thread before the task starts, so the button shows the loading
            // text for the whole request.
            MoreBtnStr = "数据加载中…";

            //异步加载数据
            var loadTask = new Task(() =>
           {
               ObservableCollection<TeamLogItemViewModel> teamLogItems = new ObservableCollection<TeamLogItemViewModel>();
               // sortType is fixed at 1, and page is read from _dataPage when the task runs.
               var apiRet = ALMEVIA.PC.APIServices.TeamService.NoteLog(new NoteLogPost()
               {
                   teamId = _teamId,
                   cId = _cId,
                   sortType = 1,
                   page = _dataPage,
                   pageSize = pageSize,
               });
               // Any non-200 code leaves the list and the load-more button as they are.
               if (apiRet.code == 200)
               {
                   foreach (var teamLog in apiRet.data.datas)
                   {
                       teamLogItems.Add(ConvertToVM(teamLog));
                   }
               }
               else
               {
                   // Marshalled to the UI thread because MoreBtnStr drives a bound property; only
                   // the button text is restored.
                   DispatcherHelper.CheckBeginInvokeOnUI(() => { MoreBtnStr = "继续加载"; });
                   return;
               }

               //绑定界面
               DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // Replacing the collection on page 1 raises TeamLogItems' change notification
                    // so the view rebinds; later pages add into the existing collection, whose own
                    // notifications update the view.
                    if (_dataPage == 1)
                    {
                        this.TeamLogItems = teamLogItems;
                    }
                    else
                    {
                        foreach (var item in teamLogItems)
                        {
                            this.TeamLogItems.Add(item);
                        }
                    }

                    MoreBtnStr = "继续加载";

                    // Example: 50 items keeps the button visible; 37 items hides it.
                    if (teamLogItems.Count < pageSize)
                    {
                        IsShowMoreBtn = false;
                    }
                });

           });

            loadTask.Start();
        }

        /// <summary>
        /// 转换ViewModel
        /// </summary>
        /// <param name="apiModel"></param>
        /// <returns></returns>
        private TeamLogItemViewModel ConvertToVM(NoteLogInfo apiModel)
        {
            // logTime goes through ToDate and is shown to the minute on a 24-hour clock, so
            // seconds are dropped.
            TeamLogItemViewModel vm = new TeamLogItemViewModel()
            {
                TId = apiModel.tId,
                TeamLogInfo = apiModel,//接口模型
                LogTime = apiModel.logTime.ToDate().ToString("yyyy-MM-dd HH:mm"),
                UserAvatar = apiModel.userAvatar,
                UserRealName = apiModel.userRealName,
            };

            //提醒处理
            if (apiModel.actionType != 5 && apiModel.logObj != null)
            {
                // Reached only for records whose actionType is not 5 and that carry a logObj;
                // other records keep false flags and get no appointee list.
                if (apiModel.logObj.newRemindInfo != null)
                {
                    vm.IsRemind = true;
                    // The text comes from RemindDate.TeamLogGetRemindStr, and remindRType 1
                    // additionally marks the record important.
                    vm.RemindStr = RemindDate.TeamLogGetRemindStr(apiModel.logObj.newRemindInfo);

                    if (apiModel.logObj.newRemindInfo.remindRType == 1)
                    {
                        vm.IsImportant = true;
                    }

                    //延期处理
                    DateTime? delayTime = apiModel.logObj.newRemindInfo.remindDelayTime.ToDateOrNull();
                    // A delay counts only if remindDelayTime converts to a value later than the
                    // local current time; a missing or past delay leaves IsDelayTime false.
                    if (delayTime.HasValue && delayTime.Value > DateTime.Now)
                    {
                        vm.IsDelayTime = true;
                    }
                }

                //指定处理
                if (apiModel.logObj.newAppointeeInfo != null)
                {
                    vm.IsAppointee = true;

                    //指定icon处理
                    if (apiModel.logObj.newAppointeeInfo.completedType == 1)
                    {
                        // completedType 1 swaps in the partial-assignment icon; any other value
                        // keeps the default set by the item's field initializer.
                        vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
                    }

                    // Each appointee is copied into its own item with id, name and state, and the
                    // finished collection is assigned once.
                    ObservableCollection<TeamAppointeeItemViewModel> appointees = new ObservableCollection<TeamAppointeeItemViewModel>();
                    foreach (var user in apiModel.logObj.newAppointeeInfo.appointeesUser)
                    {
                        var item = new TeamAppointeeItemViewModel()
                        {
                            UserId = user.userId,
                            UserRealName = user.userRealName,
                            State = user.state,
                        };
                        appointees.Add(item);
                    }
                    vm.TeamAppointeeItems = appointees;
                }
            }

            //ActionType处理 1添加【黄色】 2修改【蓝色】 3删除【红色】 4完成【绿色】 5管理员操作【红色】 6网页端操作【红色】
            if (apiModel.actionType == 1)
            {
                // Each branch sets a label and two colour strings; codes 3, 5, 6 and any unknown
                // code share the same red pair and differ only in label, with 5 and 6 both
                // labelled 管理.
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
                // Written in #AARRGGBB form with full opacity, unlike the six-digit #RRGGBB values
                // in the other branches.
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
                // Any actionType outside 1 to 6 falls back to this label with the red colours.
                vm.ActionTypeName = "未知";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }

            return vm;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string WindowTitle
        {
            get { return _windowTitle; }
            // The setter raises PropertyChanged so bound controls refresh; every property below
            // follows the same pattern.
            set { _windowTitle = value; RaisePropertyChanged(() => WindowTitle); }
        }

        /// <summary>
        /// 团签信息
        /// </summary>
        public TeamDetailInfo TeamDetailInfo
        {
            get
            {
                return _teamDetailInfo;
            }
            set { _teamDetailInfo = value; RaisePropertyChanged(() => TeamDetailInfo); }
        }

        /// <summary>
        /// 日志列表
        /// </summary>
        public ObservableCollection<TeamLogItemViewModel> TeamLogItems { get => _teamLogItems; set { _teamLogItems = value; RaisePropertyChanged(() => TeamLogItems); } }

        /// <summary>
        /// 继续加载显示
        /// </summary>
        public bool IsShowMoreBtn { get => _isShowMoreBtn; set { _isShowMoreBtn = value; RaisePropertyChanged(() => IsShowMoreBtn); } }

        /// <summary>
        /// 继续加载文本
        /// </summary>
        public string MoreBtnStr { get => _MoreBtnStr; set { _MoreBtnStr = value; RaisePropertyChanged(() => MoreBtnStr); } }

        /// <summary>
        /// 继续加载
        /// </summary>
        public RelayCommand DataMoreCommand
        {
            get
            {
                // Created on first access and cached in _dataMoreCommand; the setter can replace
                // the cached command.
                return _dataMoreCommand ?? (_dataMoreCommand = new RelayCommand(() =>
                {
                    // With an empty list there is no last TId to pass, so the click does nothing.
                    if (this.TeamLogItems.Count < 1)
                    {
                        return;
                    }

                    // The page moves forward before the load, so the task requests the next page
                    // and the UI callback appends rather than replaces.
                    _dataPage += 1;

                    // LastOrDefault is non-null here because the list has at least one item; its
                    // TId is passed on as indexId.
                    string indexId = this.TeamLogItems.LastOrDefault().TId;
                    LoadTeamLogItems(indexId);

                }));
            }
            set
            {
                _dataMoreCommand = value;
            }
        }

        /// <summary>
        /// One row of the log list; keeps the raw NoteLogInfo plus the display strings and flags
        /// that ConvertToVM fills in.
        /// </summary>
        public class TeamLogItemViewModel : ViewModelBase
        {
            private NoteLogInfo _teamLogInfo;
            private string _tId;
            private string _actionTypeName;
            private string _actionTypeColor;
            private string _actionTypeForeground;
            private string _logTime;
            private string _userAvatar;
            private string _userRealName;
            /// <summary>
            /// Default appointee icon; ConvertToVM overrides it only when completedType is 1.
            /// </summary>
            private string _appointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            private bool _isRemind;
            private string _remindStr;
            private bool _isImportant;
            private bool _isDelayTime;
            private bool _isAppointee;
            private ObservableCollection<TeamAppointeeItemViewModel> _teamAppointeeItems;

            /// <summary>
            /// 日志记录
            /// </summary>
            public NoteLogInfo TeamLogInfo { get => _teamLogInfo; set { _teamLogInfo = value; RaisePropertyChanged(() => TeamLogInfo); } }

            public string TId { get => _tId; set { _tId = value; RaisePropertyChanged(() => TId); } }

            /// <summary>
            /// 操作类型
            /// </summary>
            public string ActionTypeName { get => _actionTypeName; set { _actionTypeName = value; RaisePropertyChanged(() => ActionTypeName); } }

            public string ActionTypeColor { get => _actionTypeColor; set { _actionTypeColor = value; RaisePropertyChanged(() => ActionTypeColor); } }

            public string ActionTypeForeground { get => _actionTypeForeground; set { _actionTypeForeground = value; RaisePropertyChanged(() => ActionTypeForeground); } }

            public string LogTime { get => _logTime; set { _logTime = value; RaisePropertyChanged(() => LogTime); } }

            public string UserAvatar
            {
                get
                {
                    return _userAvatar;
                }
                set
                {
                    _userAvatar = value;
                    // An empty value, as judged by IsEmpty, is replaced by
                    // GlobalInfo.DefaultAvatar before the change is raised, so the getter never
                    // returns the empty value.
                    if (_userAvatar.IsEmpty())
                    {
                        _userAvatar = GlobalInfo.DefaultAvatar;
                    }

                    RaisePropertyChanged(() => UserAvatar);
                }
            }

            public string UserRealName { get => _userRealName; set { _userRealName = value; RaisePropertyChanged(() => UserRealName); } }

            /// <summary>
            /// 是否提醒
            /// </summary>
            public bool IsRemind { get => _isRemind; set { _isRemind = value; RaisePropertyChanged(() => IsRemind); } }

            /// <summary>
            /// 提醒文本
            /// </summary>
            public string RemindStr { get => _remindStr; set { _remindStr = value; RaisePropertyChanged(() => RemindStr); } }

            /// <summary>
            /// 是否重要
            /// </summary>
            public bool IsImportant { get => _isImportant; set { _isImportant = value; RaisePropertyChanged(() => IsImportant); } }

            /// <summary>
            /// 是否延期
            /// </summary>
            public bool IsDelayTime { get => _isDelayTime; set { _isDelayTime = value; RaisePropertyChanged(() => IsDelayTime); } }

            /// <summary>
            /// 是否指定团签
            /// </summary>
            public bool IsAppointee { get => _isAppointee; set { _isAppointee = value; RaisePropertyChanged(() => IsAppointee); } }

            /// <summary>
            /// 指定人员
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
            /// 指定图标
            /// </summary>
            public string AppointeeIcon
            {
                get { return _appointeeIcon; }
                set { _appointeeIcon = value; RaisePropertyChanged(() => AppointeeIcon); }
            }
        }
    }
}
