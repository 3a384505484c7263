/*
 * Drives a search over one team's notes. The search and load-more commands page through the API 50
 * results at a time, turn each hit into a row view model, and publish the rows through bound
 * properties. The search command resets the shared page counter to 1 so results replace the list,
 * while the load-more command advances it so results are appended. Each load runs the API call on
 * a background task, then sends the list changes and button states back to the UI thread. Each row
 * can copy its text or open its note, either by messaging an open note page for the same team or
 * by switching panels first and sending the message after a short delay.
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
using ALMEVIA.PC.ViewModel.Main;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;

namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// Holds the search state for the team passed at construction. That team id does not change for
    /// the life of the instance; it is sent with every search request and copied into each row.
    /// </summary>
    public class TeamSearchViewModel : ViewModelBase
    {
        private int _teamId;
        public TeamSearchViewModel(int teamId)
        {
            _teamId = teamId;
        }

        #region 属性

        /// <summary>
        /// One-based page number of the next request. SearchCommand sets it back to 1 and
        /// DataMoreCommand increments it. LoadTeamSearchItems reads it for the request and again on
        /// the UI thread to choose between replacing and appending.
        /// </summary>
        private int _dataPage=1;

        private TeamDetailInfo _teamDetailInfo;
        public TeamDetailInfo TeamDetailInfo
        {
            get
            {
                return _teamDetailInfo;
            }
            set
            {
                _teamDetailInfo = value;
                RaisePropertyChanged(() => TeamDetailInfo);
            }
        }

        /// <summary>
        /// Each first-page load assigns a new collection here; later pages add to that same
        /// instance.
        /// </summary>
        private ObservableCollection<TeamSearchItemViewModel> _teamSearchItems;
        public ObservableCollection<TeamSearchItemViewModel> TeamSearchItems
        {
            get
            {
                return _teamSearchItems;
            }
            set
            {
                _teamSearchItems = value;
                RaisePropertyChanged(() => TeamSearchItems);
            }
        }

        private string _searchKey;
        public string SearchKey
        {
            get
            {
                return _searchKey;
            }
            set
            {
                _searchKey = value;
                RaisePropertyChanged(() => SearchKey);
            }
        }

        /// <summary>
        /// True only when the last page came back full, meaning the server may hold more results.
        /// </summary>
        private bool _isShowMoreBtn;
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
        /// Set to a busy label when a load starts and reset to this initial value when the load
        /// finishes.
        /// </summary>
        private string _MoreBtnStr= "继续加载";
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

        private bool _isEnabledSearchBtn=true;
        public bool IsEnabledSearchBtn
        {
            get
            {
                return _isEnabledSearchBtn;
            }
            // Setting this also swaps SearchBtnStr between its two labels, so the button text
            // always matches the enabled state. LoadTeamSearchItems sets it false when a load
            // starts and true when it ends.
            set
            {
                _isEnabledSearchBtn = value;
                if (_isEnabledSearchBtn)
                {
                    SearchBtnStr = "搜索";
                }
                else
                {
                    SearchBtnStr = "搜索中…";
                }
                RaisePropertyChanged(() => IsEnabledSearchBtn);
            }
        }

        private string _searchBtnStr= "搜索";
        public string SearchBtnStr
        {
            get
            {
                return _searchBtnStr;
            }
            set
            {
                _searchBtnStr = value;
                RaisePropertyChanged(() => SearchBtnStr);
            }
        }

        /// <summary>
        /// Reflects whether the whole displayed list, not only the last page, has at least one row.
        /// </summary>
        private bool _isHasResult;
        public bool IsHasResult
        {
            get
            {
                return _isHasResult;
            }
            set
            {
                _isHasResult = value;
                RaisePropertyChanged(() => IsHasResult);
            }
        }
        #endregion

        #region Command

        private RelayCommand _searchCommand;
        public RelayCommand SearchCommand
        {
            get
            {
                return _searchCommand
                    ?? (_searchCommand = new RelayCommand(() =>
                    {
                        // Going back to the first page makes the load replace the current rows
                        // instead of appending to them.
                        _dataPage = 1;
                        LoadTeamSearchItems();
                    }));
            }
            set
            {
                _searchCommand = value;
            }
        }

        private RelayCommand _dataMoreCommand;
        public RelayCommand DataMoreCommand
        {
            get
            {
                return _dataMoreCommand
                    ?? (_dataMoreCommand = new RelayCommand(() =>
                    {
                        if (TeamSearchItems.Count< 1)
                        {
                            return;
                        }
                        // The page number moves forward before loading, and LoadTeamSearchItems
                        // reads _dataPage to decide between append and replace. Because of the
                        // count guard above, nothing is loaded until a first search has produced
                        // items.
                        _dataPage++;
                        LoadTeamSearchItems();
                    }));
            }
            set
            {
                _dataMoreCommand = value;
            }
        }
        #endregion

        #region 方法
        private void InitDataInfo()
        {
            Task taskLoad = new System.Threading.Tasks.Task(() =>
            {
                _dataPage = 1;
                var teamDetailInfo = ALMEVIA.PC.Services.TeamService.TeamDetailInfoGetById(_teamId, false);
                TeamDetailInfo = teamDetailInfo;
                TeamSearchItems = new ObservableCollection<TeamSearchItemViewModel>();
            });
            taskLoad.Start();
        }
        /// <summary>
        /// Loads one page for the current SearchKey and _dataPage. The busy indicators are set
        /// before the task starts so the UI changes at once. The request and conversion run on a
        /// background task, and the result is applied on the UI thread.
        /// </summary>
        private void LoadTeamSearchItems()
        {
            // Also the threshold for the more button: a page shorter than this is taken as the
            // last one.
            var pageSize = 50;
            MoreBtnStr = "数据加载中…";
            IsEnabledSearchBtn = false;
            Task taskLoad = new System.Threading.Tasks.Task(() =>
            {
                // An empty key skips the request, clears the list and hides both the result view
                // and the more button.
                if (ExtConvert.IsEmpty(SearchKey))
                {
                    TeamSearchItems = new ObservableCollection<TeamSearchItemViewModel>();
                    IsShowMoreBtn = false;
                    IsHasResult = false;
                    IsEnabledSearchBtn = true;
                    return;
                }
                // Built apart from TeamSearchItems so the background task does not touch the bound
                // collection; it is merged in on the UI thread below.
                ObservableCollection<TeamSearchItemViewModel> teamSearchItems = new ObservableCollection<TeamSearchItemViewModel>();
                ApiResult<List<SearchNoteResultInfo>> apiResult = ALMEVIA.PC.APIServices.TeamService.TeamSearchNotes(new SearchNotesPost() {
                    teamId = _teamId,
                    keyWords = SearchKey,
                    page = _dataPage,
                    pageSize=pageSize
                });
                // Only a 200 code produces rows. Any other code leaves this page empty: on page 1
                // that clears the list, and on a later page it adds nothing and hides the more
                // button.
                if(apiResult.code==200)
                {
                    foreach(var item in apiResult.data)
                    {
                        teamSearchItems.Add(ConvertToVM(item));
                    }
                }
                // Bound controls handle the collection-changed events that ObservableCollection
                // raises, so the replace or append runs on the UI thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() => {
                    // Page 1 swaps in a new collection with one assignment. Later pages add their
                    // items one by one to the existing collection, so rows already shown stay in
                    // place.
                    if (_dataPage == 1)
                    {
                        TeamSearchItems = teamSearchItems;
                    }
                    else
                    {
                        foreach (var item in teamSearchItems)
                        {
                            TeamSearchItems.Add(item);
                        }
                    }
                    if (TeamSearchItems.Count > 0)
                    {
                        IsHasResult = true;
                    }
                    else
                    {
                        IsHasResult = false;
                    }
                    MoreBtnStr = "继续加载";
                    // Example: 50 rows on this page shows the button and 37 hides it. If the total
                    // is exactly 50, the button shows once, and the next page returns 0 rows,
                    // which hides it.
                    if (teamSearchItems.Count < pageSize)
                    {
                        IsShowMoreBtn = false;
                    }
                    else
                    {
                        IsShowMoreBtn = true;
                    }
                    IsEnabledSearchBtn = true;
                });
            });
            taskLoad.Start();
        }
        /// <summary>
        /// Maps one API search hit to a row. It copies the identifying fields, formats the date,
        /// and works out the reminder, assignee, note type and action type display values. The
        /// search key is copied so each row carries it along with its content.
        /// </summary>
        private TeamSearchItemViewModel ConvertToVM(SearchNoteResultInfo apiModel)
        {
            TeamSearchItemViewModel itemVM = new TeamSearchItemViewModel();
            itemVM.TeamId = _teamId;
            itemVM.CId = apiModel.cId;
            // ExtConvert.ToDate parses the date, and the result is reformatted with a fixed
            // pattern ending in a 24-hour HH:mm time.
            itemVM.CreateTime = ExtConvert.ToDate(apiModel.createTime).ToString("yyyy年MM月dd日 HH:mm");
            itemVM.Modifier = apiModel.modifier;
            itemVM.Content = apiModel.logObj.newContent;
            itemVM.NoteType = apiModel.noteType;
            itemVM.SearchKey = SearchKey;
            //提醒信息
            if (apiModel.remindSetting != null)
            {
                // Any reminder setting turns on the reminder display; IsImportant is true only
                // when remindRType is 1.
                itemVM.IsRemind = true;
                itemVM.RemindStr = RemindDate.TeamSearchGetRemindStr(apiModel.remindSetting);
                itemVM.IsImportant = (apiModel.remindSetting.remindRType == 1 ? true : false);
                itemVM.IsDelayTime = apiModel.remindSetting.isRemindDelay;
                //已过提醒时间变红
                var remindTime = ExtConvert.ToDateOrNull(apiModel.remindSetting.remindRealDateTime);
                // ToDateOrNull can return null. A lifted comparison with null is false, so a time
                // that cannot be parsed keeps the default grey dot. Only a reminder time already
                // in the past turns the dot red.
                if (remindTime < DateTime.Now)
                {
                    itemVM.DotColour = GlobalInfo.NoteFontDotRedColor;
                }
            }
            //执行参与者
            if (apiModel.assignSetting != null)
            {
                var appointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();
                // Every assignee entry becomes its own view model. An empty list still replaces
                // TeamAppointeeItems but leaves IsAppointee false.
                foreach (var item in apiModel.assignSetting)
                {
                    TeamAppointeeItemViewModel appointeeItemVM = new TeamAppointeeItemViewModel()
                    {
                        UserId = item.userId,
                        UserRealName = item.userRealName,
                        State = item.state
                    };
                    appointeeItems.Add(appointeeItemVM);
                }
                itemVM.TeamAppointeeItems = appointeeItems;
                if (itemVM.TeamAppointeeItems.Count > 0)
                {
                    itemVM.IsAppointee = true;
                }
                // Only completedType 1 switches to the other image; in every other case the
                // default icon from the field initializer stays.
                if (apiModel.completedType == 1 && apiModel.completedType != null)
                {
                    itemVM.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
                }
            }
            //笔记类型
            if (apiModel.noteType == 0)
            {
                // Types 0, 1 and 2 each get their own label and colour. Any other value falls back
                // to an unknown label with the same colour as type 0.
                itemVM.NoteTypeName = "现有";
                itemVM.NoteTypeColor = "#FFEB7B7B";
            }
            else if (apiModel.noteType == 1)
            {
                itemVM.NoteTypeName = "已完成";
                itemVM.NoteTypeColor = "#5bc28b";
            }
            else if (apiModel.noteType == 2)
            {
                itemVM.NoteTypeName = "时间轴";
                itemVM.NoteTypeColor = "#cfcfcf";
            }
            else
            {
                itemVM.NoteTypeName = "未知";
                itemVM.NoteTypeColor = "#FFEB7B7B";
            }

            //操作类型
            if (apiModel.actionType == 1)
            {
                // Action types 1 to 3 map to label and colour pairs, and any other value gets an
                // unknown label with the same colour as type 3.
                itemVM.ActionTypeName = "新增";
                itemVM.ActionTypeForeground = "#E38A04";
            }
            else if (apiModel.actionType == 2)
            {
                itemVM.ActionTypeName = "修改";
                itemVM.ActionTypeForeground = "#0A65B9";
            }
            else if (apiModel.actionType == 3)
            {
                itemVM.ActionTypeName = "删除";
                itemVM.ActionTypeForeground = "#DD3C64";
            }
            else
            {
                itemVM.ActionTypeName = "未知";
                itemVM.ActionTypeForeground = "#DD3C64";
            }
            if (apiModel.noteType == 1)
            {
                // This runs after the action mapping and overrides it. A note of type 1 always
                // shows this label and green colour whatever its actionType; for example, noteType
                // 1 with actionType 2 ends with #1B8A58.
                itemVM.ActionTypeName = "完成";
                itemVM.ActionTypeForeground = "#1B8A58";
            }
            return itemVM;
        }
        #endregion

        /// <summary>
        /// One search result row shown in the list. Display properties raise change notifications.
        /// TeamId and CId are plain auto-properties that ConvertToVM sets once and GoCommand uses
        /// to locate the note.
        /// </summary>
        public class TeamSearchItemViewModel : ViewModelBase
        {
            public int TeamId { get; set; }
            public string CId { get; set; }
            private int _noteType;
            public int NoteType
            {
                get
                {
                    return _noteType;
                }
                set
                {
                    _noteType = value;
                    RaisePropertyChanged(() => NoteType);
                }
            }
            private string _noteTypeName;
            public string NoteTypeName
            {
                get
                {
                    return _noteTypeName;
                }
                set
                {
                    _noteTypeName = value;
                    RaisePropertyChanged(() => NoteTypeName);
                }
            }
            private string _noteTypeColor;
            public string NoteTypeColor
            {
                get
                {
                    return _noteTypeColor;
                }
                set
                {
                    _noteTypeColor = value;
                    RaisePropertyChanged(() => NoteTypeColor);
                }
            }

            private string _actionTypeName;
            public string ActionTypeName
            {
                get
                {
                    return _actionTypeName;
                }
                set
                {
                    _actionTypeName = value;
                    RaisePropertyChanged(() => ActionTypeName);
                }
            }
            private string _actionTypeForeground;
            public string ActionTypeForeground
            {
                get
                {
                    return _actionTypeForeground;
                }
                set
                {
                    _actionTypeForeground = value;
                    RaisePropertyChanged(() => ActionTypeForeground);
                }
            }
            private string _createTime;
            public string CreateTime
            {
                get
                {
                    return _createTime;
                }
                set
                {
                    _createTime = value;
                    RaisePropertyChanged(() => CreateTime);
                }
            }
            private string _content;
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
            private string _modifier;
            public string Modifier
            {
                get
                {
                    return _modifier;
                }
                set
                {
                    _modifier = value;
                    RaisePropertyChanged(() => Modifier);
                }
            }
            /// <summary>
            /// Stays grey unless ConvertToVM finds a reminder time in the past.
            /// </summary>
            private string _dotColour= "#cfcfcf";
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
            private bool _isRemind;
            public bool IsRemind
            {
                get
                {
                    return _isRemind;
                }
                set
                {
                    _isRemind = value;
                    RaisePropertyChanged(() => IsRemind);
                }
            }
            private string _remindStr;
            public string RemindStr
            {
                get
                {
                    return _remindStr;
                }
                set
                {
                    _remindStr = value;
                    RaisePropertyChanged(() => RemindStr);
                }
            }
            private bool _isImportant;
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

            private bool _isAppointee;
            public bool IsAppointee
            {
                get
                {
                    return _isAppointee;
                }
                set
                {
                    _isAppointee = value;
                    RaisePropertyChanged(() => IsAppointee);
                }
            }
            private ObservableCollection<TeamAppointeeItemViewModel> _teamAppointeeItems;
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
            /// Default assignee icon; ConvertToVM replaces it only for completedType 1.
            /// </summary>
            private string _appointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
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
            //非显示
            private string _searchKey;
            public string SearchKey
            {
                get
                {
                    return _searchKey;
                }
                set
                {
                    _searchKey = value;
                    RaisePropertyChanged(() => SearchKey);
                }
            }
            private RelayCommand _copyCommand;
            /// <summary>
            /// 复制内容
            /// </summary>
            public RelayCommand CopyCommand
            {
                get
                {
                    return _copyCommand
                        ?? (_copyCommand = new RelayCommand(() =>
                        {
                            // Replaces the system clipboard contents with the row's Content as
                            // plain text.
                            string tmpContent = "";
                            tmpContent = Content;
                            System.Windows.Clipboard.SetText(tmpContent);
                        }));
                }
                set
                {
                    _copyCommand = value;
                }
            }
            private RelayCommand _goCommand;
            /// <summary>
            /// 跳转到笔记
            /// </summary>
            public RelayCommand GoCommand
            {
                get
                {
                    return _goCommand
                        ?? (_goCommand = new RelayCommand(() =>
                        {
                            // Records whether the note could be reached on a page that is already
                            // open; if not, the fallback below switches pages first.
                            bool isOpen = false;
                            //检测当前界面
                            if (GlobalInfo.MainPage != null && GlobalInfo.MainPage.DataContext is MainPageViewModel)
                            {
                                // The checks use type tests to walk from the main page to its
                                // current panel, then to that panel's current page. Navigation is
                                // direct only when a team note page is showing.
                                MainPageViewModel mainVM = GlobalInfo.MainPage.DataContext as MainPageViewModel;
                                //哪个panel
                                if (mainVM.CurMainPanel.DataContext is TeamMainPageViewModel)
                                {
                                    TeamMainPageViewModel teamMainVM = mainVM.CurMainPanel.DataContext as TeamMainPageViewModel;
                                    if (teamMainVM.CurPage.DataContext is TeamNotePageViewModel)
                                    {
                                        //检测ID,直接跳转
                                        if (teamMainVM.TeamDetailInfo.TeamId == this.TeamId)
                                        {
                                            // Same team: the go-item token is built from the team
                                            // id, so only a recipient registered with that team's
                                            // token receives the note id.
                                            isOpen = true;
                                            Messenger.Default.Send(this.CId, VMMessageToken.TeamNote_TeamNotePageGoItem(ExtConvert.ToInt(this.TeamId)));
                                        }
                                    }
                                }
                            }
                            if (!isOpen)
                            {
                                // First select the team, then ask the main page to show the team
                                // panel. The panel change message puts the panel name and team id
                                // into one string, separated by a bar.
                                Messenger.Default.Send<int>(this.TeamId, VMMessageToken.Class_TeamSelectChange);
                                Messenger.Default.Send<string>("TeamMainPage|" + this.TeamId, VMMessageToken.Main_MainPagePanelChange);
                                //添加定时任务
                                Action taskAction = new Action(() =>
                                {
                                    // Waits half a second on a background thread, which gives the
                                    // panel and note page time to switch before the go-item
                                    // message is sent. The send itself goes back to the UI thread.
                                    Thread.Sleep(new System.TimeSpan(0, 0, 0, 0, 500));
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        Messenger.Default.Send<string>(this.CId, VMMessageToken.TeamNote_TeamNotePageGoItem(this.TeamId));
                                    });
                                });
                                Task taskGoItem = new System.Threading.Tasks.Task(taskAction);
                                taskGoItem.Start();
                            }
                        }));
                }
                set
                {
                    _goCommand = value;
                }
            }
        }
    }
}
