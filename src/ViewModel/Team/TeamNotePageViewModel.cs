/*
 * Drives a team's note page: it loads every note of one team from the server in pages of 500, maps
 * each record to a TeamNoteItemViewModel through ConvertToVM and keeps a blank draft item for the
 * new-note box. Item commands send Messenger messages keyed by the team id, and the page's
 * handlers edit the list, take or release the server hold on a note and keep
 * GlobalInfo.TempTeamRemindNoteList in step. The note in edit is tracked by the shared snapshot
 * GlobalInfo.TempEditTeamNoteItemApiNoteInfo. Server calls run on background tasks, UI work
 * returns through DispatcherHelper, and a returned team version is cached only when it is exactly
 * one above the cached one.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ContentRemindInfo = ALMEVIA.PC.APIServices.ApiModel.Team.ContentRemindInfo;
using NoteSyncContentRemindPost = ALMEVIA.PC.APIServices.ApiModel.Team.NoteSyncContentRemindPost;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using static ALMEVIA.PC.Utils.VMMessageToken;
using ALMEVIA.PC.Views.Team;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// Page-level view model for one team. It owns the list of note items and the draft item for a
    /// new note. The nested item view models send their events back to it through Messenger instead
    /// of holding a reference to it. The list and the draft are replaced with new objects in
    /// several places (InitDataInfo, AddNoteSave, CancelAddNoteSaveCommand) rather than being
    /// cleared, so code that looks items up must read the property at the time it runs.
    /// </summary>
    public class TeamNotePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor and never changed. Every per-team Messenger token and every
        /// server request of the page is built from it, and ConvertToVM stamps it onto each item it
        /// produces.
        /// </summary>
        private int _teamId;
        /// <summary>
        /// 团队基本信息
        /// </summary>
        private TeamDetailInfo _teamDetailInfo;
        /// <summary>
        /// 团队内容是否存在
        /// </summary>
        private bool _isHasNotes = true;
        /// <summary>
        /// 是否显示新建团队内容填写框
        /// </summary>
        private bool _isShowAddNoteBox;
        /// <summary>
        /// 新增空白项
        /// </summary>
        private TeamNoteItemViewModel _addNoteItem;
        /// <summary>
        /// 团队内容集合
        /// </summary>
        private ObservableCollection<TeamNoteItemViewModel> _teamNoteItems;
        /// <summary>
        /// 团队内容字体大小
        /// </summary>
        private int _noteFontSize;

        /// <summary>
        /// 初始化VIEW数据
        /// </summary>
        /// <param name="teamId">团队ID</param>
        public TeamNotePageViewModel(int teamId)
        {
            // The order matters. TeamDetailInfo is loaded before any item exists because
            // ConvertToVM and ConvertToVM_Remind read TeamDetailInfo.MyUserState to pick the edit
            // button label. The draft item and an empty list are also created before InitDataInfo
            // starts filling the list.
            _teamId = teamId;
            // Details are read here with the flag false, and again with true on the worker task at
            // the end of the constructor. The page therefore has usable details at once, and they
            // are replaced when the second call returns.
            TeamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
            // A status of 0 sends false and -1 sends true on the arrears-box token. Any other
            // status value sends nothing at all on that token.
            if (TeamDetailInfo.Status == 0)
            {
                Messenger.Default.Send(false, VMMessageToken.TeamMain_TeamShowArrearsBox);
            }
            else if (TeamDetailInfo.Status == -1)
            {
                Messenger.Default.Send(true, VMMessageToken.TeamMain_TeamShowArrearsBox);
            }
            // The font size comes from the stored system settings. The handler registered below
            // re-reads the same setting whenever Settings_NoteFontSizeChange arrives and ignores
            // the int carried by the message.
            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            // This is the blank draft behind the new-note box. Its ApiNoteInfo carries only the
            // team id at first. ShowRemindBoxCommand and ShowAppointeeBoxCommand hand this same
            // ApiNoteInfo to TeamNoteRemindBox, and AddNoteSave later reads its remindSetting and
            // appointeeSetting to build the save request.
            AddNoteItem = new TeamNoteItemViewModel()
            {
                TeamId = _teamId,
                ApiNoteInfo = new NoteListInfo()
                {
                    TeamId = _teamId
                }
            };
            // The list starts as an empty collection so that the message handlers registered below
            // never meet a null list before the first load finishes. InitDataInfo later assigns a
            // new collection instead of filling this one.
            TeamNoteItems = new ObservableCollection<TeamNoteItemViewModel>();
            // Passing true wraps this first load in the Main_LoadingBegin and Main_LoadingEnd
            // messages. Reloads triggered later by messages or failures call InitDataInfo without
            // the flag and show no loading state.
            InitDataInfo(true);
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, (i) =>
            {
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });//团队内容字体大小变更
            // From here on the tokens are built from _teamId. TeamNoteItemViewModel sends the
            // enter-edit, cancel, delete, change and completed messages with tokens built the same
            // way from its own TeamId, which ConvertToVM and the draft setup set to this page's
            // id.
            Messenger.Default.Register<TeamNoteRemindChangeMsg>(this, VMMessageToken.TeamRemind_TeamNoteRemindChange(_teamId), TeamNoteRemindChange);//团队子项提醒变更
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_NoteEnterEdit(_teamId), NoteEnterEdit);//子项进入编辑
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_NoteCancelEdit(_teamId), NoteCancelEdit);//子项取消编辑
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_NoteDelete(_teamId), NoteDelete);//子项内容删除
            Messenger.Default.Register<TeamNoteRemindChangeMsg>(this, VMMessageToken.TeamNote_NoteChange(_teamId), NoteChange);//子项内容修改
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_NoteCompleted(_teamId), NoteCompleted);//子项内容完成
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_NotePageReload(_teamId), (i) =>
            {
                InitDataInfo();
            });//重新刷新团队内容页
            // Team_TeamListReload is a shared token. The page re-reads its details on every such
            // message, including the ones this class itself sends after deletes, completions and
            // reminder changes.
            Messenger.Default.Register<string>(this, VMMessageToken.Team_TeamListReload, (s) =>
            {
                TeamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
            });//重新刷TEAM详情
            Messenger.Default.Register<string>(this, VMMessageToken.TeamNote_TeamNotePageGoItem(_teamId), TeamNotePageGoItem);//通知指定projectControl跳转到相应子项
            // Fresh details are fetched with the flag true on a worker thread. Their Version is
            // stored as the cached team version unconditionally, unlike the one-step rule used
            // after writes. Later version comparisons therefore start from the server's value.
            Task.Factory.StartNew(() =>
            {
                TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId, true);
                TeamService.TeamVersionNumSet(_teamId, teamDetailInfo.Version);
                TeamDetailInfo = teamDetailInfo;
            });
        }
        #region 初始化
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataInfo(bool isFirst = false)
        {
            // A non-null snapshot means some note was in edit when this load started. Before the
            // list is reloaded, the server-side hold on that note is released with saveType 0.
            if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null)
            {
                // The snapshot is copied into a local variable so the task releases the note that
                // was recorded now, even if another handler replaces the global before the task
                // runs. The same reference is used for the check that clears the global at the end
                // of the task.
                var releaseInfo = GlobalInfo.TempEditTeamNoteItemApiNoteInfo;
                new Task(() =>
                {
                    string teamVersion = TeamService.TeamVersionNumGet(releaseInfo.TeamId);
                    ApiResult<ApiVersionResult> postNoteUnOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                    {
                        contentId = releaseInfo.cId,
                        teamId = releaseInfo.TeamId,
                        version = teamVersion,
                        saveType = 0
                    });
                    // The returned team version is stored only when it is exactly one above the
                    // version that was sent. Example: cached "12" and returned "13" stores 13;
                    // returned "15" leaves the cache at "12". The same rule follows every occupy,
                    // save and complete call in this class.
                    if (postNoteUnOccupyApiResult.code == 200 && ExtConvert.ToInt(postNoteUnOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                    {
                        TeamService.TeamVersionNumSet(releaseInfo.TeamId, postNoteUnOccupyApiResult.data.version);
                    }
                    // Cleared inside the background task, after the release call, so a
                    // NoteEnterEdit arriving meanwhile can still see the old lock holder; a
                    // snapshot that such an edit took since then stays.
                    if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo == releaseInfo)
                        GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                }).Start();//取消占用
            }
            // True is sent on this token on every load, first or not. Delete, change and save
            // paths send false on the same token, and what the flag selects is up to the receiver.
            Messenger.Default.Send(true, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新词条提醒
            if (isFirst)
            {
                Messenger.Default.Send("", VMMessageToken.Main_LoadingBegin);
            }
            // The whole load runs on a worker thread. It builds a new local collection first and
            // only publishes it once all pages and the carry-over below are done.
            new Task(() =>
            {
                ObservableCollection<TeamNoteItemViewModel> teamNoteItems = new ObservableCollection<TeamNoteItemViewModel>();
                // Pages of 500 are requested starting at page 1, and a page shorter than 500 ends
                // the loop. Example: 1,120 notes take pages 1, 2 and 3, with 500, 500 and 120
                // items. Exactly 1,000 notes need a fourth request that returns 0 items. A non-200
                // code stops the loop and keeps the pages already read, so a failure on page 2
                // leaves only the first 500 notes.
                int pageIndex = 1;
                int pageSize = 500;
                ApiResult<NoteListResult> noteListApiResult;
                TeamNoteItemViewModel TeamNoteItemVM;
                while (true)
                {
                    noteListApiResult = APIServices.TeamService.NoteList(new NoteListPost()
                    {
                        teamId = _teamId,
                        page = pageIndex,
                        pageSize = pageSize
                    });
                    if (noteListApiResult.code == 200)
                    {
                        foreach (var apiNoteInfo in noteListApiResult.data.datas)
                        {
                            TeamNoteItemVM = ConvertToVM(apiNoteInfo);
                            teamNoteItems.Add(TeamNoteItemVM);
                        }
                        if (noteListApiResult.data.datas.Count < pageSize)
                        {
                            pageIndex = 1;
                            break;
                        }
                        pageIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
                // The first item of the old list with IsReadOnly false is the note in edit. Its
                // view model object, which holds the user's unsaved Content, is put in place of
                // the freshly built one at the same index, so the open editor survives the reload.
                if (TeamNoteItems != null && TeamNoteItems.Count > 0)
                {
                    TeamNoteItemViewModel editItem = TeamNoteItems.Where(c => !c.IsReadOnly).FirstOrDefault();
                    if (editItem != null)
                    {
                        // If the edited note no longer exists on the server, IndexOf gives -1 and
                        // the edit is not carried over.
                        var newEditItem = teamNoteItems.Where(c => c.CId == editItem.CId).FirstOrDefault();
                        int index = teamNoteItems.IndexOf(newEditItem);
                        if (index >= 0)
                        {
                            teamNoteItems.Remove(newEditItem);
                            teamNoteItems.Insert(index, editItem);
                        }
                    }
                }
                // The new list is swapped in with one assignment. Bindings then receive the
                // complete list at once instead of seeing items added one by one, and IsHasNotes
                // is derived from it straight after.
                TeamNoteItems = teamNoteItems;
                if (TeamNoteItems != null && TeamNoteItems.Count > 0)
                {
                    IsHasNotes = true;
                }
                else
                {
                    IsHasNotes = false;
                }
                // This step collects each note assigned to the current user whose appointee entry
                // still has State 0, and sets that State to 1 locally. The ids are then reported
                // together in one TeamNoteRead call. Example: three notes assigned to me, two of
                // them at State 0, gives one call carrying those two ids.
                List<string> contentIds = new List<string>();
                foreach (var item in TeamNoteItems)
                {
                    if (item.IsAppointee)
                    {
                        TeamAppointeeItemViewModel myAppointeeItem = item.TeamAppointeeItems.Where(c => c.UserId == GlobalInfo.UserId && c.State == 0).FirstOrDefault();
                        if (myAppointeeItem != null)
                        {
                            myAppointeeItem.State = 1;
                            contentIds.Add(item.CId);
                        }
                    }
                }
                if (contentIds.Count > 0)
                {
                    // After the read report, the team list is refreshed from the server and
                    // Team_TeamListReload is broadcast. That message also makes this page re-read
                    // TeamDetailInfo through the handler registered in the constructor.
                    APIServices.TeamService.TeamNoteRead(new NoteReadPost()
                    {
                        teamId = _teamId,
                        version = TeamDetailInfo.Version,
                        contentIds = contentIds
                    });//通知已阅读
                    TeamService.TeamDetailInfoListFromServer();
                    Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷新TEAM详情
                }
                // The end of loading is posted to the UI thread. Only the first load sent the
                // matching begin message, so only the first load sends this one.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (isFirst)
                    {
                        Messenger.Default.Send("", VMMessageToken.Main_LoadingEnd);
                    }
                });
            }).Start();
        }
        /// <summary>
        /// 团队内容提醒更改通知
        /// </summary>
        /// <param name="msg"></param>
        private void TeamNoteRemindChange(TeamNoteRemindChangeMsg msg)
        {
            // An empty cId or "0" means the change concerns the draft for a new note, which has no
            // server id yet. Otherwise the list item with that cId is updated in place, and an
            // unknown id is ignored. Only reminder, appointee and edit-button fields change;
            // content, colour and operation fields stay as they were.
            if (ExtConvert.IsEmpty(msg.CId) || msg.CId == "0")
            {
                AddNoteItem = ConvertToVM_Remind(msg.ApiNoteInfo, AddNoteItem);
            }
            else
            {
                TeamNoteItemViewModel noteItem = TeamNoteItems.Where(c => c.CId == msg.CId).FirstOrDefault();
                if (noteItem != null)
                {
                    noteItem = ConvertToVM_Remind(msg.ApiNoteInfo,noteItem);
                }
            }
        }
        /// <summary>
        /// 子项进入编辑
        /// </summary>
        /// <param name="cId"></param>
        private void NoteEnterEdit(string cId)
        {
            //取消之前的编辑
            if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null)
            {
                // Before another note enters edit, the note recorded in the snapshot is rebuilt
                // from that snapshot through ConvertToVM. This puts back the server state over any
                // unsaved changes shown in it. Its server hold is then released on a worker task.
                TeamNoteItemViewModel tagItem = TeamNoteItems.Where(c => c.CId == GlobalInfo.TempEditTeamNoteItemApiNoteInfo.cId).FirstOrDefault();
                tagItem = ConvertToVM(GlobalInfo.TempEditTeamNoteItemApiNoteInfo, tagItem);
                new Task(() =>
                {
                    string teamVersion = TeamService.TeamVersionNumGet(tagItem.TeamId);
                    ApiResult<ApiVersionResult> postNoteUnOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                    {
                        contentId = tagItem.CId,
                        teamId = tagItem.TeamId,
                        version = teamVersion,
                        saveType = 0
                    });
                    if (postNoteUnOccupyApiResult.code == 200 && ExtConvert.ToInt(postNoteUnOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                    {
                        TeamService.TeamVersionNumSet(tagItem.TeamId, postNoteUnOccupyApiResult.data.version);
                    }
                }).Start();
            }
            //进入编辑
            TeamNoteItemViewModel noteVM = TeamNoteItems.Where(c => c.CId == cId).FirstOrDefault();
            if (noteVM != null)
            {
                // The snapshot is a copy, made by ExtConvert.CopySameFieldsObject, of the note's
                // ApiNoteInfo taken before editing starts. NoteSaveCommand compares the current
                // reminder and appointee settings with it to choose actionType 1, 2 or 3. Cancel
                // and switch use it to restore the note. If cId is not in the list, the global is
                // left as it was.
                GlobalInfo.TempEditTeamNoteItemApiNoteInfo = ExtConvert.CopySameFieldsObject(new NoteListInfo(), noteVM.ApiNoteInfo);
            }
            // The new-note box is closed and every other item is forced back to read-only. As a
            // result at most one item is in edit, together with the note that just entered edit.
            IsShowAddNoteBox = false;
            TeamNoteItems.Where(c => c.CId != cId && !c.IsReadOnly).ToList().ForEach((c) =>
            {
                c.IsReadOnly = true;
            });
        }
        /// <summary>
        /// 子项取消编辑
        /// </summary>
        /// <param name="cId"></param>
        private void NoteCancelEdit(string cId)
        {
            // The handler acts only when the snapshot belongs to this cId, so a cancel for any
            // other note does nothing. The note is restored from the snapshot and made read-only,
            // and the global snapshot is cleared before the release request goes out. The local
            // tagItem keeps the ids the task needs.
            if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.cId == cId)
            {
                TeamNoteItemViewModel tagItem = TeamNoteItems.Where(c => c.CId == GlobalInfo.TempEditTeamNoteItemApiNoteInfo.cId).FirstOrDefault();
                tagItem = ConvertToVM(GlobalInfo.TempEditTeamNoteItemApiNoteInfo, tagItem);
                tagItem.IsReadOnly = true;
                GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                new Task(() =>
                {
                    string teamVersion = TeamService.TeamVersionNumGet(tagItem.TeamId);
                    ApiResult<ApiVersionResult> postNoteUnOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                    {
                        contentId = tagItem.CId,
                        teamId = tagItem.TeamId,
                        version = teamVersion,
                        saveType = 0
                    });
                    if (postNoteUnOccupyApiResult.code == 200 && ExtConvert.ToInt(postNoteUnOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                    {
                        TeamService.TeamVersionNumSet(tagItem.TeamId, postNoteUnOccupyApiResult.data.version);
                    }
                }).Start();
            }
        }
        /// <summary>
        /// 团队内容自身删除
        /// </summary>
        /// <param name="cId"></param>
        private void NoteDelete(string cId)
        {
            // An unknown id ends the call silently. The same three checks as in the item commands
            // follow in order: user state must be 0, a permission with value 4 must exist, and the
            // note must not be held by another user. Any failed check shows a dialog and stops.
            TeamNoteItemViewModel tagItem = TeamNoteItems.Where(c => c.CId == cId).FirstOrDefault();
            if (tagItem == null)
            {
                return;
            }
            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
            if (teamDetailInfo.MyUserState != 0)
            {
                MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能删除内容", "提示");
                return;
            }
            if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 4).Count() < 1)
            {
                MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                return;
            }
            if (tagItem.ApiNoteInfo.occupyUserId > 0 && tagItem.ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
            {
                // When the user who holds the note is not found in TeamService.TeamUsersGet, the
                // message shows this fixed placeholder instead of a real name.
                string userRealName = "未知";
                List<TeamUserInfo> teamUsers = TeamService.TeamUsersGet(_teamId);
                var user = teamUsers.Where(c => c.userId == tagItem.ApiNoteInfo.occupyUserId).FirstOrDefault();
                if (user != null)
                {
                    userRealName = user.userRealName;
                }
                MessageBoxMainInfo.ShowDialog($"《{userRealName}》在编辑本条内容，请稍后再试。", "提示");
                return;
            }
            // Deletion first takes the server hold with saveType 1. If that call fails, the
            // server's message is shown on the UI thread and nothing is removed, either locally or
            // on the server.
            new Task(() =>
            {
                //占用
                string teamVersion = TeamService.TeamVersionNumGet(_teamId);
                ApiResult<ApiVersionResult> postNoteOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                {
                    contentId = cId,
                    teamId = _teamId,
                    version = teamVersion,
                    saveType = 1
                });
                if (postNoteOccupyApiResult.code != 200)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        MessageBoxMainInfo.ShowDialog(postNoteOccupyApiResult.msg, "提示");
                    });
                    return;
                }
                if (ExtConvert.ToInt(postNoteOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                {
                    TeamService.TeamVersionNumSet(_teamId, postNoteOccupyApiResult.data.version);
                }
                // The item leaves the list before the delete request is sent, and every remaining
                // item with a sort at or above the removed one drops by one. Example: removing
                // sort 3 out of 5 turns 4 and 5 into 3 and 4. The removed item is out of the list
                // before the loop runs, so it is not changed.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    TeamNoteItems.Remove(tagItem);
                    foreach (var item in TeamNoteItems.Where(c => c.ApiNoteInfo.sort >= tagItem.ApiNoteInfo.sort))
                    {
                        item.ApiNoteInfo.sort -= 1;
                    }
                    if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.cId == cId)
                    {
                        GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                    }
                });
                // The version is read again because the occupy call above may have raised the
                // cached version by one.
                teamVersion = TeamService.TeamVersionNumGet(_teamId);
                // A delete is a NoteSave with actionType 3 that carries only the cId. Content and
                // settings are left out of the request.
                ApiResult<NoteSaveResult> saveNoteApiResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                {
                    teamId = _teamId,
                    version = teamVersion,
                    note = new NoteSavePostInfo()
                    {
                        actionType = 3,
                        cId = cId,
                    }
                });
                // On failure the list is reloaded from the server, which brings back the item
                // removed above, and the server message is shown. On success the version is
                // updated and any reminder cache entry for the note is dropped.
                if (saveNoteApiResult.code != 200 || !saveNoteApiResult.data.notesResult.isSave)
                {
                    InitDataInfo();
                    MessageBoxMainInfo.ShowDialog(saveNoteApiResult.msg, "提示");
                }
                if (saveNoteApiResult.code == 200 && saveNoteApiResult.data.notesResult.isSave)
                {
                    if (ExtConvert.ToInt(saveNoteApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                    {
                        TeamService.TeamVersionNumSet(_teamId, saveNoteApiResult.data.version);//保存团队版本号
                    }
                    //从提醒缓存中去除
                    ContentListTimeInfo contentListTimeInfo = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == cId).FirstOrDefault();
                    // Only when a reminder entry existed does the page reload reminders, refetch
                    // the team details with the flag true and broadcast Team_TeamListReload.
                    if (contentListTimeInfo != null)
                    {
                        GlobalInfo.TempTeamRemindNoteList.Remove(contentListTimeInfo);
                        Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                        TeamService.TeamDetailInfoGetById(_teamId, true);
                        Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                    }
                }
            }).Start();
        }
        /// <summary>
        /// 子项内容变更
        /// </summary>
        /// <param name="msg"></param>
        private void NoteChange(TeamNoteRemindChangeMsg msg)
        {
            // The message carries the server detail after a successful edit save, and the item is
            // rebuilt from it through ConvertToVM. The reminder cache entry for the note is then
            // replaced from the new settings.
            TeamNoteItemViewModel noteItem = TeamNoteItems.Where(c => c.CId == msg.CId).FirstOrDefault();
            if (noteItem != null)
            {
                noteItem = ConvertToVM(msg.ApiNoteInfo, noteItem);
            }
            ContentListTimeInfo contentListTimeInfo = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == noteItem.CId).FirstOrDefault();
            // Any old reminder entry is dropped. A new entry is added only when the note has a
            // reminder, has appointee settings, and lists the current user among the appointees.
            // The reloads run if there was an old entry or the note now has a reminder. Example: a
            // reminder assigned only to another user removes the old entry and adds none.
            if (contentListTimeInfo != null || noteItem.ApiNoteInfo.remindSetting != null)
            {
                if (contentListTimeInfo != null)
                {
                    GlobalInfo.TempTeamRemindNoteList.Remove(contentListTimeInfo);
                }
                if (noteItem.ApiNoteInfo.remindSetting != null && noteItem.ApiNoteInfo.appointeeSetting != null)
                {
                    //指派给了自己
                    if (noteItem.ApiNoteInfo.appointeeSetting.appointeesUser.Where(c => c.userId == GlobalInfo.UserId).Count() > 0)
                    {
                        // The new cache entry copies the reminder fields from the server record.
                        // fontColor is taken from the item, whose FontColor setter has already
                        // normalised it.
                        contentListTimeInfo = new ContentListTimeInfo()
                        {
                            teamId = _teamId,
                            cId = noteItem.ApiNoteInfo.cId,
                            content = noteItem.ApiNoteInfo.content,
                            fontColor = noteItem.FontColor,
                            isRemind = true,
                            remindDateType = noteItem.ApiNoteInfo.remindSetting.remindDateType,
                            remindRealDateTime = noteItem.ApiNoteInfo.remindSetting.remindRealDateTime,
                            remindDateTime = noteItem.ApiNoteInfo.remindSetting.remindDateTime,
                            remindCycleType = noteItem.ApiNoteInfo.remindSetting.remindCycleType,
                            remindCycleInterval = noteItem.ApiNoteInfo.remindSetting.remindCycleInterval,
                            remindCycleSpecific = noteItem.ApiNoteInfo.remindSetting.remindCycleSpecific,
                            remindEndTime = noteItem.ApiNoteInfo.remindSetting.remindEndTime,
                            remindRType = noteItem.ApiNoteInfo.remindSetting.remindRType,
                            remindDelayTime = noteItem.ApiNoteInfo.remindSetting.remindDelayTime
                        };
                        GlobalInfo.TempTeamRemindNoteList.Add(contentListTimeInfo);
                    }
                }
                Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                TeamService.TeamDetailInfoGetById(_teamId, true);
                Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
            }
        }
        /// <summary>
        /// 团队子项完成
        /// </summary>
        /// <param name="cId"></param>
        private void NoteCompleted(string cId)
        {
            TeamNoteItemViewModel tagItem = TeamNoteItems.Where(c => c.CId == cId).FirstOrDefault();
            if (tagItem == null)
            {
                return;
            }
            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
            // There are two rule sets. A note with at least one appointee can be completed only by
            // one of its appointees, and then user state and permission are not checked. A note
            // without appointees requires user state 0 and a permission with value 5.
            // CompletedCommand's can-execute check follows the same split.
            if (tagItem.ApiNoteInfo.appointeeSetting != null && tagItem.ApiNoteInfo.appointeeSetting.appointeesUser != null && tagItem.ApiNoteInfo.appointeeSetting.appointeesUser.Count > 0)
            {
                if (tagItem.ApiNoteInfo.appointeeSetting.appointeesUser.Where(c => c.userId == GlobalInfo.UserId).Count() < 1)
                {
                    MessageBoxMainInfo.ShowDialog("该内容没有指派给你！", "提示");
                    return;
                }
            }
            else
            {
                if (teamDetailInfo.MyUserState != 0)
                {
                    MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能完成内容", "提示");
                    return;
                }
                if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 5).Count() < 1)
                {
                    MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                    return;
                }
            }
            // Loading starts before the worker task. The UI callback below sends Main_LoadingEnd
            // on both the failure path and the success path.
            Messenger.Default.Send("", VMMessageToken.Main_LoadingBegin);
            new Task(() =>
            {
                // The request carries the cached team version. The response supplies versonNum,
                // the updated appointee list, the next real reminder time, isCompleted and the
                // server's sort for the note, and all of them are applied on the UI thread.
                ApiResult<NoteCompleteResult> postNoteUnOccupyApiResult = APIServices.TeamService.TeamNoteCompleteSave(new NoteCompletePost()
                {
                    teamId = _teamId,
                    contentId = cId,
                    version = TeamService.TeamVersionNumGet(_teamId)
                });
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (postNoteUnOccupyApiResult.code != 200)
                    {
                        MessageBoxMainInfo.ShowDialog(postNoteUnOccupyApiResult.msg, "提示");
                    }
                    else
                    {
                        string teamVersion = TeamService.TeamVersionNumGet(_teamId);
                        if (ExtConvert.ToInt(postNoteUnOccupyApiResult.data.versonNum) - ExtConvert.ToInt(teamVersion) == 1)
                        {
                            TeamService.TeamVersionNumSet(_teamId, postNoteUnOccupyApiResult.data.versonNum);
                        }
                        if (tagItem.ApiNoteInfo.appointeeSetting != null)
                        {
                            // The server's appointee list replaces the local one, so each
                            // appointee's state reflects this completion. The next reminder time
                            // is also taken from the server when the note has a reminder.
                            tagItem.ApiNoteInfo.appointeeSetting.appointeesUser = postNoteUnOccupyApiResult.data.appointees;
                        }
                        if (tagItem.ApiNoteInfo.remindSetting != null)
                        {
                            tagItem.ApiNoteInfo.remindSetting.remindRealDateTime = postNoteUnOccupyApiResult.data.realRemindTime;
                        }
                        // When isCompleted is 1 the note is marked done and may move within the
                        // list. Any other value leaves status and position unchanged and only
                        // triggers the reminder and team reloads in the else branch.
                        if (postNoteUnOccupyApiResult.data.isCompleted == 1)
                        {
                            tagItem.ApiNoteInfo.status = 1;
                            tagItem.IsCompleted = true;

                            teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
                            // Completion action 1 moves the note to the top with sort 1, 2 moves
                            // it to the bottom with sort equal to the item count; any other value
                            // leaves it in place. Example with 5 items, completing sort 3 under
                            // action 2: sorts 4 and 5 drop by one and the item becomes 5.
                            if (teamDetailInfo.NoteCompleteActionType == 1)
                            {
                                // Under action 1 the items at or above the completed one, the
                                // completed item included, move down one place before it is set to
                                // 1. Example: completing sort 3 out of 5 turns 1, 2 and 3 into 2,
                                // 3 and 4, then sets the item to 1; items 4 and 5 keep their
                                // values.
                                foreach (var item in TeamNoteItems.Where(c => c.ApiNoteInfo.sort <= tagItem.ApiNoteInfo.sort))
                                {
                                    item.ApiNoteInfo.sort += 1;
                                }
                                tagItem.ApiNoteInfo.sort = 1;

                                TeamNoteItems.Remove(tagItem);
                                TeamNoteItems.Insert(0, tagItem);
                            }
                            else if (teamDetailInfo.NoteCompleteActionType == 2)
                            {
                                foreach (var item in TeamNoteItems.Where(c => c.ApiNoteInfo.sort > tagItem.ApiNoteInfo.sort))
                                {
                                    item.ApiNoteInfo.sort -= 1;
                                }
                                tagItem.ApiNoteInfo.sort = TeamNoteItems.Count;

                                TeamNoteItems.Remove(tagItem);
                                TeamNoteItems.Add(tagItem);
                            }
                            //从提醒缓存中去除
                            ContentListTimeInfo contentListTimeInfo = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == cId).FirstOrDefault();
                            if (contentListTimeInfo != null)
                            {
                                GlobalInfo.TempTeamRemindNoteList.Remove(contentListTimeInfo);
                                Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                                TeamService.TeamDetailInfoGetById(_teamId, true);
                                Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                            }
                        }
                        else
                        {
                            Messenger.Default.Send(true, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                            TeamService.TeamDetailInfoGetById(_teamId, true);
                            Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                        }
                        // The author fields are set to the current user and the current time.
                        // ConvertToVM then runs again so that the operation label, dot colour,
                        // icons and edit button reflect the completed record.
                        tagItem.ApiNoteInfo.updateUserAvatar = UserService.UserInfoGet().Avatar;
                        tagItem.ApiNoteInfo.updateUserRealName = teamDetailInfo.MyUserRealName;
                        tagItem.ApiNoteInfo.updateTime = DateTime.Now.ToString();
                        tagItem = ConvertToVM(tagItem.ApiNoteInfo, tagItem);
                        // When the sort worked out locally differs from the sort the server
                        // returned, the whole list is reloaded so the order matches the server.
                        // Example: action 1 set the item to 1 locally but the server reports 5.
                        if (tagItem.ApiNoteInfo.sort != postNoteUnOccupyApiResult.data.sort)
                        {
                            InitDataInfo();
                        }
                    }
                    Messenger.Default.Send("", VMMessageToken.Main_LoadingEnd);
                });
            }).Start();
        }
        /// <summary>
        /// 项目控件定位跳转
        /// </summary>
        /// <param name="cId"></param>
        private void TeamNotePageGoItem(string cId)
        {
            // An unknown id is ignored. A found item is sent as the item view model itself on the
            // plain string token "TeamNote_GoToItem", which is not built from the team id.
            TeamNoteItemViewModel noteItem = TeamNoteItems.Where(c => c.CId == cId).FirstOrDefault();
            if (noteItem == null)
            {
                return;
            }
            Messenger.Default.Send(noteItem, "TeamNote_GoToItem");//跳转
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// Builds or refreshes an item from a server record. With vm null a new view model is
        /// created; otherwise the given one is updated in place and returned. IsReadOnly is never
        /// set here, so an item in edit keeps its edit state. TeamDetailInfo must already be loaded
        /// because the edit button label reads from it.
        /// </summary>
        TeamNoteItemViewModel ConvertToVM(NoteListInfo apiModel, TeamNoteItemViewModel vm = null)
        {
            if (vm == null)
            {
                vm = new TeamNoteItemViewModel();
            }
            vm.TeamId = _teamId;
            vm.ApiNoteInfo = apiModel;
            vm.CId = apiModel.cId;
            // updateTime is parsed by ExtConvert.ToDate and shown as year/month/day hour:minute.
            // The avatar falls back to GlobalInfo.DefaultAvatar when the record has none.
            vm.OperationTime = ExtConvert.ToDate(apiModel.updateTime).ToString("yyyy/MM/dd HH:mm");
            vm.OperationAvatar = apiModel.updateUserAvatar;
            if (ExtConvert.IsEmpty(vm.OperationAvatar))
            {
                vm.OperationAvatar = GlobalInfo.DefaultAvatar;
            }
            vm.OperationUserName = apiModel.updateUserRealName;
            // Label precedence works as follows. The edit label is the default, status 1 switches
            // it to the completion label, and equal createTime and updateTime strings switch it to
            // the creation label last. So a completed note that was never updated after creation
            // still shows the creation label.
            vm.OperationTypeName = "修改";
            if (apiModel.status == 1)
            {
                vm.IsCompleted = true;
                vm.OperationTypeName = "完成";
            }
            if (apiModel.createTime == apiModel.updateTime)
            {
                vm.OperationTypeName = "创建";
            }
            vm.Content = apiModel.content;
            vm.FontColor = apiModel.fontColor;
            // An empty colour, or one shorter than 6 characters, falls back to
            // GlobalInfo.NoteFontColor. Longer values pass to the FontColor setter, which trims
            // and lower-cases them.
            if (ExtConvert.IsEmpty(vm.FontColor) || vm.FontColor.Length < 6)
            {
                vm.FontColor = GlobalInfo.NoteFontColor;
            }
            // A reminder counts only when remindRealDateTime is not empty. A real time in the past
            // makes the dot red. An active delay, meaning remindDelayTime later than now, resets
            // the dot to the default colour and shows the delay string. Example: real time an hour
            // ago and delay an hour ahead gives IsDelayTime true and the default dot.
            if (apiModel.remindSetting != null && !ExtConvert.IsEmpty(apiModel.remindSetting.remindRealDateTime))
            {
                vm.IsTimeRemind = true;
                vm.RemindStr = RemindDate.TeamLogGetRemindStr(apiModel.remindSetting);
                vm.IsImportant = apiModel.remindSetting.remindRType == 1 ? true : false;
                if (ExtConvert.ToDate(apiModel.remindSetting.remindRealDateTime) < DateTime.Now)
                {
                    vm.DotColour = GlobalInfo.NoteFontDotRedColor;
                }
                else
                {
                    vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                }
                if (!ExtConvert.IsEmpty(apiModel.remindSetting.remindDelayTime) && ExtConvert.ToDate(apiModel.remindSetting.remindDelayTime) > DateTime.Now)
                {
                    vm.IsDelayTime = true;
                    vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                    vm.DelayTimeStr = apiModel.remindSetting.remindDelayTime;
                }
                else
                {
                    vm.IsDelayTime = false;
                }
            }
            else
            {
                vm.IsTimeRemind = false;
                vm.RemindStr = "";
                vm.IsImportant = false;
                vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                vm.IsDelayTime = false;
                vm.DelayTimeStr = "";
            }
            // A completed note always shows the default dot colour, overriding the red dot or
            // delay colour chosen above.
            if (vm.IsCompleted)
            {
                vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
            }
            // Appointee rows are rebuilt from appointeesUser on every call. An empty list gives
            // IsAppointee false. completedType 1 selects the partial-assignment icon, and any
            // other value or missing settings selects the plain one.
            if (apiModel.appointeeSetting != null)
            {
                ObservableCollection<TeamAppointeeItemViewModel> appointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();
                foreach (var appointeesUserInfo in apiModel.appointeeSetting.appointeesUser)
                {
                    TeamAppointeeItemViewModel appointeeItemVM = new TeamAppointeeItemViewModel()
                    {
                        UserRealName = appointeesUserInfo.userRealName,
                        UserId = appointeesUserInfo.userId,
                        State = appointeesUserInfo.state
                    };
                    appointeeItems.Add(appointeeItemVM);
                }
                vm.TeamAppointeeItems = appointeeItems;
                if (vm.TeamAppointeeItems.Count > 0)
                {
                    vm.IsAppointee = true;
                }
                else
                {
                    vm.IsAppointee = false;
                }
                if (apiModel.appointeeSetting.completedType == 1)
                {
                    vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
                }
                else
                {
                    vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
                }
            }
            else
            {
                vm.TeamAppointeeItems = null;
                vm.IsAppointee = false;
                vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            }
            // The edit button label first reflects a hold by another user. User state -1 or 1 then
            // overrides that label. Example: user state 1 on a note held by someone else shows the
            // paused label.
            if (apiModel.occupyUserId > 0 && apiModel.occupyUserId != GlobalInfo.UserId)
            {
                vm.EditBtnStr = "编辑（占用）";
            }
            else
            {
                vm.EditBtnStr = "编辑";
            }
            if (TeamDetailInfo.MyUserState == -1)
            {
                vm.EditBtnStr = "编辑（欠费）";
            }
            else if (TeamDetailInfo.MyUserState == 1)
            {
                vm.EditBtnStr = "编辑（暂停）";
            }
            return vm;
        }
        /// <summary>
        /// Applies the same reminder, appointee and edit-button mapping as ConvertToVM to an
        /// existing, non-null item. Content, colour, operation fields and completion are left
        /// alone. Unlike ConvertToVM, it does not reset IsDelayTime when there is no reminder, and
        /// it does not force the default dot for completed notes.
        /// </summary>
        TeamNoteItemViewModel ConvertToVM_Remind(NoteListInfo apiModel, TeamNoteItemViewModel vm)
        {
            if (apiModel.remindSetting != null && !ExtConvert.IsEmpty(apiModel.remindSetting.remindRealDateTime))
            {
                vm.IsTimeRemind = true;
                vm.RemindStr = RemindDate.TeamLogGetRemindStr(apiModel.remindSetting);
                vm.IsImportant = apiModel.remindSetting.remindRType == 1 ? true : false;
                if (ExtConvert.ToDate(apiModel.remindSetting.remindRealDateTime) < DateTime.Now)
                {
                    vm.DotColour = GlobalInfo.NoteFontDotRedColor;
                }
                else
                {
                    vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                }
                if (!ExtConvert.IsEmpty(apiModel.remindSetting.remindDelayTime) && ExtConvert.ToDate(apiModel.remindSetting.remindDelayTime) > DateTime.Now)
                {
                    vm.IsDelayTime = true;
                    vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                    vm.DelayTimeStr = apiModel.remindSetting.remindDelayTime;
                }
                else
                {
                    vm.IsDelayTime = false;
                }
            }
            else
            {
                vm.IsTimeRemind = false;
                vm.RemindStr = "";
                vm.IsImportant = false;
                vm.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                vm.DelayTimeStr = "";
            }
            if (apiModel.appointeeSetting != null)
            {
                ObservableCollection<TeamAppointeeItemViewModel> appointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();
                foreach (var appointeesUserInfo in apiModel.appointeeSetting.appointeesUser)
                {
                    TeamAppointeeItemViewModel appointeeItemVM = new TeamAppointeeItemViewModel()
                    {
                        UserRealName = appointeesUserInfo.userRealName,
                        UserId = appointeesUserInfo.userId,
                        State = appointeesUserInfo.state
                    };
                    appointeeItems.Add(appointeeItemVM);
                }
                vm.TeamAppointeeItems = appointeeItems;
                if (vm.TeamAppointeeItems.Count > 0)
                {
                    vm.IsAppointee = true;
                }
                else
                {
                    vm.IsAppointee = false;
                }
                if (apiModel.appointeeSetting.completedType == 1)
                {
                    vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign_part.png";
                }
                else
                {
                    vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
                }
            }
            else
            {
                vm.TeamAppointeeItems = null;
                vm.IsAppointee = false;
                vm.AppointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            }
            if (apiModel.occupyUserId > 0 && apiModel.occupyUserId != GlobalInfo.UserId)
            {
                vm.EditBtnStr = "编辑（占用）";
            }
            else
            {
                vm.EditBtnStr = "编辑";
            }
            if (TeamDetailInfo.MyUserState == -1)
            {
                vm.EditBtnStr = "编辑（欠费）";
            }
            else if (TeamDetailInfo.MyUserState == 1)
            {
                vm.EditBtnStr = "编辑（暂停）";
            }
            return vm;
        }
        #endregion
        #region VM
        /// <summary>
        /// 团队基本信息
        /// </summary>
        public TeamDetailInfo TeamDetailInfo
        {
            get
            {
                return _teamDetailInfo;
            }
            set
            {
                // ConvertToVM, ConvertToVM_Remind, AddNoteSave and InitDataInfo read this. It is
                // replaced by the constructor's worker task and on every Team_TeamListReload
                // message.
                _teamDetailInfo = value;
                RaisePropertyChanged(() => TeamDetailInfo);
            }
        }
        /// <summary>
        /// 是否显示新增团队内容框
        /// </summary>
        public bool IsShowAddNoteBox
        {
            get
            {
                return _isShowAddNoteBox;
            }
            set
            {
                // ShowAddNoteBox toggles this flag. NoteEnterEdit, AddNoteSave and
                // CancelAddNoteSaveCommand close the box.
                _isShowAddNoteBox = value;
                RaisePropertyChanged(() => IsShowAddNoteBox);
            }
        }
        /// <summary>
        /// 新增团队内容
        /// </summary>
        public TeamNoteItemViewModel AddNoteItem
        {
            get
            {
                return _addNoteItem;
            }
            set
            {
                _addNoteItem = value;
                RaisePropertyChanged(() => AddNoteItem);
            }
        }
        /// <summary>
        /// 日志集合
        /// </summary>
        public ObservableCollection<TeamNoteItemViewModel> TeamNoteItems
        {
            get
            {
                return _teamNoteItems;
            }
            set
            {
                // InitDataInfo replaces the whole collection. Handlers and commands look items up
                // by CId in whichever collection is current at the moment they run.
                _teamNoteItems = value;
                RaisePropertyChanged(() => TeamNoteItems);
            }
        }
        /// <summary>
        /// 团队内容是否存在
        /// </summary>
        public bool IsHasNotes
        {
            get
            {
                return _isHasNotes;
            }
            set
            {
                // The field starts as true, so the page reports notes present until the first load
                // finishes. InitDataInfo sets it from the loaded count, and AddNoteSave sets it to
                // true.
                _isHasNotes = value;
                RaisePropertyChanged(() => IsHasNotes);
            }
        }
        /// <summary>
        /// 团队内容字体大小
        /// </summary>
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
        /// 显示新增日志编辑框
        /// </summary>
        private RelayCommand _showAddNoteBox;
        public RelayCommand ShowAddNoteBox
        {
            get
            {
                if (_showAddNoteBox == null)
                {
                    _showAddNoteBox = new RelayCommand(() =>
                    {
                        //取消之前的编辑
                        if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null)
                        {
                            TeamNoteItemViewModel tagItem = TeamNoteItems.Where(c => c.CId == GlobalInfo.TempEditTeamNoteItemApiNoteInfo.cId).FirstOrDefault();
                            tagItem = ConvertToVM(GlobalInfo.TempEditTeamNoteItemApiNoteInfo, tagItem);
                            GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                            new Task(() =>
                            {
                                string teamVersion = TeamService.TeamVersionNumGet(_teamId);
                                ApiResult<ApiVersionResult> postNoteUnOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                                {
                                    contentId = tagItem.CId,
                                    teamId = _teamId,
                                    version = teamVersion,
                                    saveType = 0
                                });
                                if (postNoteUnOccupyApiResult.code == 200 && ExtConvert.ToInt(postNoteUnOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                {
                                    TeamService.TeamVersionNumSet(_teamId, postNoteUnOccupyApiResult.data.version);
                                }
                            }).Start();
                        }
                        TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
                        if (teamDetailInfo.MyUserState != 0)
                        {
                            MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能新建内容", "提示");
                            return;
                        }
                        // Opening the box requires user state 0 and a permission with value 2. The
                        // box toggles, so a second click closes it, and every item is forced back
                        // to read-only.
                        if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 2).Count() < 1)
                        {
                            MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                            return;
                        }
                        IsShowAddNoteBox = !IsShowAddNoteBox;
                        TeamNoteItems.Where(c => !c.IsReadOnly).ToList().ForEach((c) =>
                        {
                            c.IsReadOnly = true;
                        });
                    });
                }
                return _showAddNoteBox;
            }
            set
            {
                _showAddNoteBox = value;
            }
        }
        /// <summary>
        /// 新建保存
        /// </summary>
        private RelayCommand _addNoteSave;
        public RelayCommand AddNoteSave
        {
            get
            {
                if (_addNoteSave == null)
                {
                    _addNoteSave = new RelayCommand(() =>
                    {
                        // With empty content the command only closes the box. The draft and its
                        // reminder or appointee settings stay for the next time the box opens.
                        if (ExtConvert.IsEmpty(AddNoteItem.Content))
                        {
                            IsShowAddNoteBox = false;
                            return;
                        }
                        // The draft is filled with the current user and time before the server
                        // answers. It is the object that goes into the list, so these values show
                        // at once.
                        AddNoteItem.TeamId = _teamId;
                        AddNoteItem.OperationAvatar = UserService.UserInfoGet().Avatar;
                        AddNoteItem.OperationUserName = TeamDetailInfo.MyUserRealName;
                        AddNoteItem.OperationTypeName = "新建";
                        AddNoteItem.OperationTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                        //content save
                        NoteSavePostInfo addContentInfo = new NoteSavePostInfo()
                        {
                            actionType = 1,
                            cId = $"Content_ClientId_{_teamId}_{TeamNoteItems.Count}{1}",
                            content = AddNoteItem.Content,
                            fontColor = AddNoteItem.FontColor
                        };
                        // A colour equal to the default is sent as an empty string, the same way
                        // ConvertToVM treats an empty colour as the default.
                        if (addContentInfo.fontColor == GlobalInfo.NoteFontColor)
                        {
                            addContentInfo.fontColor = "";
                        }
                        // A reminder is sent only when remindDateTime is set, always with
                        // actionType 1 because the note is new. Appointees are sent only when
                        // there is at least one, and a missing pushTime is sent as -1.
                        if (AddNoteItem.ApiNoteInfo.remindSetting != null && !ExtConvert.IsEmpty(AddNoteItem.ApiNoteInfo.remindSetting.remindDateTime))
                        {
                            ContentRemindInfo contentRemindInfo = AddNoteItem.ApiNoteInfo.remindSetting;
                            addContentInfo.remindSetting = new NoteSyncContentRemindPost()
                            {
                                actionType = 1,
                                remindDateType = contentRemindInfo.remindDateType,
                                remindDateTime = contentRemindInfo.remindDateTime,
                                remindRealDateTime = contentRemindInfo.remindRealDateTime,
                                remindCycleType = contentRemindInfo.remindCycleType,
                                remindCycleInterval = contentRemindInfo.remindCycleInterval,
                                remindCycleSpecific = contentRemindInfo.remindCycleSpecific,
                                remindEndTime = contentRemindInfo.remindEndTime,
                                remindRType = contentRemindInfo.remindRType
                            };
                        }
                        if (AddNoteItem.ApiNoteInfo.appointeeSetting != null && AddNoteItem.ApiNoteInfo.appointeeSetting.appointeesUser.Count > 0)
                        {
                            ContentAppointeeInfo appointeeInfo = AddNoteItem.ApiNoteInfo.appointeeSetting;
                            addContentInfo.appointeeSetting = new NoteSyncContentAppointeesPost()
                            {
                                actionType = 1,
                                completedType = appointeeInfo.completedType,
                                pushTime = appointeeInfo.pushTime.HasValue ? appointeeInfo.pushTime.Value : -1,
                                pushOrder = appointeeInfo.pushOrder,
                                appointeesUser = new List<AppointeesUserInfo>()
                            };
                            foreach (var item in appointeeInfo.appointeesUser)
                            {
                                addContentInfo.appointeeSetting.appointeesUser.Add(new AppointeesUserInfo()
                                {
                                    state = item.state,
                                    userId = item.userId,
                                    userRealName = item.userRealName
                                });
                            }
                        }
                        //新建内容位置设置
                        TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
                        // With position type 1 the temporary id becomes Content_ClientId_{team}_1,
                        // nextId points at the current first item, and every existing sort rises
                        // by one. Otherwise the id built above stays; for team 7 with 3 items it
                        // is Content_ClientId_7_31, the count followed by a literal 1.
                        if (teamDetailInfo.NoteAddPositionType == 1)
                        {
                            addContentInfo.cId = $"Content_ClientId_{_teamId}_1";
                            TeamNoteItemViewModel firstItem = TeamNoteItems.FirstOrDefault();
                            if (firstItem != null)
                            {
                                addContentInfo.nextId = firstItem.CId;
                            }
                            foreach (var item in TeamNoteItems)
                            {
                                item.ApiNoteInfo.sort += 1;
                            }
                            TeamNoteItems.Insert(0, AddNoteItem);
                        }
                        else
                        {
                            TeamNoteItems.Add(AddNoteItem);
                        }
                        // The client id is stored on the draft so the response handler can find
                        // the item again. A reload in the meantime can replace the list, and then
                        // no item matches.
                        AddNoteItem.CId = addContentInfo.cId;
                        IsShowAddNoteBox = false;
                        IsHasNotes = true;
                        new Task(() =>
                        {
                            //保存到服务器上
                            string teamVersion = TeamService.TeamVersionNumGet(_teamId);
                            ApiResult<NoteSaveResult> saveNoteApiResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                            {
                                teamId = _teamId,
                                version = teamVersion,
                                note = addContentInfo
                            });
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                string clientId = addContentInfo.cId;
                                // When no item matches the client id, the response is not applied
                                // to any item. The draft is still replaced with a fresh blank one
                                // below.
                                TeamNoteItemViewModel noteItem = TeamNoteItems.Where(c => c.CId == clientId).FirstOrDefault();
                                if (noteItem != null)
                                {
                                    if (saveNoteApiResult.code == 200)
                                    {
                                        if (ExtConvert.ToInt(saveNoteApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                        {
                                            TeamService.TeamVersionNumSet(_teamId, saveNoteApiResult.data.version);//保存团队版本号
                                        }
                                        // Only a result whose clientId matches and whose isSave is
                                        // true rebuilds the item from the server detail, which
                                        // brings the server cId. Any other outcome leaves the
                                        // temporary id in place.
                                        if (saveNoteApiResult.data.notesResult.clientId == clientId && saveNoteApiResult.data.notesResult.isSave)
                                        {
                                            noteItem = ConvertToVM(saveNoteApiResult.data.notesResult.detail, noteItem);
                                        }
                                        // A reminder cache entry is added when the saved note has
                                        // a reminder and appointee settings that include the
                                        // current user. The reminder reload, team details refetch
                                        // and Team_TeamListReload broadcast are sent only in that
                                        // case.
                                        if (noteItem.ApiNoteInfo.remindSetting != null && noteItem.ApiNoteInfo.appointeeSetting != null)
                                        {
                                            //指派给了自己
                                            if (noteItem.ApiNoteInfo.appointeeSetting.appointeesUser.Where(c => c.userId == GlobalInfo.UserId).Count() > 0)
                                            {
                                                GlobalInfo.TempTeamRemindNoteList.Add(new ContentListTimeInfo()
                                                {
                                                    teamId = _teamId,
                                                    cId = noteItem.ApiNoteInfo.cId,
                                                    content = noteItem.ApiNoteInfo.content,
                                                    fontColor = noteItem.FontColor,
                                                    isRemind = true,
                                                    remindDateType = noteItem.ApiNoteInfo.remindSetting.remindDateType,
                                                    remindRealDateTime = noteItem.ApiNoteInfo.remindSetting.remindRealDateTime,
                                                    remindDateTime = noteItem.ApiNoteInfo.remindSetting.remindDateTime,
                                                    remindCycleType = noteItem.ApiNoteInfo.remindSetting.remindCycleType,
                                                    remindCycleInterval = noteItem.ApiNoteInfo.remindSetting.remindCycleInterval,
                                                    remindCycleSpecific = noteItem.ApiNoteInfo.remindSetting.remindCycleSpecific,
                                                    remindEndTime = noteItem.ApiNoteInfo.remindSetting.remindEndTime,
                                                    remindRType = noteItem.ApiNoteInfo.remindSetting.remindRType,
                                                    remindDelayTime = noteItem.ApiNoteInfo.remindSetting.remindDelayTime
                                                });
                                                Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新日志提醒服务
                                                TeamService.TeamDetailInfoGetById(_teamId, true);
                                                Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MessageBoxMainInfo.ShowDialog(saveNoteApiResult.msg, "提示");
                                    }
                                    // An id that still contains "ClientId" means the server never
                                    // confirmed the note. The item stays in the list and is
                                    // flagged with IsError.
                                    if (noteItem.CId.Contains("ClientId"))
                                    {
                                        noteItem.IsError = true;
                                    }
                                }
                                // The draft is replaced only after the response, because until
                                // then the old draft object is the list item tracked by its client
                                // id.
                                AddNoteItem = new TeamNoteItemViewModel()
                                {
                                    TeamId = _teamId,
                                    ApiNoteInfo = new NoteListInfo()
                                    {
                                        TeamId = _teamId
                                    }
                                };
                            });
                        }).Start();
                    });
                }
                return _addNoteSave;
            }
            set
            {
                _addNoteSave = value;
            }
        }
        /// <summary>
        /// 取消新建保存
        /// </summary>
        private RelayCommand _cancelAddNoteSaveCommand;
        public RelayCommand CancelAddNoteSaveCommand
        {
            get
            {
                if (_cancelAddNoteSaveCommand == null)
                {
                    _cancelAddNoteSaveCommand = new RelayCommand(() =>
                    {
                        // Closing the box discards the draft together with any reminder or
                        // appointee settings chosen for it, by replacing it with a new blank item.
                        IsShowAddNoteBox = false;
                        AddNoteItem = new TeamNoteItemViewModel()
                        {
                            TeamId = _teamId,
                            ApiNoteInfo = new NoteListInfo()
                            {
                                TeamId = _teamId
                            }
                        };
                    });
                }
                return _cancelAddNoteSaveCommand;
            }
            set
            {
                _cancelAddNoteSaveCommand = value;
            }
        }
        /// <summary>
        /// 显示提醒选择框
        /// </summary>
        private RelayCommand<UIElement> _showRemindBoxCommand;
        public RelayCommand<UIElement> ShowRemindBoxCommand
        {
            get
            {
                if (_showRemindBoxCommand == null)
                {
                    _showRemindBoxCommand = new RelayCommand<UIElement>((ui) =>
                    {
                        // The box opens at screen coordinates taken from the clicked element. Mode
                        // 0 is passed here and mode 1 in ShowAppointeeBoxCommand. Apart from the
                        // mode, the two commands differ only in the left offset, 15 versus 25
                        // pixels. ShowDialog blocks until the box closes.
                        Point tagPoint = ui.PointToScreen(new Point());
                        TeamNoteRemindBox teamNoteRemindBox = new TeamNoteRemindBox(_teamId, AddNoteItem.ApiNoteInfo, 0)
                        {
                            Owner = GlobalInfo.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.Manual,
                            Left = tagPoint.X - 15,
                            Top = tagPoint.Y + 13
                        };
                        teamNoteRemindBox.ShowDialog();
                    });
                }
                return _showRemindBoxCommand;
            }
            set
            {
                _showRemindBoxCommand = value;
            }
        }
        /// <summary>
        /// 显示指派选择框
        /// </summary>
        private RelayCommand<UIElement> _showAppointeeBoxCommand;
        public RelayCommand<UIElement> ShowAppointeeBoxCommand
        {
            get
            {
                if (_showAppointeeBoxCommand == null)
                {
                    _showAppointeeBoxCommand = new RelayCommand<UIElement>((ui) =>
                    {
                        // The same as the reminder box but with mode 1 and a 25-pixel left offset,
                        // working on the draft's ApiNoteInfo.
                        Point tagPoint = ui.PointToScreen(new Point());
                        TeamNoteRemindBox teamNoteRemindBox = new TeamNoteRemindBox(_teamId, AddNoteItem.ApiNoteInfo, 1)
                        {
                            Owner = GlobalInfo.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.Manual,
                            Left = tagPoint.X - 25,
                            Top = tagPoint.Y + 13
                        };
                        teamNoteRemindBox.ShowDialog();
                    });
                }
                return _showAppointeeBoxCommand;
            }
            set
            {
                _showAppointeeBoxCommand = value;
            }
        }
        #endregion Command

        /// <summary>
        /// 团队内容子项
        /// </summary>
        public class TeamNoteItemViewModel : ViewModelBase
        {
            /// <summary>
            /// The item keeps its server record in ApiNoteInfo and display fields derived from it
            /// by the page's ConvertToVM. Its commands check user state and permissions locally.
            /// Enter edit, cancel, delete and complete are reported to the page through Messenger,
            /// while edit save and the two remove commands call the server directly.
            /// </summary>
            private int _teamId;
            private string _cId;
            private string _content;
            private bool _isError;
            private string _fontColor = GlobalInfo.NoteFontColor;
            private int _contentLength;
            private bool _isCompleted;
            private bool _isTimeRemind;
            private string _remindStr;
            private bool _isImportant;
            private bool _isDelayTime;
            private string _delayTimeStr;
            /// <summary>
            /// Items start read-only. EnterEditCommand is the place that clears the flag, and the
            /// page sets it back on every other item when one enters edit.
            /// </summary>
            private bool _isReadOnly = true;
            private string _dotColour = GlobalInfo.NoteFontDotDefaultColor;
            private string _operationTime;
            private string _operationTypeName;
            private string _operationUserName;
            private string _operationAvatar;
            private bool _isAppointee;
            private string _appointeeIcon = "/ALMEVIA.PC;component/Themes/image/team/team_assign.png";
            private ObservableCollection<TeamAppointeeItemViewModel> _teamAppointeeItems;
            private string _editBtnStr = "编辑";
            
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
            public string Content
            {
                get
                {
                    return _content;
                }
                set
                {
                    _content = value;
                    // Text of 500 characters or more is cut to its first 500 characters. Example:
                    // a 620-character paste keeps 500 characters and ContentLength becomes 500. A
                    // null value leaves ContentLength unchanged.
                    if (_content != null)
                    {
                        if (_content.Length >= 500)
                        {
                            _content = _content.Substring(0, 500);
                        }
                        ContentLength = _content.Length;
                    }
                    RaisePropertyChanged(() => Content);
                }
            }
            public bool IsError
            {
                get
                {
                    return _isError;
                }
                set
                {
                    _isError = value;
                    RaisePropertyChanged(() => IsError);
                }
            }
            public string FontColor
            {
                get
                {
                    return _fontColor;
                }
                set
                {
                    _fontColor = value;
                    // Values longer than 7 characters that are not the default lose their first
                    // three characters, get a '#' prefix and are lower-cased. Example: "#FF12AB34"
                    // becomes "#12ab34". A 7-character value keeps its case, and an empty or null
                    // value becomes the default colour.
                    if (!ExtConvert.IsEmpty(_fontColor))
                    {
                        if (_fontColor != GlobalInfo.NoteFontColor && _fontColor.Length > 7)
                        {
                            _fontColor = string.Concat("#", _fontColor.Substring(3).ToLower());
                        }
                    }
                    else
                    {
                        _fontColor = GlobalInfo.NoteFontColor;
                    }
                    RaisePropertyChanged(() => FontColor);
                }
            }
            public int ContentLength
            {
                get
                {
                    return _contentLength;
                }
                set
                {
                    _contentLength = value;
                    RaisePropertyChanged(() => ContentLength);
                }
            }
            public bool IsCompleted
            {
                get
                {
                    return _isCompleted;
                }
                set
                {
                    _isCompleted = value;
                    RaisePropertyChanged(() => IsCompleted);
                }
            }
            public bool IsTimeRemind
            {
                get
                {
                    return _isTimeRemind;
                }
                set
                {
                    _isTimeRemind = value;
                    RaisePropertyChanged(() => IsTimeRemind);
                }
            }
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
            public string DelayTimeStr
            {
                get
                {
                    return _delayTimeStr;
                }
                set
                {
                    _delayTimeStr = value;
                    RaisePropertyChanged(() => DelayTimeStr);
                }
            }
            public bool IsReadOnly
            {
                get
                {
                    return _isReadOnly;
                }
                set
                {
                    _isReadOnly = value;
                    RaisePropertyChanged(() => IsReadOnly);
                }
            }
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
            public string OperationTime
            {
                get
                {
                    return _operationTime;
                }
                set
                {
                    _operationTime = value;
                    RaisePropertyChanged(() => OperationTime);
                }
            }
            public string OperationTypeName
            {
                get
                {
                    return _operationTypeName;
                }
                set
                {
                    _operationTypeName = value;
                    RaisePropertyChanged(() => OperationTypeName);
                }
            }
            public string OperationUserName
            {
                get
                {
                    return _operationUserName;
                }
                set
                {
                    _operationUserName = value;
                    RaisePropertyChanged(() => OperationUserName);
                }
            }
            public string OperationAvatar
            {
                get
                {
                    return _operationAvatar;
                }
                set
                {
                    _operationAvatar = value;
                    RaisePropertyChanged(() => OperationAvatar);
                }
            }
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
            /// This is a plain auto-property with no change notification. Replacing the record does
            /// not refresh bindings, so code that swaps it also sets the display fields, for
            /// example through ConvertToVM or by hand as the remove commands do.
            /// </summary>
            public NoteListInfo ApiNoteInfo { get; set; }
            public string EditBtnStr
            {
                get
                {
                    return _editBtnStr;
                }
                set
                {
                    _editBtnStr = value;
                    RaisePropertyChanged(() => EditBtnStr);
                }
            }
            #region command
            /// <summary>
            /// 进入编辑状态
            /// </summary>
            private RelayCommand _enterEditCommand;
            public RelayCommand EnterEditCommand
            {
                get
                {
                    if (_enterEditCommand == null)
                    {
                        _enterEditCommand = new RelayCommand(() =>
                        {
                            // The checks mirror the page's delete path: user state must be 0, a
                            // permission with value 3 must exist, and the note must not be held by
                            // another user. Each failure shows a dialog and leaves the item
                            // read-only.
                            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(TeamId,false);
                            if (teamDetailInfo.MyUserState != 0)
                            {
                                MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能编辑内容", "提示");
                                return;
                            }
                            if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 3).Count() < 1)
                            {
                                MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                                return;
                            }
                            if (ApiNoteInfo.occupyUserId > 0 && ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
                            {
                                string userRealName = "未知";
                                List<TeamUserInfo> teamUsers = TeamService.TeamUsersGet(TeamId);
                                var user = teamUsers.Where(c => c.userId == ApiNoteInfo.occupyUserId).FirstOrDefault();
                                if (user != null)
                                {
                                    userRealName = user.userRealName;
                                }
                                MessageBoxMainInfo.ShowDialog($"《{userRealName}》在编辑本条内容，请稍后再试。", "提示");
                                return;
                            }
                            // The item enters edit and the page is told first. The page then
                            // snapshots the record, releases the previous note in edit and forces
                            // other items read-only, before the hold request below is sent.
                            IsReadOnly = false;
                            Messenger.Default.Send(CId, VMMessageToken.TeamNote_NoteEnterEdit(TeamId));

                            // When the current user already holds the note, no new hold is
                            // requested. When the hold request fails, the item goes back to
                            // read-only and the server message is shown.
                            if (ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
                            {
                                //占用
                                new Task(() =>
                                {
                                    string teamVersion = TeamService.TeamVersionNumGet(TeamId);
                                    ApiResult<ApiVersionResult> postNoteOccupyApiResult = APIServices.TeamService.TeamNoteOccupySave(new NoteOccupySavePost()
                                    {
                                        contentId = CId,
                                        teamId = TeamId,
                                        version = teamVersion,
                                        saveType = 1
                                    });
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        if (postNoteOccupyApiResult.code != 200)
                                        {
                                            IsReadOnly = true;
                                            MessageBoxMainInfo.ShowDialog(postNoteOccupyApiResult.msg, "提示");
                                        }
                                        else
                                        {
                                            if (ExtConvert.ToInt(postNoteOccupyApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                            {
                                                TeamService.TeamVersionNumSet(_teamId, postNoteOccupyApiResult.data.version);
                                            }
                                        }
                                    });
                                }).Start();
                            }
                        }, () =>
                         {
                             // Editing can start only from read-only, and never on a completed
                             // note.
                             return IsReadOnly && !IsCompleted;
                         });
                    }
                    return _enterEditCommand;
                }
                set
                {
                    _enterEditCommand = value;
                }
            }
            /// <summary>
            /// 进入编辑状态
            /// </summary>
            private RelayCommand _enterEdit2Command;
            public RelayCommand EnterEdit2Command
            {
                get
                {
                    if (_enterEdit2Command == null)
                    {
                        _enterEdit2Command = new RelayCommand(() =>
                        {
                            // Runs exactly the same action as EnterEditCommand. Only the
                            // can-execute check below differs.
                            EnterEditCommand.Execute(null);
                        }, () =>
                         {
                             // This can-execute check is stricter than EnterEditCommand's. It also
                             // requires user state 0, a permission with value 3, and a note that
                             // is free or held by the current user. It re-reads team details each
                             // time it is evaluated.
                             TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(TeamId,false);
                             if (teamDetailInfo.MyUserState != 0)
                             {
                                 return false;
                             }
                             if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 3).Count() < 1)
                             {
                                 return false;
                             }
                             if (IsReadOnly && !IsCompleted && (ApiNoteInfo.occupyUserId == 0 || ApiNoteInfo.occupyUserId == GlobalInfo.UserId))
                             {
                                 return true;
                             }
                             return false;
                         });
                    }
                    return _enterEdit2Command;
                }
                set
                {
                    _enterEdit2Command = value;
                }
            }
            /// <summary>
            /// 显示提醒选择框
            /// </summary>
            private RelayCommand<UIElement> _showRemindBoxCommand;
            public RelayCommand<UIElement> ShowRemindBoxCommand
            {
                get
                {
                    if (_showRemindBoxCommand == null)
                    {
                        _showRemindBoxCommand = new RelayCommand<UIElement>((ui) =>
                        {
                            // The same box as the page's reminder command, but working on this
                            // item's ApiNoteInfo, with mode 0 and a 15-pixel left offset.
                            Point tagPoint = ui.PointToScreen(new Point());
                            TeamNoteRemindBox teamNoteRemindBox = new TeamNoteRemindBox(TeamId, ApiNoteInfo, 0)
                            {
                                Owner = GlobalInfo.MainWindow,
                                WindowStartupLocation = WindowStartupLocation.Manual,
                                Left = tagPoint.X - 15,
                                Top = tagPoint.Y + 13
                            };
                            teamNoteRemindBox.ShowDialog();
                        });
                    }
                    return _showRemindBoxCommand;
                }
                set
                {
                    _showRemindBoxCommand = value;
                }
            }
            /// <summary>
            /// 显示指派选择框
            /// </summary>
            private RelayCommand<UIElement> _showAppointeeBoxCommand;
            public RelayCommand<UIElement> ShowAppointeeBoxCommand
            {
                get
                {
                    if (_showAppointeeBoxCommand == null)
                    {
                        _showAppointeeBoxCommand = new RelayCommand<UIElement>((ui) =>
                        {
                            // The appointee variant for this item: mode 1 and a 25-pixel left
                            // offset.
                            Point tagPoint = ui.PointToScreen(new Point());
                            TeamNoteRemindBox teamNoteRemindBox = new TeamNoteRemindBox(TeamId, ApiNoteInfo, 1)
                            {
                                Owner = GlobalInfo.MainWindow,
                                WindowStartupLocation = WindowStartupLocation.Manual,
                                Left = tagPoint.X - 25,
                                Top = tagPoint.Y + 13
                            };
                            teamNoteRemindBox.ShowDialog();
                        });
                    }
                    return _showAppointeeBoxCommand;
                }
                set
                {
                    _showAppointeeBoxCommand = value;
                }
            }
            /// <summary>
            /// 编辑保存
            /// </summary>
            private RelayCommand _noteSaveCommand;
            public RelayCommand NoteSaveCommand
            {
                get
                {
                    if (_noteSaveCommand == null)
                    {
                        _noteSaveCommand = new RelayCommand(() =>
                        {
                            // The same three checks as entering edit run again at save time. An
                            // empty Content is not saved; it is passed to the page as a delete,
                            // which repeats its own checks and removes the note.
                            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(TeamId, false);
                            if (teamDetailInfo.MyUserState != 0)
                            {
                                MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能编辑内容", "提示");
                                return;
                            }
                            if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 3).Count() < 1)
                            {
                                MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                                return;
                            }
                            if (ApiNoteInfo.occupyUserId > 0 && ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
                            {
                                string userRealName = "未知";
                            List<TeamUserInfo> teamUsers = TeamService.TeamUsersGet(TeamId);
                            var user = teamUsers.Where(c => c.userId == ApiNoteInfo.occupyUserId).FirstOrDefault();
                            if (user != null)
                            {
                                userRealName = user.userRealName;
                            }
                            MessageBoxMainInfo.ShowDialog($"《{userRealName}》在编辑本条内容，请稍后再试。", "提示");
                            return;
                        }
                        if (ExtConvert.IsEmpty(Content))
                        {
                            Messenger.Default.Send(CId, VMMessageToken.TeamNote_NoteDelete(TeamId));//删除内容
                            return;
                        }
                        OperationAvatar = UserService.UserInfoGet().Avatar;
                        OperationUserName = teamDetailInfo.MyUserRealName;
                        OperationTypeName = "修改";
                        OperationTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                            //content save
                            NoteSavePostInfo postContentInfo = new NoteSavePostInfo()
                            {
                                actionType = 2,
                                cId = CId,
                                content = Content,
                                fontColor = FontColor,
                                nextId = "-1"
                            };
                            // The request carries actionType 2 and nextId "-1". A colour equal to
                            // the default is sent as an empty string.
                            if (postContentInfo.fontColor == GlobalInfo.NoteFontColor)
                            {
                                postContentInfo.fontColor = "";
                            }
                            // The reminder action depends on the current record and the snapshot:
                            // reminder now and in the snapshot gives 2, reminder now but not in
                            // the snapshot gives 1, and no reminder now but one in the snapshot
                            // gives 3. With neither, no reminder block is sent.
                            if (ApiNoteInfo.remindSetting != null && !ExtConvert.IsEmpty(ApiNoteInfo.remindSetting.remindDateTime))
                            {
                                ContentRemindInfo contentRemindInfo = ApiNoteInfo.remindSetting;
                                postContentInfo.remindSetting = new NoteSyncContentRemindPost()
                                {
                                    actionType = 1,
                                    remindDateType = contentRemindInfo.remindDateType,
                                    remindDateTime = contentRemindInfo.remindDateTime,
                                    remindRealDateTime = contentRemindInfo.remindRealDateTime,
                                    remindCycleType = contentRemindInfo.remindCycleType,
                                    remindCycleInterval = contentRemindInfo.remindCycleInterval,
                                    remindCycleSpecific = contentRemindInfo.remindCycleSpecific,
                                    remindEndTime = contentRemindInfo.remindEndTime,
                                    remindRType = contentRemindInfo.remindRType
                                };
                                if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.remindSetting != null)
                                {
                                    postContentInfo.remindSetting.actionType = 2;
                                }
                            }
                            else if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.remindSetting != null)
                            {
                                postContentInfo.remindSetting = new NoteSyncContentRemindPost()
                                {
                                    actionType = 3
                                };
                            }
                            // The same decision applies to appointees. An empty appointee list
                            // counts as none, so removing everyone from a note that had appointees
                            // sends actionType 3.
                            if (ApiNoteInfo.appointeeSetting != null && ApiNoteInfo.appointeeSetting.appointeesUser.Count > 0)
                            {
                                ContentAppointeeInfo appointeeInfo = ApiNoteInfo.appointeeSetting;
                                postContentInfo.appointeeSetting = new NoteSyncContentAppointeesPost()
                                {
                                    actionType = 1,
                                    completedType = appointeeInfo.completedType,
                                    pushTime = appointeeInfo.pushTime.HasValue ? appointeeInfo.pushTime.Value : -1,
                                    pushOrder = appointeeInfo.pushOrder,
                                    appointeesUser = new List<AppointeesUserInfo>()
                                };
                                foreach (var item in appointeeInfo.appointeesUser)
                                {
                                    postContentInfo.appointeeSetting.appointeesUser.Add(new AppointeesUserInfo()
                                    {
                                        state = item.state,
                                        userId = item.userId,
                                        userRealName = item.userRealName
                                    });
                                }
                                if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.appointeeSetting != null)
                                {
                                    postContentInfo.appointeeSetting.actionType = 2;
                                }
                            }
                            else if (GlobalInfo.TempEditTeamNoteItemApiNoteInfo != null && GlobalInfo.TempEditTeamNoteItemApiNoteInfo.appointeeSetting != null)
                            {
                                postContentInfo.appointeeSetting = new NoteSyncContentAppointeesPost()
                                {
                                    actionType = 3
                                };
                            }
                            // The item leaves edit and the snapshot is cleared before the request
                            // is sent. On failure the item is flagged with IsError and the server
                            // message is shown, and no restore follows.
                            IsReadOnly = true;
                            GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                            Messenger.Default.Send("", VMMessageToken.Main_LoadingBegin);
                            new Task(() =>
                            {
                                string teamVersion = TeamService.TeamVersionNumGet(TeamId);
                                ApiResult<NoteSaveResult> postNoteApiResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                                {
                                    teamId = _teamId,
                                    version = teamVersion,
                                    note = postContentInfo
                                });
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (postNoteApiResult.code != 200 || !postNoteApiResult.data.notesResult.isSave)
                                    {
                                        IsError = true;
                                        MessageBoxMainInfo.ShowDialog(postNoteApiResult.msg, "提示");
                                    }
                                    // On success the version rule is applied and the server detail
                                    // is passed to the page's NoteChange handler. That handler
                                    // rebuilds the item and updates the reminder cache.
                                    if (postNoteApiResult.code == 200 && postNoteApiResult.data.notesResult.isSave)
                                    {
                                        if (ExtConvert.ToInt(postNoteApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                        {
                                            TeamService.TeamVersionNumSet(_teamId, postNoteApiResult.data.version);
                                        }
                                        GlobalInfo.TempEditTeamNoteItemApiNoteInfo = null;
                                        Messenger.Default.Send(new TeamNoteRemindChangeMsg()
                                        {
                                            TeamId = TeamId,
                                            CId = CId,
                                            ApiNoteInfo = postNoteApiResult.data.notesResult.detail
                                        }, VMMessageToken.TeamNote_NoteChange(TeamId));//重新刷新日志提醒服务
                                    }
                                    Messenger.Default.Send("", VMMessageToken.Main_LoadingEnd);
                                });
                            }).Start();
                        });
                    }
                    return _noteSaveCommand;
                }
                set
                {
                    _noteSaveCommand = value;
                }
            }
            /// <summary>
            /// 取消新建保存
            /// </summary>
            private RelayCommand _cancelNoteSaveCommand;
            public RelayCommand CancelNoteSaveCommand
            {
                get
                {
                    if (_cancelNoteSaveCommand == null)
                    {
                        _cancelNoteSaveCommand = new RelayCommand(() =>
                        {
                            // Cancelling only notifies the page. The page restores the note from
                            // the snapshot only when the snapshot belongs to this item's CId.
                            Messenger.Default.Send(CId, VMMessageToken.TeamNote_NoteCancelEdit(TeamId));
                        });
                    }
                    return _cancelNoteSaveCommand;
                }
                set
                {
                    _cancelNoteSaveCommand = value;
                }
            }
            /// <summary>
            /// 复制
            /// </summary>
            private RelayCommand _copyCommand;
            public RelayCommand CopyCommand
            {
                get
                {
                    if (_copyCommand == null)
                    {
                        _copyCommand = new RelayCommand(() =>
                        {
                            Clipboard.SetText(Content);
                        });
                    }
                    return _copyCommand;
                }
                set
                {
                    _copyCommand = value;
                }
            }
            /// <summary>
            /// 删除本项
            /// </summary>
            private RelayCommand _deleteCommand;
            public RelayCommand DeleteCommand
            {
                get
                {
                    if (_deleteCommand == null)
                    {
                        _deleteCommand = new RelayCommand(() =>
                        {
                            // Deletion is done by the page. Can-execute requires user state 0 and
                            // a permission with value 4, and the page adds the hold check before
                            // deleting.
                            Messenger.Default.Send(CId, VMMessageToken.TeamNote_NoteDelete(TeamId));
                        }, () =>
                         {
                             TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
                             if (teamDetailInfo.MyUserState != 0)
                             {
                                 return false;
                             }
                             if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 4).Count() < 1)
                             {
                                 return false;
                             }
                             return true;
                         });
                    }
                    return _deleteCommand;
                }
                set
                {
                    _deleteCommand = value;
                }
            }
            /// <summary>
            /// 标记完成
            /// </summary>
            private RelayCommand _completedCommand;
            public RelayCommand CompletedCommand
            {
                get
                {
                    if (_completedCommand == null)
                    {
                        _completedCommand = new RelayCommand(() =>
                        {
                            Messenger.Default.Send(CId, VMMessageToken.TeamNote_NoteCompleted(TeamId));
                        }, () =>
                         {
                             // This can-execute check uses the same appointee-or-permission split
                             // as the page's NoteCompleted, and it also refuses notes already
                             // completed.
                             TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(_teamId,false);
                             if (ApiNoteInfo.appointeeSetting != null && ApiNoteInfo.appointeeSetting.appointeesUser != null && ApiNoteInfo.appointeeSetting.appointeesUser.Count > 0)
                             {
                                 if (ApiNoteInfo.appointeeSetting.appointeesUser.Where(c => c.userId == GlobalInfo.UserId).Count() < 1)
                                 {
                                     return false;
                                 }
                             }
                             else
                             {
                                 if (teamDetailInfo.MyUserState != 0)
                                 {
                                     return false;
                                 }
                                 if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 5).Count() < 1)
                                 {
                                     return false;
                                 }
                             }
                             if (IsCompleted)
                             {
                                 return false;
                             }
                             return true;
                         });
                    }
                    return _completedCommand;
                }
                set
                {
                    _completedCommand = value;
                }
            }
            private RelayCommand _logCommand;
            /// <summary>
            /// 打开日志追踪
            /// </summary>
            public RelayCommand LogCommand
            {
                get
                {
                    if (_logCommand == null)
                    {
                        _logCommand = new RelayCommand(() =>
                        {
                            //团队内容子项日志追踪
                            if (GlobalInfo.TeamSingleLogWindow == null)
                            {
                                GlobalInfo.TeamSingleLogWindow = new TeamSingleLogWindow();
                                GlobalInfo.TeamSingleLogWindow.Show();
                            }
                            else
                            {
                                GlobalInfo.TeamSingleLogWindow.Activate();
                            }
                            Messenger.Default.Send($"{TeamId}|{CId}", VMMessageToken.TeamLog_TeamSingleLogChange);
                        });
                    }
                    return _logCommand;
                }
                set
                {
                    _logCommand = value;
                }
            }
            private RelayCommand _deleteRemindCommand;
            /// <summary>
            /// 删除提醒
            /// </summary>
            public RelayCommand DeleteRemindCommand
            {
                get
                {
                    if (_deleteRemindCommand == null)
                    {
                        _deleteRemindCommand = new RelayCommand(() =>
                        {
                            // The checks are the same as for edit save: user state 0, a permission
                            // with value 3, and no hold by another user.
                            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(TeamId,false);
                            if (teamDetailInfo.MyUserState != 0)
                            {
                                MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能编辑内容", "提示");
                                return;
                            }
                            if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 3).Count() < 1)
                            {
                                MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                                return;
                            }
                            if (ApiNoteInfo.occupyUserId > 0 && ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
                            {
                                string userRealName = "未知";
                                List<TeamUserInfo> teamUsers = TeamService.TeamUsersGet(TeamId);
                                var user = teamUsers.Where(c => c.userId == ApiNoteInfo.occupyUserId).FirstOrDefault();
                                if (user != null)
                                {
                                    userRealName = user.userRealName;
                                }
                                MessageBoxMainInfo.ShowDialog($"《{userRealName}》在编辑本条内容，请稍后再试。", "提示");
                                return;
                            }
                            OperationAvatar = UserService.UserInfoGet().Avatar;
                            OperationUserName = teamDetailInfo.MyUserRealName;
                            OperationTypeName = "修改";
                            OperationTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                            //content save
                            NoteSavePostInfo postContentInfo = new NoteSavePostInfo()
                            {
                                actionType = 2,
                                cId = CId,
                                content = Content,
                                fontColor = FontColor,
                                nextId = "-1"
                            };
                            if (postContentInfo.fontColor == GlobalInfo.NoteFontColor)
                            {
                                postContentInfo.fontColor = "";
                            }
                            // The reminder block carries actionType 3 and the appointee block
                            // actionType 0, while content and colour are sent unchanged.
                            // Can-execute requires a shown reminder on a note that is not
                            // completed.
                            postContentInfo.remindSetting = new NoteSyncContentRemindPost()
                            {
                                actionType = 3
                            };
                            postContentInfo.appointeeSetting = new NoteSyncContentAppointeesPost()
                            {
                                actionType = 0
                            };
                            Messenger.Default.Send("", VMMessageToken.Main_LoadingBegin);
                            new Task(() =>
                            {
                                string teamVersion = TeamService.TeamVersionNumGet(TeamId);
                                ApiResult<NoteSaveResult> postNoteApiResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                                {
                                    teamId = _teamId,
                                    version = teamVersion,
                                    note = postContentInfo
                                });
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (postNoteApiResult.code != 200 || !postNoteApiResult.data.notesResult.isSave)
                                    {
                                        MessageBoxMainInfo.ShowDialog(postNoteApiResult.msg, "提示");
                                    }
                                    if (postNoteApiResult.code == 200 && postNoteApiResult.data.notesResult.isSave)
                                    {
                                        if (ExtConvert.ToInt(postNoteApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                        {
                                            TeamService.TeamVersionNumSet(_teamId, postNoteApiResult.data.version);
                                        }
                                        // The record is replaced by the server detail with
                                        // remindSetting nulled locally. Any reminder cache entry
                                        // is dropped, and the reminder display fields are reset by
                                        // hand because ApiNoteInfo raises no notification.
                                        ApiNoteInfo = postNoteApiResult.data.notesResult.detail;
                                        ApiNoteInfo.remindSetting = null;
                                        //从提醒缓存中去除
                                        ContentListTimeInfo contentListTimeInfo = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == CId).FirstOrDefault();
                                        if (contentListTimeInfo != null)
                                        {
                                            GlobalInfo.TempTeamRemindNoteList.Remove(contentListTimeInfo);
                                            Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                                        }
                                        TeamService.TeamDetailInfoGetById(TeamId, true);
                                        Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                                        IsTimeRemind = false;
                                        RemindStr = "";
                                        DotColour = GlobalInfo.NoteFontDotDefaultColor;//不是需要再次提醒的时候恢复成默认颜色
                                    }
                                    Messenger.Default.Send("", VMMessageToken.Main_LoadingEnd);
                                });
                            }).Start();
                        }, () =>
                         {
                             return IsTimeRemind && !IsCompleted;
                         });
                    }
                    return _deleteRemindCommand;
                }
                set
                {
                    _deleteRemindCommand = value;
                }
            }
            /// <summary>
            /// 删除指派
            /// </summary>
            private RelayCommand _deleteAppointeeCommand;
            public RelayCommand DeleteAppointeeCommand
            {
                get
                {
                    if (_deleteAppointeeCommand == null)
                    {
                        _deleteAppointeeCommand = new RelayCommand(() =>
                        {
                            TeamDetailInfo teamDetailInfo = TeamService.TeamDetailInfoGetById(TeamId, false);
                            if (teamDetailInfo.MyUserState != 0)
                            {
                                MessageBoxMainInfo.ShowDialog("欠费、暂停付费状态不能编辑内容", "提示");
                                return;
                            }
                            if (teamDetailInfo.MyPermissions.Where(c => c.permissions == 3).Count() < 1)
                            {
                                MessageBoxMainInfo.ShowDialog("抱歉！你没有此操作权限！", "提示");
                                return;
                            }
                            if (ApiNoteInfo.occupyUserId > 0 && ApiNoteInfo.occupyUserId != GlobalInfo.UserId)
                            {
                                string userRealName = "未知";
                            List<TeamUserInfo> teamUsers = TeamService.TeamUsersGet(TeamId);
                            var user = teamUsers.Where(c => c.userId == ApiNoteInfo.occupyUserId).FirstOrDefault();
                            if (user != null)
                            {
                                userRealName = user.userRealName;
                            }
                            MessageBoxMainInfo.ShowDialog($"《{userRealName}》在编辑本条内容，请稍后再试。", "提示");
                            return;
                        }
                        OperationAvatar = UserService.UserInfoGet().Avatar;
                        OperationUserName = teamDetailInfo.MyUserRealName;
                        OperationTypeName = "修改";
                        OperationTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
                            //content save
                            NoteSavePostInfo postContentInfo = new NoteSavePostInfo()
                            {
                                actionType = 2,
                                cId = CId,
                                content = Content,
                                fontColor = FontColor,
                                nextId = "-1"
                            };
                            if (postContentInfo.fontColor == GlobalInfo.NoteFontColor)
                            {
                                postContentInfo.fontColor = "";
                            }
                            // Removing the appointees also removes the reminder when one is shown:
                            // appointees always get actionType 3, and the reminder gets actionType
                            // 3 only while IsTimeRemind is true.
                            if (IsTimeRemind)
                            {
                                postContentInfo.remindSetting = new NoteSyncContentRemindPost()
                                {
                                    actionType = 3
                                };
                            }
                            postContentInfo.appointeeSetting = new NoteSyncContentAppointeesPost()
                            {
                                actionType = 3
                            };
                            Messenger.Default.Send("", VMMessageToken.Main_LoadingBegin);
                            new Task(() =>
                            {
                                string teamVersion = TeamService.TeamVersionNumGet(TeamId);
                                ApiResult<NoteSaveResult> postNoteApiResult = APIServices.TeamService.NoteSave(new NoteSavePost()
                                {
                                    teamId = _teamId,
                                    version = teamVersion,
                                    note = postContentInfo
                                });
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    if (postNoteApiResult.code != 200 || !postNoteApiResult.data.notesResult.isSave)
                                    {
                                        MessageBoxMainInfo.ShowDialog(postNoteApiResult.msg, "提示");
                                    }
                                    if (postNoteApiResult.code == 200 && postNoteApiResult.data.notesResult.isSave)
                                    {
                                        if (ExtConvert.ToInt(postNoteApiResult.data.version) - ExtConvert.ToInt(teamVersion) == 1)
                                        {
                                            TeamService.TeamVersionNumSet(_teamId, postNoteApiResult.data.version);
                                        }
                                        // On success both settings are nulled locally. The
                                        // reminder cache and team reloads run only when a reminder
                                        // was shown, and the reminder and appointee display fields
                                        // are reset by hand.
                                        ApiNoteInfo = postNoteApiResult.data.notesResult.detail;
                                        ApiNoteInfo.remindSetting = null;
                                        ApiNoteInfo.appointeeSetting = null;
                                        if (IsTimeRemind)
                                        {
                                            //从提醒缓存中去除
                                            ContentListTimeInfo contentListTimeInfo = GlobalInfo.TempTeamRemindNoteList.Where(c => c.cId == CId).FirstOrDefault();
                                            if (contentListTimeInfo != null)
                                            {
                                                GlobalInfo.TempTeamRemindNoteList.Remove(contentListTimeInfo);
                                                Messenger.Default.Send(false, VMMessageToken.TeamRemind_TeamRemindReload);//重新刷新团队内容提醒
                                            }
                                            TeamService.TeamDetailInfoGetById(TeamId, true);
                                            Messenger.Default.Send(_teamId.ToString(), VMMessageToken.Team_TeamListReload);//重新刷TEAM详情
                                        }
                                        IsTimeRemind = false;
                                        RemindStr = "";
                                        DotColour = GlobalInfo.NoteFontDotDefaultColor;//不是需要再次提醒的时候恢复成默认颜色
                                        IsAppointee = false;
                                        TeamAppointeeItems = new ObservableCollection<TeamAppointeeItemViewModel>();
                                    }
                                    Messenger.Default.Send("", VMMessageToken.Main_LoadingEnd);
                                });
                            }).Start();
                        }, () =>
                         {
                             // Appointees can be removed only while the note has appointees and is
                             // not completed.
                             return IsAppointee && !IsCompleted;
                         });
                    }
                    return _deleteAppointeeCommand;
                }
                set
                {
                    _deleteAppointeeCommand = value;
                }
            }
            #endregion
        }
    }
}
