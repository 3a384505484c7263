/*
 * Loads and shows the list of completed note log entries. On construction and on request it pulls
 * new entries from the server in pages of 100, starting after the newest stored id, and saves them
 * locally. It then rebuilds CompletedItems from the local store, filtered by class, sort order and
 * search text. The static flag GlobalInfo.NoteCompletedIsReq is shared state: while a server pull
 * runs, further pulls and local reloads return at once. Local reloads run on background tasks and
 * add items through the UI dispatcher, and a version counter ensures that only the newest reload
 * fills the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using NoteApiService = ALMEVIA.PC.APIServices.NoteService;

namespace ALMEVIA.PC.ViewModel.Main
{
    public class NoteCompletedPanelViewModel : ViewModelBase
    {

        private int _noteFontSize;

        private ObservableCollection<NoteCompletedItemViewMode> _completedItems;

        private ObservableCollection<ClassInfo> _noteClassItems;

        /// <summary>
        /// Empty matches the "全部分类" entry that the constructor puts first, so the list starts
        /// unfiltered by class.
        /// </summary>
        private string _selectedClassId = "";

        /// <summary>
        /// Matches key 1 in SortTypeItems, so the list starts sorted by ascending time.
        /// </summary>
        private int _selectedSortType = 1;
        /// <summary>
        /// Incremented by each LoadCompletedItems call; a running load compares its captured value
        /// with this field to tell whether it has been superseded.
        /// </summary>
        private int _loadCompletedVersion;

        private string _searchKey;

        private bool _isHasItems;

        public NoteCompletedPanelViewModel()
        {
            SortTypeItems = new Dictionary<int, string>
            {
                {1,"时间升序"},
                {0,"时间倒序"}
            };
            NoteClassItems = new ObservableCollection<ClassInfo>();
            NoteClassItems.Add(new ClassInfo() { ClassId = "", Name = "全部分类" });

            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            // Passing true means the list is still rebuilt from local data when the server has
            // nothing new.
            LoadDataFromServer(true);
            //加载分类数据
            Task task = new Task(() =>
            {
                // Class names load on a background task and are appended on the UI thread after
                // the fixed all-classes entry.
                var classList = NoteService.ClassInfoList();
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    classList.ForEach(c =>
                    {
                        NoteClassItems.Add(c);
                    });
                });
            });
            task.Start();
            //系统设置更改  更新主题字体大小
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, i =>
            {
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });

            Messenger.Default.Register<string>(this, "NoteCompleted_DeleteData", LogDataDelete);

            // Only the payload "Reload" forces a local rebuild when the server returns nothing
            // new; other payloads just sync.
            Messenger.Default.Register<string>(this, "NoteTimeLogPage_NoteCompleted_LoadDataFromServer", s =>
            {
                var isLoadLocal = s == "Reload";
                LoadDataFromServer(isLoadLocal);
            });
            
        }

        public int NoteFontSize
        {
            get { return _noteFontSize; }
            set
            {
                _noteFontSize = value;
                RaisePropertyChanged(() => NoteFontSize);
            }
        }

        /// <summary>
        /// 备忘日志列表数据项
        /// </summary>
        public ObservableCollection<NoteCompletedItemViewMode> CompletedItems
        {
            get { return _completedItems; }
            set
            {
                _completedItems = value;
                RaisePropertyChanged(() => CompletedItems);
            }
        }
        /// <summary>
        /// 当前选择的分类
        /// </summary>
        public string SelectedClassId
        {
            get { return _selectedClassId; }
            set
            {
                _selectedClassId = value;
                RaisePropertyChanged(() => SelectedClassId);
            }
        }
        /// <summary>
        /// 当前选择的排序方式（根据时间排序）
        /// </summary>
        public int SelectedSortType
        {
            get { return _selectedSortType; }
            set
            {
                _selectedSortType = value;
                RaisePropertyChanged(() => SelectedSortType);
            }
        }
        /// <summary>
        /// 笔记分类数据项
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

        public Dictionary<int, string> SortTypeItems { get; set; }

        public string SearchKey
        {
            get { return _searchKey; }
            set
            {
                _searchKey = value;
                RaisePropertyChanged(() => SearchKey);
                // Every change to the search text starts a new load; earlier loads still running
                // stop once they see the version change.
                LoadCompletedItems();
            }
        }

        public bool IsHasItems
        {
            get { return _isHasItems; }
            set
            {
                _isHasItems = value;
                RaisePropertyChanged(() => IsHasItems);
            }
        }

        private bool _isShowProgressBar;
        
        public bool IsShowProgressBar
        {
            get { return _isShowProgressBar; }
            set
            {
                _isShowProgressBar = value;
                RaisePropertyChanged(() => IsShowProgressBar);
                // Showing the progress bar also sets IsHasItems, so the empty-list state is not
                // shown during a long sync.
                if (_isShowProgressBar)
                {
                    IsHasItems = true;
                }
            }
        }

        private int _progressValue;
        public int ProgressValue
        {
            get { return _progressValue; }
            set
            {
                _progressValue = value;
                RaisePropertyChanged(() => ProgressValue);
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
                return _dataFilterCommand ?? (_dataFilterCommand = new RelayCommand(() =>
                {
                    LoadCompletedItems();
                }));
            }
            set { _dataFilterCommand = value; }
        }

        /// <summary>
        /// 向服务器请求数据
        /// </summary>
        private void LoadDataFromServer(bool isLoadLocal = false)
        {
            // If a pull is already running this call does nothing, so repeated triggers do not
            // start overlapping syncs.
            if (GlobalInfo.NoteCompletedIsReq)
            {
                return;
            }
            // Every branch below sends a matching Main_LoadingEnd; in the long-sync branch it is
            // sent before the detail progress bar appears.
            Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingBegin);
            Task task = new Task(() =>
            {
                GlobalInfo.NoteCompletedIsReq = true;
                // Requests start after the newest locally stored id, so only entries not yet saved
                // are fetched, 100 at a time.
                var maxTId = NoteService.LogCompletedLastId();
                var apiResult = NoteApiService.LogCompleted(0, "", maxTId, 1, 100);
                if (apiResult.code != 200)
                {
                    GlobalInfo.NoteCompletedIsReq = false;
                    MessageBoxInfo.ShowDialog(apiResult.msg, "提示");
                    //强制唤醒主线程  关闭进度条
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                    });
                    return;
                }
                //同步过来的数据可能为空
                if (apiResult.data == null || apiResult.data.datas == null || apiResult.data.count == 0)
                {
                    // Reached when the API returns no new entries; the list is rebuilt from local
                    // data only if isLoadLocal is set.
                    GlobalInfo.NoteCompletedIsReq = false;
                    if (isLoadLocal)
                    {
                        LoadCompletedItems();
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                    });
                    return;
                }

                // A count above 100 means more pages remain. The first page is saved with a
                // progress bar, then the loop keeps fetching after the new last id until a page
                // fails or comes back empty.
                if (apiResult.data.count > 100)
                {
                    //强制唤醒主线程  关闭进度条
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                    });
                    var realCount = 0;
                    var totalCount = apiResult.data.count;
                    //开启详情进度条
                    IsShowProgressBar = true;
                    // Each batch is saved in the reverse of the order the API returned it.
                    apiResult.data.datas.Reverse();
                    foreach (var info in apiResult.data.datas)
                    {
                        NoteService.LogCompletedInfoSaveByApiData(info);
                        realCount++;
                        // Progress is the floored percentage of the first response's count; for
                        // example, 37 saved of 250 gives 14.8, shown as 14.
                        ProgressValue = Math.Floor((decimal)realCount / (decimal)totalCount * 100).ToInt();
                        // A 30 ms pause per entry, so 250 entries take at least 7.5 seconds.
                        Thread.Sleep(new TimeSpan(0, 0, 0, 0, 30));
                    }
                    while (true)
                    {
                        maxTId = NoteService.LogCompletedLastId();
                        apiResult = NoteApiService.LogCompleted(0, "", maxTId, 1, 100);
                        // Any failed, null or empty page ends the loop; entries saved so far stay
                        // saved.
                        if (apiResult.code != 200 || apiResult.data == null || apiResult.data.datas == null || apiResult.data.datas.Count == 0)
                        {
                            break;
                        }
                        apiResult.data.datas.Reverse();
                        foreach (var info in apiResult.data.datas)
                        {
                            NoteService.LogCompletedInfoSaveByApiData(info);
                            realCount++;
                            ProgressValue = Math.Floor((decimal)realCount / (decimal)totalCount * 100).ToInt();
                            Thread.Sleep(new TimeSpan(0, 0, 0, 0, 30));
                        }
                    }
                    IsShowProgressBar = false;
                    // The flag must be cleared before LoadCompletedItems, which would otherwise
                    // return at once.
                    GlobalInfo.NoteCompletedIsReq = false;
                    LoadCompletedItems();
                }
                else
                {
                    // The short path saves a single page without the detail progress bar.
                    IsShowProgressBar = false;
                    apiResult.data.datas.Reverse();
                    foreach (var info in apiResult.data.datas)
                    {
                        NoteService.LogCompletedInfoSaveByApiData(info);
                    }
                    // Cleared before the reload for the same reason as in the long path.
                    GlobalInfo.NoteCompletedIsReq = false;
                    LoadCompletedItems();
                    //强制唤醒主线程  关闭进度条
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send<string>(string.Empty, VMMessageToken.Main_LoadingEnd);
                    });
                }
            });
            task.Start();
        }

        /// <summary>
        /// 加载备忘日志数据
        /// </summary>
        private void LoadCompletedItems()
        {
            // Skipped while a server pull runs; the pull calls this method itself once it has
            // finished saving.
            if (GlobalInfo.NoteCompletedIsReq)
            {//正在同步数据 不加载数据
                return;
            }
            // A newer load stops this one's paging and adding.
            int loadVersion = ++_loadCompletedVersion;
            //数据项初始化
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Runs in a UI dispatch issued before the task starts, so the clear reaches the
                // dispatcher ahead of that task's adds.
                if (CompletedItems != null)
                {
                    CompletedItems.Clear();
                }
                else
                {
                    CompletedItems = new ObservableCollection<NoteCompletedItemViewMode>();
                }
            });
            Task task = new Task(() =>
            {
                var index = 0;
                // Reads pages of 100 with a 1-based index until a page comes back empty or a newer
                // load begins.
                while (loadVersion == _loadCompletedVersion)
                {
                    index++;
                    var logPageRes = NoteService.LogCompletedInfoGet(SelectedClassId, SelectedSortType, SearchKey, index, 100);
                    foreach (LogCompletedInfo item in logPageRes.Datas)
                    {
                        // Each item is added in its own UI dispatch, and the version is checked
                        // again there, so a superseded load adds nothing that is still queued.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            if (loadVersion == _loadCompletedVersion)
                                CompletedItems.Add(ConvertToVM(item));
                        });
                    }
                    if (logPageRes.Datas == null || logPageRes.Datas.Count == 0)
                    {
                        // Only an empty first page means there are no items; an empty later page
                        // just ends paging.
                        if (index == 1)
                        {
                            IsHasItems = false;
                        }
                        break;
                    }
                    IsHasItems = true;
                }
            });
            task.Start();
        }

        private void LogDataDelete(string tId)
        {
            // Matches by TId; an id not in the shown list leaves both the list and the store
            // untouched.
            var logCompletedInfo = CompletedItems.Where(c => c.LogCompletedInfo.TId == tId).FirstOrDefault();
            if (logCompletedInfo == null)
            {
                return;
            }
            // The entry is removed from the list at once; the store delete runs afterwards on a
            // background task.
            CompletedItems.Remove(logCompletedInfo);
            Task task = new Task(() =>
            {
                NoteService.LogCompletedInfoDeleteByTId(tId, true);
            });
            task.Start();
        }


        /// <summary>
        /// Wraps a stored entry for display, formatting its completion time with the pattern
        /// yyyy-MM-dd HH:mm.
        /// </summary>
        private NoteCompletedItemViewMode ConvertToVM(LogCompletedInfo completedInfo)
        {
            return new NoteCompletedItemViewMode
            {
                LogCompletedInfo = completedInfo,
                CompletedTime = completedInfo.CompletedTime.ToDate().ToString("yyyy-MM-dd HH:mm")
            };
        }
    }
}
