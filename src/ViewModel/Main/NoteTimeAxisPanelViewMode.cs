/*
 * Backs the timeline panel, which lists note log entries filtered by category, action type and
 * search key. Display items are built from the local store. LoadDataFromServer first pulls new
 * server records after the last local id and saves them locally, then calls LoadTimeAxisItems to
 * rebuild the list page by page. The shared GlobalInfo.NoteTimeAxisIsReq flag ties the two
 * together: while a server sync has it set, LoadTimeAxisItems returns without doing anything.
 * Messenger registrations in the constructor let other views trigger a reload, a font size refresh
 * or the removal of one entry.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 时间轴日志面板视图模型
    /// </summary>
    public class NoteTimeAxisPanelViewMode : ViewModelBase
    {
        #region 属性、字段
        private int _noteFontSize;
        private ObservableCollection<NoteTimeAxisItemViewMode> _timeAxisItems;        
        private string _selectedClassId = "";
        private int _selectedActionType;
        /// <summary>
        /// Each call to LoadTimeAxisItems increments this generation counter. A running page loop
        /// keeps going only while its captured number still matches, so a newer load makes older
        /// loops stop adding items.
        /// </summary>
        private int _loadTimeAxisVersion;
        private ObservableCollection<ClassInfo> _noteClassItems;
        private string _searchKey = "";
        private bool _isHasItems;
        private bool _isShowProgressBar;
        private int _progressValue;
        private RelayCommand _dataFilterCommand;

        /// <summary>
        /// 日志内容字体大小
        /// </summary>
        public int NoteFontSize
        {
            get { return _noteFontSize; }
            set { _noteFontSize = value; RaisePropertyChanged(() => NoteFontSize); }
        }
        /// <summary>
        /// 时间轴日志列表
        /// </summary>
        public ObservableCollection<NoteTimeAxisItemViewMode> TimeAxisItems
        {
            get { return _timeAxisItems; }
            set { _timeAxisItems = value; RaisePropertyChanged(() => TimeAxisItems); }
        }
        /// <summary>
        /// 选中的分类编号
        /// </summary>
        public string SelectedClassId
        {
            get { return _selectedClassId; }
            set { _selectedClassId = value; RaisePropertyChanged(() => SelectedClassId); }
        }
        /// <summary>
        /// 选中的操作类型
        /// </summary>
        public int SelectedActionType
        {
            get { return _selectedActionType; }
            set { _selectedActionType = value; RaisePropertyChanged(() => SelectedActionType); }
        }
        /// <summary>
        /// 备忘日志分类
        /// </summary>
        public ObservableCollection<ClassInfo> NoteClassItems
        {
            get { return _noteClassItems; }
            set { _noteClassItems = value; RaisePropertyChanged(() => NoteClassItems); }
        }
        /// <summary>
        /// 操作类型集合
        /// </summary>
        public Dictionary<int, string> ActionTypeItems { get; set; }
        /// <summary>
        /// 备忘日志搜索关键词
        /// </summary>
        public string SearchKey
        {
            get
            {
                return _searchKey;
            }
            set
            {
                _searchKey = value;
                GlobalInfo.NoteSearchKey = _searchKey;
                RaisePropertyChanged(() => SearchKey);
                // Every assignment reloads the list, even when the value is unchanged. The key is
                // also written to GlobalInfo.NoteSearchKey, which the reload message handler
                // compares against.
                LoadTimeAxisItems();
            }
        }
        public bool IsHasItems
        {
            get { return _isHasItems; }
            set { _isHasItems = value; RaisePropertyChanged(() => IsHasItems); }
        }
        /// <summary>
        /// 是否显示进度条
        /// </summary>
        public bool IsShowProgressBar
        {
            get { return _isShowProgressBar; }
            set
            {
                _isShowProgressBar = value;
                RaisePropertyChanged(() => IsShowProgressBar);
                if (_isShowProgressBar)
                {
                    // A visible progress bar also marks the panel as having items. It is never
                    // cleared here when the bar is hidden; LoadTimeAxisItems sets it again
                    // afterwards.
                    IsHasItems = true;
                }
            }
        }
        /// <summary>
        /// 进度条值
        /// </summary>
        public int ProgressValue
        {
            get { return _progressValue; }
            set { _progressValue = value; RaisePropertyChanged(() => ProgressValue); }
        }
        /// <summary>
        /// 数据分类改变命令
        /// </summary>
        public RelayCommand DataFilterCommand
        {
            get
            {
                if (_dataFilterCommand == null)
                {
                    _dataFilterCommand = new RelayCommand(() =>
                    {
                        LoadTimeAxisItems();
                    });
                }
                return _dataFilterCommand;
            }
            set
            {
                _dataFilterCommand = value;
            }
        }

        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public NoteTimeAxisPanelViewMode()
        {
            // Key 0 means no action filter and is the default value of SelectedActionType. Keys 1
            // to 3 match the ActionType values that ConvertToVM turns into labels.
            ActionTypeItems = new Dictionary<int, string>
            {
                { 0,"全部条件"},
                { 1,"新增"},
                { 2,"修改"},
                { 3,"删除"},
            };
            NoteClassItems = new ObservableCollection<ClassInfo>();
            // The "all" category has an empty ClassId, which equals the initial SelectedClassId,
            // so this entry starts out as the active filter.
            NoteClassItems.Add(new ClassInfo { ClassId = "", Name = "全部分类" });
            //字体大小
            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;

            //加载服务器时间轴数据
            LoadDataFromServer(true);

            //异步加载本地分类
            new Task(new Action(() => {
                // The category list is read off the UI thread. The entries are appended on the
                // dispatcher because an ObservableCollection bound to the view has to be changed
                // there.
                var classList = NoteService.ClassInfoList();
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    classList.ForEach(c =>
                    {
                        NoteClassItems.Add(c);
                    });
                });

            })).Start();
            // The message payload is ignored; the font size is read again from the system
            // settings.
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, i =>
            {
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });
            //删除数据
            Messenger.Default.Register<string>(this, "NoteTimeAxis_DeleteData", LogDataDelete);
            //加载服务器时间轴数据消息
            Messenger.Default.Register<string>(this, "NoteTimeLogPage_NoteTimeAxis_LoadDataFromServer", s =>
            {
                //重新加载数据
                bool isLoadLocal = s == "Reload";
                // The search key may have been changed elsewhere through GlobalInfo. Copying it
                // back runs the setter, which reloads the list, and it also forces a local reload
                // after the sync even when the message was not "Reload".
                if (SearchKey != GlobalInfo.NoteSearchKey)
                {
                    SearchKey = GlobalInfo.NoteSearchKey;
                    isLoadLocal = true;
                }
                LoadDataFromServer(isLoadLocal);
            });
        }
        /// <summary>
        /// 从服务器加载日志时间轴数据
        /// 加载完成后，再从本地数据库加载
        /// </summary>
        /// <param name="isLoadLocal"></param>
        private void LoadDataFromServer(bool isLoadLocal=false)
        {
            // A sync that is already running makes this call return at once. The loading indicator
            // is not started in that case.
            if (GlobalInfo.NoteTimeAxisIsReq)
            {
                return;
            }
            Messenger.Default.Send<string>("", VMMessageToken.Main_LoadingBegin);
            Task task = new Task(() =>
            {
                // The flag is set inside the task. Every exit path below clears it before calling
                // LoadTimeAxisItems, because that method returns early while the flag is set.
                GlobalInfo.NoteTimeAxisIsReq = true;
                //加载本地最后一条时间轴数据主键Id
                var lastLocalId = NoteService.LogTimeAxisLastId();
                // Only records newer than the last local id are requested, so each sync is
                // incremental. An empty local store still yields some id from LogTimeAxisLastId,
                // as defined by that service.
                var response = APIServices.NoteService.LogTimeAxis(0, "", 0, lastLocalId);
                if (response.code != 200)
                { 
                    GlobalInfo.NoteTimeAxisIsReq = false;
                    MessageBoxInfo.ShowDialog(response.msg, "提示");
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>("", VMMessageToken.Main_LoadingEnd);
                    });
                    return;
                }
                // When there is nothing new, the local list is reloaded only if the caller asked
                // for it; the constructor passes true so the first view is filled.
                if (response.data == null || response.data.datas == null || response.data.count == 0)
                {
                    GlobalInfo.NoteTimeAxisIsReq = false;
                    if (isLoadLocal)
                    {
                        LoadTimeAxisItems();
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>("", VMMessageToken.Main_LoadingEnd);
                    });                    
                    return;
                }
                //服务器需同步的数据，大于100条，则展开进度条
                if (response.data.count > 100)
                {
                    // For large syncs the general loading indicator is closed and this panel's own
                    // progress bar is shown instead.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>("", VMMessageToken.Main_LoadingEnd);
                    });
                    int progressNumber = 0;
                    // The first response's count is the denominator for the whole sync, including
                    // later pages. For example, with a count of 250, after 125 saved records
                    // ProgressValue is floor(125 / 250 * 100) = 50.
                    int totalProgressNumber = response.data.count;
                    IsShowProgressBar = true;

                    // Each batch is reversed in place before saving, so records are stored in the
                    // opposite order to how the response lists them.
                    response.data.datas.Reverse();
                    foreach (var da in response.data.datas)
                    {
                        NoteService.LogTimeAxisInfoSaveByApiData(da);
                        progressNumber++;
                        ProgressValue = ExtConvert.ToInt(Math.Floor(progressNumber / (decimal)totalProgressNumber * 100));                        
                        // Each save is followed by a 30 ms pause, so 200 records take at least 6
                        // seconds.
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 30));
                    }
                    // Keeps requesting after the newest saved id until the server returns an error
                    // or an empty batch. Errors here end the loop silently, without a dialog.
                    while (true)
                    {
                        //加载本地最后一条时间轴数据主键Id
                        lastLocalId = NoteService.LogTimeAxisLastId();
                        response = APIServices.NoteService.LogTimeAxis(0, "", 0, lastLocalId);
                        if (response.code != 200)
                        {
                            break;
                        }
                        if (response.data == null || response.data.datas == null || response.data.datas.Count == 0)
                        {
                            break;
                        }
                        response.data.datas.Reverse();
                        foreach (var da in response.data.datas)
                        {
                            NoteService.LogTimeAxisInfoSaveByApiData(da);
                            progressNumber++;
                            ProgressValue = ExtConvert.ToInt(Math.Floor(progressNumber / (decimal)totalProgressNumber * 100));
                            Thread.Sleep(new TimeSpan(0, 0, 0, 0, 30));
                        }
                    }                    
                    // The bar is hidden and the flag is cleared before the reload, so
                    // LoadTimeAxisItems is not stopped by the guard.
                    IsShowProgressBar = false;
                    GlobalInfo.NoteTimeAxisIsReq = false;
                    LoadTimeAxisItems();
                }
                else//少得话，不展开进度条
                {
                    // Small batches are saved without delays or progress updates.
                    IsShowProgressBar = false;
                    response.data.datas.Reverse();
                    foreach (var da in response.data.datas)
                    {
                        NoteService.LogTimeAxisInfoSaveByApiData(da);
                    }
                    GlobalInfo.NoteTimeAxisIsReq = false;
                    LoadTimeAxisItems();
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>("", VMMessageToken.Main_LoadingEnd);
                    });
                }
            });
            task.Start();
        }
        /// <summary>
        /// 加载时间轴本地数据
        /// </summary>
        private void LoadTimeAxisItems()
        {
            // While a server sync runs this call is dropped. The sync calls it again when it
            // finishes.
            if (GlobalInfo.NoteTimeAxisIsReq)
            {
                return;
            }
            // The clear is queued on the UI thread, and the pages below are also queued there, so
            // the old items are removed before new ones arrive; a newer load stops this one.
            int loadVersion = ++_loadTimeAxisVersion;
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (TimeAxisItems != null)
                {
                    TimeAxisItems.Clear();
                }
                else
                {
                    TimeAxisItems = new ObservableCollection<NoteTimeAxisItemViewMode>();
                }
            });
            Task task = new Task(new Action(() =>
            {                
                // Pages are numbered from 1 and fetched 100 records at a time with the current
                // filter values.
                int page = 0;
                //循环分页查询并在页面上显示，直到没有数据为止
                while (loadVersion == _loadTimeAxisVersion)
                {
                    //下一页
                    page++;
                    LogTimeAxisResult logTimeAxisResult = NoteService.LogTimeAxisInfoGet(SelectedClassId, SelectedActionType, SearchKey, page,100);                    
                    foreach (var item in logTimeAxisResult.Datas)
                    {
                        // Each item is queued on the dispatcher on its own. The version is checked
                        // again at that point, because a newer load may have cleared the list
                        // between queuing and running.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            if (loadVersion == _loadTimeAxisVersion)
                                TimeAxisItems.Add(ConvertToVM(item));
                        });
                    }
                    //无数据时，退出
                    if (logTimeAxisResult.Datas == null || logTimeAxisResult.Datas.Count == 0)
                    {
                        // Only an empty first page means the filter matched nothing. An empty
                        // later page just means the previous page was the last one.
                        if (page == 1)
                        {
                            IsHasItems = false;
                        }
                        break;
                    }
                    IsHasItems = true;
                }
            }));
            task.Start();
        }
        /// <summary>
        /// 日志删除
        /// </summary>
        /// <param name="tId"></param>
        private void LogDataDelete(string tId)
        {
            // Looks the item up by timeline id in the displayed list. An entry that is not shown,
            // for example because it is filtered out, is neither removed nor deleted from storage.
            var item = TimeAxisItems.Where(c => c.LogTimeAxisInfo.TId == tId).FirstOrDefault();
            if (item == null)
            {
                return ;
            }
            // The item is removed from the view first, and the stored record is deleted on a
            // background task afterwards.
            TimeAxisItems.Remove(item);
            new Task(new Action(() =>
            {
                NoteService.LogTimeAxisInfoDeleteByTId(tId, true);
            })).Start();
        }
        /// <summary>
        /// 转换为VM
        /// </summary>
        /// <param name="timeAxisInfo"></param>
        /// <returns></returns>
        private NoteTimeAxisItemViewMode ConvertToVM(LogTimeAxisInfo timeAxisInfo)
        {
            NoteTimeAxisItemViewMode vm = new NoteTimeAxisItemViewMode();
            vm.LogTimeAxisInfo = timeAxisInfo;
            // CreateTime is parsed through ExtConvert.ToDate and shown to the minute, for example
            // "2020-03-05 14:07".
            vm.CreateTime = ExtConvert.ToDate(timeAxisInfo.CreateTime).ToString("yyyy-MM-dd HH:mm");
            // Action types other than 1 to 3 leave the label and both colours null.
            if (timeAxisInfo.ActionType == 1)
            {
                vm.ActionTypeName = "新建";
                vm.ActionTypeColor = "#E3C781";
                vm.ActionTypeForeground = "#E38A04";
            }
            else if (timeAxisInfo.ActionType == 2)
            {
                vm.ActionTypeName = "修改";
                vm.ActionTypeColor = "#4AA6E5";
                vm.ActionTypeForeground = "#0A65B9";
            }
            else if (timeAxisInfo.ActionType == 3)
            {
                vm.ActionTypeName = "删除";
                vm.ActionTypeColor = "#E7AAB1";
                vm.ActionTypeForeground = "#DD3C64";
            }
            // Terminal ids 1 to 4 pick the web, PC, iOS and Android icons. Any other id falls back
            // to the web icon, so TerminalIcon is never null.
            if (timeAxisInfo.TerminalId == 1)
            {
                vm.TerminalIcon = "/ALMEVIA.PC;component/Themes/image/mainPanel/contentState/icon_web.png";
            }
            else if (timeAxisInfo.TerminalId == 2)
            {
                vm.TerminalIcon = "/ALMEVIA.PC;component/Themes/image/mainPanel/contentState/icon_pc.png";
            }
            else if (timeAxisInfo.TerminalId == 3)
            {
                vm.TerminalIcon = "/ALMEVIA.PC;component/Themes/image/mainPanel/contentState/icon_ios.png";
            }
            else if (timeAxisInfo.TerminalId == 4)
            {
                vm.TerminalIcon = "/ALMEVIA.PC;component/Themes/image/mainPanel/contentState/icon_android.png";
            }
            else
            {
                vm.TerminalIcon = "/ALMEVIA.PC;component/Themes/image/mainPanel/contentState/icon_web.png";
            }
            return vm;
        }
    }   
}
