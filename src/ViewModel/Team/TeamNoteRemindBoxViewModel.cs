/*
 * Backs a dialog that edits one team note's reminder schedule and the members assigned to it,
 * writing both back into the NoteListInfo passed to the constructor and then broadcasting the
 * result. The constructor copies the note's remindSetting and appointeeSetting into bindable
 * properties, works out an assignment limit from the viewer's permissions and team role, and loads
 * members twice: once at once from the cached team user list, and once on a background task from
 * the team-users API. RemindCycleTypeChangeCommand rebuilds the selectable weekday, day or month
 * items whenever the cycle type or date type changes. Member rows report check changes through the
 * messenger, and a handler registered in the constructor enforces the limit. SaveCommand rebuilds
 * both settings, sends a team-specific change message and then a closed message.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// View model for the reminder and assignment dialog; it holds the note object it edits and
    /// mutates it in place on save.
    /// </summary>
    public class TeamNoteRemindBoxViewModel : ViewModelBase
    {
        #region 成员

        /// <summary>
        /// Team whose members are listed; also used for the server member request and as part of
        /// the change-message token.
        /// </summary>
        private int _teamId;
        /// <summary>
        /// Assignment limit taken from permission and role alone, before any clamp to the member
        /// count; LoadTeamUser restarts from this value on each pass.
        /// </summary>
        private int _permissionAssignCount;
        /// <summary>
        /// The caller's note object; its remindSetting and appointeeSetting are read here and
        /// replaced by SaveCommand.
        /// </summary>
        private NoteListInfo _apiNoteInfo;

        #endregion

        #region 构造函数

        /// <summary>
        /// wayType is only stored for binding; teamId and apiNoteInfo must be valid because both
        /// are dereferenced right away.
        /// </summary>
        public TeamNoteRemindBoxViewModel(int teamId, NoteListInfo apiNoteInfo, int wayType = 0)
        {
            // Needed before SendClosedMsg, which marshals to the UI thread through
            // DispatcherHelper.CheckBeginInvokeOnUI.
            DispatcherHelper.Initialize();
            this._teamId = teamId;
            this._apiNoteInfo = apiNoteInfo;
            this.WayType = wayType;

            #region 设置提醒数据初始化
            // Keys 0 to 5 are the cycle type codes; RemindCycleTypeChangeCommand indexes a
            // six-entry name array with the same code, so a value outside 0 to 5 would make that
            // lookup throw.
            this.RemindCycleTypeItems = new Dictionary<int, string> { 
                {0,"不重复"},
                {1,"按天"},
                {2,"按周"},
                {3,"按月"},
                {4,"按季度"},
                {5,"按年"}
            };
            this.RemindCycleSpecificItems = new ObservableCollection<NoteRemindCycleSpecificViewModel>();
            var remindSetting = this._apiNoteInfo.remindSetting;
            // A missing reminder setting is replaced by a default one and stored back on the note,
            // so later reads never meet null.
            if (remindSetting == null)
            {
                this._apiNoteInfo.remindSetting = remindSetting = new ContentRemindInfo();
            }
            // The stored times are strings; ToDateOrNull turns them into nullable dates for the
            // pickers.
            this.RemindDateTime = ExtConvert.ToDateOrNull(remindSetting.remindDateTime);
            // A stored interval of 0 reads back as 1 because of the RemindCycleInterval setter.
            this.RemindCycleInterval = remindSetting.remindCycleInterval;
            // Must be set before the cycle command runs, since the command marks saved selections
            // by splitting this comma list.
            this.RemindCycleSpecific = remindSetting.remindCycleSpecific;
            this.RemindEndTime = ExtConvert.ToDateOrNull(remindSetting.remindEndTime);
            // This setter already runs the cycle command, but RemindCycleType is still its default
            // here, so the list it builds is for the wrong type.
            this.RemindDateType = remindSetting.remindDateType;
            this.RemindCycleType = remindSetting.remindCycleType;
            this.IsImportant = remindSetting.remindRType == 1;
            this.ImportantRemindIntervalStr = "每" + 60 + "分钟触发提醒";
            // Run again now that both RemindCycleType and RemindDateType hold the saved values, so
            // the specific items match the note.
            this.RemindCycleTypeChangeCommand.Execute(null);
            #endregion

            #region 指派协助事宜初始化
            // Provides the permission list, creator id and user count used for the limit, and the
            // team id used to find cached members.
            var teamInfo = Services.TeamService.TeamDetailInfoGetById(this._teamId, false);

            #region 推送设置初始化
            // Keys are the delay before pushing, in minutes as the labels state (720 is twelve
            // hours); -1 means no push and hides the push order choice.
            this.PushTimeItems = new Dictionary<int, string> 
            {
                {-1,"不推送"},
                {0,"立即推送"},
                {10,"10分钟后推送"},
                {60,"60分钟后推送"},
                {720,"12小时后推送"}
            };
            // Each key is a comma-separated order of three channel codes, stored as is in
            // pushOrder.
            this.PushOrderItems = new Dictionary<string, string> {
                {"1,3,2","短信＞微信＞邮箱"},
                {"3,1,2","微信＞短信＞邮箱"},
                {"2,1,3","邮箱＞短信＞微信"}
            };
            this.TeamUserItems = new ObservableCollection<TeamUserItemViewModel>();
            // Unlike the reminder setting, a missing appointee setting is only replaced locally
            // and not stored on the note until save.
            var appointeeSetting = this._apiNoteInfo.appointeeSetting;
            if (appointeeSetting == null)
            {
                appointeeSetting = new ContentAppointeeInfo();
            }
            this.CompletedType = appointeeSetting.completedType;
            this.PushTime = appointeeSetting.pushTime;
            if (this.PushTime == null)
                this.PushTime = PushTimeItems.FirstOrDefault().Key;
            this.PushOrder = appointeeSetting.pushOrder;
            // An empty order falls back to the first listed ordering in the same way.
            if (ExtConvert.IsEmpty(this.PushOrder))
            {
                this.PushOrder = PushOrderItems.FirstOrDefault().Key;
            }
            #endregion

            #region 权限可指派数量
            // A permission entry with code 7 raises the base limit from 5 to 10.
            if (teamInfo.MyPermissions.Where(c => c.permissions == 7).Count() > 0)
            {
                this.CanAssignCount = 10;
            }
            else
            {
                this.CanAssignCount = 5;
            }
            // The team creator may assign every member, so the limit becomes the team's user
            // count; this overrides the permission-based value.
            if (teamInfo.CreateUserId == GlobalInfo.UserId)
            {
                this.CanAssignCount = teamInfo.UserCount;
            }
            _permissionAssignCount = this.CanAssignCount;
            #endregion

            // First pass uses the cached member list so the dialog has rows at once.
            LoadTeamUser(teamInfo, appointeeSetting);

            // Second pass runs off the UI thread and fetches members from the API; when it
            // finishes it replaces TeamUserItems and recomputes CanAssignCount,
            // IsAllCheckedEnabled and IsAllChecked.
            Task task = new Task(()=>{
                LoadTeamUser(teamInfo,appointeeSetting,true);
            });
            task.Start();
            #endregion

            #region 指派选择变更消息
            // Each member row sends its UserId on this token when its check changes; the handler
            // recounts and, if the limit is exceeded, unchecks the row that just changed. Example:
            // limit 3, three checked, a fourth row is checked, the count becomes 4, that row is
            // unchecked and the count returns to 3.
            Messenger.Default.Register<int>(this, VMMessageToken.TeamRemind_TeamNoteRemindBoxAssignCheckedChange, i =>
            {
                this.CurAssignCount = this.TeamUserItems.Where(c => c.IsChecked).Count();
                if (this.CurAssignCount > this.CanAssignCount)
                {
                    this.TeamUserItems.Where(c => c.UserId == i).FirstOrDefault().IsChecked = false;
                    this.CurAssignCount = this.TeamUserItems.Where(c => c.IsChecked).Count();
                }
                // The select-all box reads as checked exactly when the checked count equals the
                // limit.
                if (this.CanAssignCount == this.CurAssignCount)
                {
                    this.IsAllChecked = true;
                }
                else
                {
                    this.IsAllChecked = false;
                }
            }
            );
            #endregion
        }

        /// <summary>
        /// Rebuilds the member rows and the limit values; isFromServer chooses between the cached
        /// list and an API call, and with no data the row list ends up empty.
        /// </summary>
        private void LoadTeamUser(TeamDetailInfo teamInfo, ContentAppointeeInfo appointeeSetting, bool isFromServer=false)
        {
            #region 获取团队成员
            List<TeamUserInfo> teamUsers = new List<TeamUserInfo>();
            if (!isFromServer)
            {
                // Cached members are keyed by team id; when the entry is null the empty list from
                // above is kept.
                if (GlobalInfo.TempTeamUsers[teamInfo.TeamId] != null) 
                {
                    teamUsers = GlobalInfo.TempTeamUsers[teamInfo.TeamId];
                }
            }
            else
            {
                var result = APIServices.TeamService.TeamUsers(new TeamUsersPost()
                 {
                     teamId = _teamId
                 });
                // Any result code other than 200 leaves the list empty, so the rows are cleared
                // rather than kept from the cache pass.
                if (result.code == 200)
                {
                    teamUsers = result.data.datas;
                }
            }
            #endregion

            #region 团队成员
            var tempItems = new ObservableCollection<TeamUserItemViewModel>();
            foreach (var item in teamUsers)
            {
                var userVM = new TeamUserItemViewModel
                {
                    UserId = item.userId,
                    UserAvatar = item.userAvatar,
                    UserNick = item.userNick,
                    UserRealName = item.userRealName,
                    UserJob = item.userJob,
                    RoleName = item.roleName,
                    ChargeStr = item.isCharge == 1 ? "付费用户" : "免费用户"
                };
                // Only members in the Normal state can be selected; the others still appear but
                // disabled and do not count toward the selectable total.
                if (item.userState == (int)UserStateEnum.Normal)
                {
                    userVM.IsEnabled = true;
                }
                else
                {
                    userVM.IsEnabled = false;
                }
                // Saved appointees mark their rows as checked; with no saved appointees, rows keep
                // the default unchecked state.
                if (appointeeSetting.appointeesUser != null && appointeeSetting.appointeesUser.Count > 0)
                {
                    if (appointeeSetting.appointeesUser.Where(c => c.userId == item.userId).Count() > 0)
                    {
                        userVM.IsChecked = true;
                    }
                    else
                    {
                        userVM.IsChecked = false;
                    }
                }
                // Name colour order: creator first, then online members, then all others.
                if (item.userId == teamInfo.CreateUserId)
                {
                    userVM.NameColour = "#FF997F";
                }
                else if (item.isOL)
                {
                    userVM.NameColour = "#666666";
                }
                else
                {
                    userVM.NameColour = "#b8b8b8";
                }
                tempItems.Add(userVM);
            }
            // Replacing the collection also recomputes CurAssignCount through the TeamUserItems
            // setter.
            this.TeamUserItems = tempItems;

            // Selectable total is the number of enabled rows, which the limit is then clamped to.
            var teamUserTotalCanSelectCount = this.TeamUserItems.Where(c => c.IsEnabled).Count();
            // Each pass clamps the permission limit again, so a longer server list can raise it.
            this.CanAssignCount = _permissionAssignCount;
            // Example: permission limit 5 with 3 enabled members gives a limit of 3; with 8
            // enabled members the limit stays 5.
            if (teamUserTotalCanSelectCount <= this.CanAssignCount)
            {
                this.CanAssignCount = teamUserTotalCanSelectCount;
            }
            // After the clamp the limit is never above the enabled total, so this is true only
            // when they are equal, which is when select-all cannot exceed the limit; in the
            // example above, 3 of 3 enables it and 5 of 8 does not.
            if (this.CanAssignCount >= teamUserTotalCanSelectCount)
            {
                this.IsAllCheckedEnabled = true;
            }
            else
            {
                this.IsAllCheckedEnabled = false;
            }

            // Rows checked from saved appointees can already fill the limit, in which case
            // select-all starts checked.
            if (this.CanAssignCount == this.TeamUserItems.Where(c => c.IsChecked).Count())
            {
                this.IsAllChecked = true;
            }
            else
            {
                this.IsAllChecked = false;
            }
            #endregion
        }
        #endregion

        #region 属性和命令

        #region 设置提醒
        private DateTime? _remindDateTime;
        /// <summary>
        /// Start of the reminder; SaveCommand writes reminder fields only when this is set.
        /// </summary>
        public DateTime? RemindDateTime
        {
            get { return _remindDateTime; }
            set
            {
                _remindDateTime = value;
                RaisePropertyChanged(() => RemindDateTime);
            }
        }
        private int _remindCycleInterval;
        /// <summary>
        /// Number of cycle units between reminders; the setter never keeps 0, so the smallest
        /// stored interval is 1.
        /// </summary>
        public int RemindCycleInterval
        {
            get { return _remindCycleInterval; }
            set
            {
                _remindCycleInterval = value;
                if(_remindCycleInterval==0){
                    _remindCycleInterval=1;
                }

                RaisePropertyChanged(() => RemindCycleInterval);
            }
        }
        private DateTime? _remindEndTime;
        /// <summary>
        /// Optional end of a repeating reminder; null is saved as an empty string.
        /// </summary>
        public DateTime? RemindEndTime
        {
            get { return _remindEndTime; }
            set
            {
                _remindEndTime = value;
                RaisePropertyChanged(() => RemindEndTime);
            }
        }

        private int _remindDateType;
        /// <summary>
        /// Chooses how month days are labelled when the cycle is monthly; changing it rebuilds the
        /// specific items through RemindCycleTypeChangeCommand.
        /// </summary>
        public int RemindDateType
        {
            get { return _remindDateType; }
            set
            {
                _remindDateType = value;
                if (this.RemindDateType != _remindDateType)
                {
                    RemindDateType = _remindDateType;
                }
                this.RemindCycleTypeChangeCommand.Execute(null);
                RaisePropertyChanged(() => RemindDateType);
            }
        }

        private Dictionary<int, string> _remindCycleTypeItems;
        public Dictionary<int, string> RemindCycleTypeItems
        {
            get { return _remindCycleTypeItems; }
            set
            {
                _remindCycleTypeItems = value;
                RaisePropertyChanged(() => RemindCycleTypeItems);
            }
        }

        private int _remindCycleType;
        /// <summary>
        /// Cycle code from RemindCycleTypeItems; the setter does not rebuild the specific items, so
        /// the bound control or the constructor must run RemindCycleTypeChangeCommand after
        /// changing it.
        /// </summary>
        public int RemindCycleType
        {
            get { return _remindCycleType; }
            set
            {
                _remindCycleType = value;
                RaisePropertyChanged(() => RemindCycleType);
            }
        }

        private bool _isShowRemindCycleInterval;
        /// <summary>
        /// True for every repeating cycle type, that is any code above 0.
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
        private bool _isShowRemindCycleSpecific;
        /// <summary>
        /// True only for the weekly, monthly and yearly types, which have item lists to pick from.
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

        private string _remindCycleName;
        /// <summary>
        /// Unit word shown next to the interval, taken from the cycle code; empty for no repeat.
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

        private string _remindCycleSpecific = "";
        /// <summary>
        /// Comma-separated selected values as saved, such as "1,3,5"; null becomes an empty string
        /// because the cycle command calls Split on it.
        /// </summary>
        public string RemindCycleSpecific
        {
            get { return _remindCycleSpecific; }
            set
            {
                _remindCycleSpecific = value;
                if (_remindCycleSpecific == null)
                {
                    _remindCycleSpecific = "";
                }
                RaisePropertyChanged(() => RemindCycleSpecific);
            }
        }
        private ObservableCollection<NoteRemindCycleSpecificViewModel> _remindCycleSpecificItems;
        /// <summary>
        /// Selectable weekday, day or month items for the current cycle type; replaced as a whole
        /// by the cycle command, and read by SaveCommand for the selected values.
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

        private bool _isImportant;
        /// <summary>
        /// Stored as remindRType, 1 when true and 0 when false.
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

        private string _importantRemindIntervalStr;
        /// <summary>
        /// Fixed label text built from a 60-minute interval; nothing else in this class changes it.
        /// </summary>
        public string ImportantRemindIntervalStr
        {
            get { return _importantRemindIntervalStr; }
            set
            {
                _importantRemindIntervalStr = value;
                RaisePropertyChanged(() => ImportantRemindIntervalStr);
            }
        }

        private RelayCommand _remindCycleTypeChangeCommand;
        /// <summary>
        /// Rebuilds RemindCycleSpecificItems for the current cycle type and date type, marking
        /// items whose value appears in RemindCycleSpecific; other selections are dropped because
        /// new items are created each time.
        /// </summary>
        public RelayCommand RemindCycleTypeChangeCommand
        {
            get
            {
                return _remindCycleTypeChangeCommand ?? (_remindCycleTypeChangeCommand = new RelayCommand(
                    () =>
                    {
                        if (this.RemindCycleType > 0)
                        {
                            this.IsShowRemindCycleInterval = true;
                        }
                        else
                        {
                            this.IsShowRemindCycleInterval = false;
                        }
                        // Indexed by the cycle code 0 to 5, matching RemindCycleTypeItems; 1 gives
                        // the day word, 2 the week word and so on.
                        RemindCycleName = new string[] { "", "天", "周", "月", "季度", "年" }[this.RemindCycleType];

                        var specificItems = new ObservableCollection<NoteRemindCycleSpecificViewModel>();
                        // Weekly: seven items valued 1 to 7, with 1 the first day in the label
                        // string and 7 the last.
                        if (this.RemindCycleType == 2)
                        {
                            this.IsShowRemindCycleSpecific = true;
                            for (int i = 1; i <= 7; i++)
                            {
                                var specificVM = new NoteRemindCycleSpecificViewModel
                                {
                                    SpecificValue=i.ToString(),
                                    SpecificName = string.Format("周{0}", "一二三四五六日"[i - 1]),
                                };
                                if (this.RemindCycleType == 2)
                                {
                                    // Membership is tested on whole split values, so "1" is not
                                    // matched inside "11".
                                    if (this.RemindCycleSpecific.Split(',').Contains(i.ToString()))
                                    {
                                        specificVM.IsSelect = true;
                                    }
                                }
                                specificItems.Add(specificVM);
                            }
                        }
                        else if (this.RemindCycleType == 3)
                        {
                            this.IsShowRemindCycleSpecific = true;
                            // Monthly with date type 1: thirty items named from two character
                            // tables; otherwise thirty-one items named by their number.
                            if (this.RemindDateType == 1)
                            {
                                for (int i = 1; i <= 30; i++)
                                {
                                    // Prefix index is (i-1)/10 and digit index is (i-1)%10; for i
                                    // = 15 these are 1 and 4, and for i = 1 they are 0 and 0.
                                    var str = string.Format("{0}{1}"
                                    , "初十廿三"[(i - 1) / 10]
                                    , "一二三四五六七八九十"[(i - 1) % 10]);
                                    // For 20 and 30 the table pair does not give the wanted word
                                    // (20 pairs prefix 1 with digit 9), so whole words replace it.
                                    str = i == 30 ? "三十" : i == 20 ? "二十" : str;
                                    var specificVM = new NoteRemindCycleSpecificViewModel
                                    {
                                        SpecificValue = i.ToString(),
                                        SpecificName = str,
                                    };
                                    if (this.RemindCycleType == 3)
                                    {
                                        if (this.RemindCycleSpecific.Split(',').Contains(i.ToString()))
                                        {
                                            specificVM.IsSelect = true;
                                        }
                                    }
                                    specificItems.Add(specificVM);
                                }
                            }
                            else
                            {
                                // The plain numbered list covers 1 to 31, one more day than the
                                // other monthly list.
                                for (int i = 1; i <= 31; i++)
                                {
                                    var specificVM = new NoteRemindCycleSpecificViewModel
                                    {
                                        SpecificValue = i.ToString(),
                                        SpecificName = i.ToString(),
                                    };
                                    if (this.RemindCycleType == 3)
                                    {
                                        if (this.RemindCycleSpecific.Split(',').Contains(i.ToString()))
                                        {
                                            specificVM.IsSelect = true;
                                        }
                                    }
                                    specificItems.Add(specificVM);
                                }
                            }
                        }
                        else if (this.RemindCycleType == 5)
                        {
                            this.IsShowRemindCycleSpecific = true;
                            for (int i = 1; i <= 12; i++)
                            {
                                var specificVM = new NoteRemindCycleSpecificViewModel
                                {
                                    SpecificValue = i.ToString(),
                                    SpecificName = string.Format("{0}月", i),
                                };
                                if (this.RemindCycleType == 5)
                                {
                                    if (this.RemindCycleSpecific.Split(',').Contains(i.ToString()))
                                    {
                                        specificVM.IsSelect = true;
                                    }
                                }
                                specificItems.Add(specificVM);
                            }
                        }
                        else
                        {
                            // No-repeat, daily and quarterly cycles show no specific picker and
                            // save no specific values.
                            this.IsShowRemindCycleSpecific = false;
                            specificItems.Clear();
                        }
                        RemindCycleSpecificItems = specificItems;
                    }));
            }
            set { _remindCycleTypeChangeCommand = value; }
        }
        /// <summary>
        /// One selectable cycle value: SpecificValue is what gets saved, SpecificName what is
        /// shown, IsSelect whether it is picked.
        /// </summary>
        public class NoteRemindCycleSpecificViewModel : ViewModelBase
        {
            private string _specificValue;
            public string SpecificValue
            {
                get { return _specificValue; }
                set
                {
                    _specificValue = value;
                    RaisePropertyChanged(() => SpecificValue);
                }
            }
            private string _specificName;
            public string SpecificName
            {
                get { return _specificName; }
                set
                {
                    _specificName = value;
                    RaisePropertyChanged(() => SpecificName);
                }
            }

            private bool _isSelect;
            public bool IsSelect
            {
                get { return _isSelect; }
                set
                {
                    _isSelect = value;
                    RaisePropertyChanged(() => IsSelect);
                }
            }
        }
        #endregion

        #region 指派协助事宜

        private int _completedType;
        /// <summary>
        /// Completion mode copied unchanged between the note and the dialog.
        /// </summary>
        public int CompletedType
        {
            get { return _completedType; }
            set
            {
                _completedType = value;
                RaisePropertyChanged(() => CompletedType);
            }
        }
        private Dictionary<int, string> _pushTimeItems;
        /// <summary>
        /// Push delay in minutes from PushTimeItems; defaults to -1, no push.
        /// </summary>
        private int? _pushTime = -1;
        public int? PushTime
        {
            get { return _pushTime; }
            set
            {
                _pushTime = value;
                // A lifted comparison with null is false, so both null and -1 hide the push order
                // selector.
                if (_pushTime > -1 && _pushTime != null)
                {
                    IsShowPushOrder = true;
                }
                else
                {
                    IsShowPushOrder = false;
                }

                RaisePropertyChanged(() => PushTime);
            }
        }
        public Dictionary<int, string> PushTimeItems
        {
            get { return _pushTimeItems; }
            set
            {
                _pushTimeItems = value;
                RaisePropertyChanged(() => PushTimeItems);
            }
        }
        private string _pushOrder;
        /// <summary>
        /// Key from PushOrderItems; saved as is.
        /// </summary>
        public string PushOrder
        {
            get { return _pushOrder; }
            set
            {
                _pushOrder = value;
                RaisePropertyChanged(() => PushOrder);
            }
        }
        private Dictionary<string, string> _pushOrderItems;
        public Dictionary<string, string> PushOrderItems
        {
            get { return _pushOrderItems; }
            set
            {
                _pushOrderItems = value;
                RaisePropertyChanged(() => PushOrderItems);
            }
        }
        private bool _isShowPushOrder;
        public bool IsShowPushOrder
        {
            get { return _isShowPushOrder; }
            set
            {
                _isShowPushOrder = value;
                RaisePropertyChanged(() => IsShowPushOrder);
            }
        }
        private ObservableCollection<TeamUserItemViewModel> _teamUserItems;
        /// <summary>
        /// Setting a new collection recounts the checked rows so CurAssignCount matches the new
        /// list.
        /// </summary>
        public ObservableCollection<TeamUserItemViewModel> TeamUserItems
        {
            get { return _teamUserItems; }
            set
            {
                _teamUserItems = value;
                if (_teamUserItems != null)
                {
                    this.CurAssignCount = _teamUserItems.Where(c => c.IsChecked)
                        .Count();
                }
                RaisePropertyChanged(() => TeamUserItems);
            }
        }
        /// <summary>
        /// One member row; IsEnabled limits selection to members in the Normal state, and IsChecked
        /// marks them as assigned.
        /// </summary>
        public class TeamUserItemViewModel : ViewModelBase
        {
            private int _userId;
            public int UserId
            {
                get { return _userId; }
                set
                {
                    _userId = value;
                    RaisePropertyChanged(() => UserId);
                }
            }
            private string _userAvatar;
            /// <summary>
            /// An empty avatar is replaced by the global default so every row has an image.
            /// </summary>
            public string UserAvatar
            {
                get { return _userAvatar; }
                set
                {
                    _userAvatar = value;
                    if (ExtConvert.IsEmpty(_userAvatar))
                    {
                        _userAvatar = GlobalInfo.DefaultAvatar;
                    }

                    RaisePropertyChanged(() => UserAvatar);
                }
            }
            private string _userNick;
            public string UserNick
            {
                get { return _userNick; }
                set
                {
                    _userNick = value;
                    RaisePropertyChanged(() => UserNick);
                }
            }
            private string _userRealName;
            public string UserRealName
            {
                get { return _userRealName; }
                set
                {
                    _userRealName = value;
                    RaisePropertyChanged(() => UserRealName);
                }
            }
            private string _roleName;
            public string RoleName
            {
                get { return _roleName; }
                set
                {
                    _roleName = value;
                    RaisePropertyChanged(() => RoleName);
                }
            }
            private string _userJob;
            public string UserJob
            {
                get { return _userJob; }
                set
                {
                    _userJob = value; 
                    RaisePropertyChanged(() => UserJob);
                }
            }
            private bool _isEnabled=true;
            private string _chargeStr;
            public string ChargeStr
            {
                get { return _chargeStr; }
                set
                {
                    _chargeStr = value;
                    RaisePropertyChanged(() => ChargeStr);
                }
            }

            public bool IsEnabled
            {
                get { return _isEnabled; }
                set 
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
            private bool _isChecked;
            public bool IsChecked
            {
                get { return _isChecked; }
                set { 
                    _isChecked = value;
                    RaisePropertyChanged(() => IsChecked);
                }
            }
            private string _nameColour = "#FF2B2B2B";
            public string NameColour
            {
                get { return _nameColour; }
                set
                {
                    _nameColour = value;
                    RaisePropertyChanged(() => NameColour);
                }
            }
            private RelayCommand _checkedChangeCommand;
            /// <summary>
            /// Only reports the change; the parent view model's registered handler recounts and may
            /// undo this check to keep the limit.
            /// </summary>
            public RelayCommand CheckedChangeCommand
            {
                get
                {
                    return _checkedChangeCommand ?? (_checkedChangeCommand = new RelayCommand(
                        () =>
                        {
                            Messenger.Default.Send<int>(this.UserId,VMMessageToken.TeamRemind_TeamNoteRemindBoxAssignCheckedChange);
                        }));
                }
                set { _checkedChangeCommand = value; }
            }
        }
        private int _canAssignCount;

        /// <summary>
        /// Most members this viewer may assign to the note; set from permissions and role, then
        /// clamped to the enabled member count by LoadTeamUser.
        /// </summary>
        public int CanAssignCount
        {
            get { return _canAssignCount; }
            set
            {
                _canAssignCount = value;
                RaisePropertyChanged(() => CanAssignCount);
            }
        }
        private int _curAssignCount;
        /// <summary>
        /// Number of currently checked rows; recomputed whenever rows are replaced, checked through
        /// the messenger, or toggled all at once.
        /// </summary>
        public int CurAssignCount
        {
            get { return _curAssignCount; }
            set
            {
                _curAssignCount = value;
                RaisePropertyChanged(() => CurAssignCount);
            }
        }
        private bool _isAllChecked;
        /// <summary>
        /// Bound to the select-all box; recomputed from the counts and also read by
        /// AllCheckedChangeCommand as the new state.
        /// </summary>
        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                RaisePropertyChanged(() => IsAllChecked);
            }
        }
        private bool _isAllCheckedEnabled;
        /// <summary>
        /// True only when checking every enabled row stays within CanAssignCount.
        /// </summary>
        public bool IsAllCheckedEnabled
        {
            get { return _isAllCheckedEnabled; }
            set
            {
                _isAllCheckedEnabled = value;
                RaisePropertyChanged(() => IsAllCheckedEnabled);
            }
        }
        private RelayCommand _allCheckedChangeCommand;
        /// <summary>
        /// Applies the select-all box's current value: checking selects every enabled row, clearing
        /// unchecks every row including disabled ones; the count is then refreshed.
        /// </summary>
        public RelayCommand AllCheckedChangeCommand
        {
            get
            {
                return _allCheckedChangeCommand ?? (_allCheckedChangeCommand = new RelayCommand(
                    () =>
                    {
                        if (this.IsAllChecked)
                        {
                            foreach (var teamUserVM in this.TeamUserItems)
                            {
                                if (teamUserVM.IsEnabled)
                                {
                                    teamUserVM.IsChecked = true;
                                }
                            }
                        }
                        else
                        {
                            foreach (var teamUserVM in this.TeamUserItems)
                            {
                                teamUserVM.IsChecked = false;
                            }
                        }
                        this.CurAssignCount = this.TeamUserItems.Where(c => c.IsChecked)
                        .Count();
                    }));
            }
            set { _allCheckedChangeCommand = value; }
        }

        #endregion

        #region 添加修改方式
        private int _wayType;
        /// <summary>
        /// Add/edit mode code, set by the constructor and by WayTypeChangeCommand; nothing else in
        /// this class reads it.
        /// </summary>
        public int WayType
        {
            get { return _wayType; }
            set
            {
                _wayType = value;
                RaisePropertyChanged(() => WayType);
            }
        }
        private string _btnSaveStr="确定";
        public string BtnSaveStr
        {
            get { return _btnSaveStr; }
            set
            {
                _btnSaveStr = value;
                RaisePropertyChanged(() => BtnSaveStr);
            }
        }

        private bool _btnIsEnabled=true;
        /// <summary>
        /// Disabling the save button also switches its text to a wait message, and enabling it
        /// restores the confirm text.
        /// </summary>
        public bool BtnIsEnabled
        {
            get { return _btnIsEnabled; }
            set 
            {
                _btnIsEnabled = value;
                if (_btnIsEnabled)
                {
                    this.BtnSaveStr = "确定";
                }
                else
                {
                    this.BtnSaveStr = "请稍后……";
                }
                RaisePropertyChanged(() => BtnIsEnabled);
            }
        }
        private RelayCommand<int> _wayTypeChangeCommand;
        public RelayCommand<int> WayTypeChangeCommand
        {
            get
            {
                return _wayTypeChangeCommand ?? (_wayTypeChangeCommand = new RelayCommand<int>(
                    (i) =>
                    {
                        WayType = i;
                    }));
            }
            set { _wayTypeChangeCommand = value; }
        }
        #endregion

        #region 保存
        private RelayCommand _saveCommand;
        /// <summary>
        /// Builds new reminder and appointee settings from the properties, stores them on the
        /// shared note, broadcasts the change for this team and closes the dialog.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand(
                    () =>
                    {
                        this.BtnIsEnabled = false;

                        // Only cId is carried over; when no start time is set, every other
                        // reminder field keeps the default of a new ContentRemindInfo.
                        ContentRemindInfo remindSetting = new ContentRemindInfo()
                        {
                            cId = this._apiNoteInfo.cId
                        };
                        if (this.RemindDateTime != null)
                        {
                            remindSetting.remindDateType = RemindDateType;

                            remindSetting.remindDateTime = RemindDateTime.ToString();
                            remindSetting.remindEndTime = RemindEndTime != null ? RemindEndTime.ToString() : "";
                            remindSetting.remindCycleType = RemindCycleType;
                            remindSetting.remindCycleInterval = RemindCycleInterval;
                            remindSetting.remindRType = IsImportant ? 1 : 0;
                            remindSetting.remindDelayTime = null;
                            if (remindSetting.remindCycleType > 0)
                            {
                                // Only the repeating cycle types save selected specific values,
                                // joined with commas in item order.
                                remindSetting.remindCycleSpecific = string.Join(","
                                    , RemindCycleSpecificItems.Where(c => c.IsSelect).Select(c => c.SpecificValue));
                            }

                            remindSetting.remindRealDateTime = RemindDateTime.ToString();
                            DateTime? remindRealDateTime = RemindDateTime;
                            // For a repeating reminder whose start is already past, the next real
                            // trigger time is computed from the new setting by RemindDate; a
                            // one-off reminder keeps its start time.
                            if (RemindCycleType > 0)
                            {
                                if (remindRealDateTime < DateTime.Now)
                                {
                                    remindRealDateTime = RemindDate.GetTeamNoteRemindRealDateTime(remindSetting);
                                }
                            }
                            remindSetting.remindRealDateTime = remindRealDateTime.ToString();

                            remindSetting.remindDelayTime = "";
                        }
                        // The reminder setting is written to the note here, before the assignment
                        // check below can return.
                        this._apiNoteInfo.remindSetting = remindSetting;

                        // The message handler normally keeps the checked count within the limit;
                        // this is a second check at save time that reopens the button and keeps
                        // the dialog open.
                        if (this.CurAssignCount > this.CanAssignCount)
                        {
                            MessageBoxMainInfo.ShowDialog(string.Format("当前可指派{0}人", this.CanAssignCount), "提示");
                            this.BtnIsEnabled = true;
                            return;
                        }
                        ContentAppointeeInfo appointeeSetting = new ContentAppointeeInfo()
                        {
                            completedType = this.CompletedType,
                            pushTime = this.PushTime,
                            pushOrder = this.PushOrder,
                            appointeesUser = new List<AppointeesUserInfo>()
                        };
                        if (this.TeamUserItems != null)
                        {
                            var tempCheckItems = this.TeamUserItems.Where(c => c.IsChecked);
                            foreach (var item in tempCheckItems)
                            {
                                AppointeesUserInfo appointeesUserInfo = new AppointeesUserInfo()
                                {
                                    userId = item.UserId,
                                    userRealName=item.UserRealName,
                                    state=0
                                };
                                // The viewer's own assignment is saved with state 1, everyone
                                // else's with state 0.
                                if (item.UserId == GlobalInfo.UserId)
                                {
                                    appointeesUserInfo.state = 1;
                                }
                                appointeeSetting.appointeesUser.Add(appointeesUserInfo);
                            }
                        }
                        this._apiNoteInfo.appointeeSetting = appointeeSetting;

                        // The token includes the team id, so only receivers registered for this
                        // team get the updated note.
                        Messenger.Default.Send<VMMessageToken.TeamNoteRemindChangeMsg>(new VMMessageToken.TeamNoteRemindChangeMsg
                        {
                            TeamId = this._teamId,
                            CId = this._apiNoteInfo.cId,
                            ApiNoteInfo = this._apiNoteInfo
                        }, VMMessageToken.TeamRemind_TeamNoteRemindChange(this._teamId));

                        this.BtnIsEnabled = true;
                        // true tells the receiver the dialog closed after a save.
                        SendClosedMsg(true);
                    }));
            }
            set { _saveCommand = value; }
        }

        #endregion

        #region 发送消息
        /// <summary>
        /// Runs on the UI thread: re-enables the save button and sends the closed result on the
        /// box-closed token.
        /// </summary>
        private void SendClosedMsg(bool closedResult)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                //设置按钮文字和启用状态
                
                this.BtnIsEnabled = true;
                //发送信息
                Messenger.Default.Send<bool>(closedResult, VMMessageToken.TeamRemind_TeamNoteRemindBoxClosed);
            });
        }
        #endregion
        #endregion
    }
}
