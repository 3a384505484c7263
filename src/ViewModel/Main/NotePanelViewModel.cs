/*
 * Drives a panel that shows the notes of one selected category. It loads them from NoteService,
 * lets the user add, insert, edit, delete, complete and set reminders on notes, and trades
 * MvvmLight Messenger messages with other view models. NotePanelViewModel owns the current
 * ClassInfo and the ObservableCollection of NoteItemViewModel rows. Rows never change that
 * collection themselves; they send messages (enter edit, delete, insert, reload) that the panel's
 * handlers, registered in its constructor, act on. Most service calls run in a started Task, and
 * their follow-up is posted back with DispatcherHelper. After a successful change the usual last
 * step is a Main_NotePanelReload message, which reloads the current category.
 */
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Main;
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

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// Exposes the current category, its note rows, the add-note row and the add-box state to the
    /// view. Every change after construction comes from a command lambda or from a Messenger
    /// handler registered in the constructor.
    /// </summary>
    public class NotePanelViewModel : ViewModelBase
    {
        /// <summary>
        /// Only reassigning NoteItems or saving a new note through AddNoteSave updates this flag.
        /// Add, Insert, Remove or Clear on the existing collection leave it as it was.
        /// </summary>
        private bool _isHasNotes = false;
        /// <summary>
        /// 是否有内容
        /// 默认：false（控制进度条的显示，当无内容时，显示进度条）
        /// </summary>
        public bool IsHasNotes
        {
            get { return _isHasNotes; }
            set
            {
                _isHasNotes = value;
                RaisePropertyChanged(() => IsHasNotes);
            }
        }

        private bool _isShowAddNoteBox = false;
        /// <summary>
        /// 是否显示添加便签框
        /// 默认：false（控制便签添加框的显示）
        /// </summary>
        public bool IsShowAddNoteBox
        {
            get { return _isShowAddNoteBox; }
            set
            {
                _isShowAddNoteBox = value;
                RaisePropertyChanged(() => IsShowAddNoteBox);
            }
        }

        private ClassInfo _classInfo;
        /// <summary>
        /// 便签分类对象
        /// </summary>
        public ClassInfo ClassInfo
        {
            get { return _classInfo; }
            set
            {
                _classInfo = value;
                RaisePropertyChanged(() => ClassInfo);
            }
        }

        private NoteItemViewModel _addNoteItem;
        /// <summary>
        /// 添加便签项对象
        /// </summary>
        public NoteItemViewModel AddNoteItem
        {
            get { return _addNoteItem; }
            set
            {
                _addNoteItem = value;
                RaisePropertyChanged(() => AddNoteItem);
            }
        }

        private NoteItemViewModel _editNoteItem;
        /// <summary>
        /// 编辑便签项对象
        /// </summary>
        public NoteItemViewModel EditNoteItem
        {
            get { return _editNoteItem; }
            set
            {
                _editNoteItem = value;
                RaisePropertyChanged(() => EditNoteItem);
            }
        }

        private ObservableCollection<NoteItemViewModel> _noteItems;
        /// <summary>
        /// 便签项集合
        /// </summary>
        public ObservableCollection<NoteItemViewModel> NoteItems
        {
            get { return _noteItems; }
            set
            {
                _noteItems = value;
                // The value must not be null, because Count is read here before the change is
                // raised. The flag follows the count at the moment of assignment only.
                if (_noteItems.Count > 0)
                {
                    IsHasNotes = true;
                }
                else
                {
                    IsHasNotes = false;
                }
                RaisePropertyChanged(() => NoteItems);
            }
        }

        private int _noteFontSize;
        /// <summary>
        /// 字体大小
        /// </summary>
        public int NoteFontSize
        {
            get { return _noteFontSize; }
            set
            {
                _noteFontSize = value;
                RaisePropertyChanged(() => NoteFontSize);
            }
        }

        private RelayCommand _showAddNoteBox;
        /// <summary>
        /// 显示添加便签框
        /// </summary>
        public RelayCommand ShowAddNoteBox
        {
            get
            {
                // Each command is created on first read and cached in its field. The setter can
                // swap in a different command.
                return _showAddNoteBox ?? (_showAddNoteBox = new RelayCommand(() =>
                {
                    // Toggles rather than sets, so one command both opens and closes the box.
                    // Either way, every row still in edit mode is made read-only, and rows with
                    // empty content are dropped, such as a row placed by ContentInsert that was
                    // never typed in.
                    IsShowAddNoteBox = !IsShowAddNoteBox;
                    //结束其它便签项的编辑
                    NoteItems.Where(c => c.IsReadOnly == false).ToList().ForEach(c => c.IsReadOnly = true);
                    //清空其它空便签
                    var emptyNotes = NoteItems.Where(c => c.Content.IsEmpty()).ToList();
                    // The empty rows are gathered into a list first, because removing from the
                    // ObservableCollection while the Where query is still enumerating it would
                    // throw.
                    foreach (var item in emptyNotes)
                    {
                        NoteItems.Remove(item);
                    }
                }));
            }
            set { _showAddNoteBox = value; }
        }

        private RelayCommand _addNoteSave;
        /// <summary>
        /// 添加便签保存命令
        /// </summary>
        public RelayCommand AddNoteSave
        {
            get
            {
                return _addNoteSave ?? (_addNoteSave = new RelayCommand(() =>
                {
                    // With no content, nothing is saved. The box just closes, and AddNoteItem
                    // keeps its other settings for the next time it opens.
                    if (AddNoteItem.Content.IsEmpty())
                    {
                        IsShowAddNoteBox = false;
                        return;
                    }

                    // These defaults, NextId "-1" and Sort 1, are what an appended note keeps.
                    // Only the top-position branch below replaces them.
                    var addContentInfo = new ContentInfo
                    {
                        ClassId = ClassInfo.ClassId,
                        Content = AddNoteItem.Content,
                        FontColor = AddNoteItem.ContentInfo.FontColor,
                        NextId = "-1",
                        Sort = 1
                    };
                    // A note with no chosen colour gets the global default note font colour.
                    if (addContentInfo.FontColor.IsEmpty())
                    {
                        addContentInfo.FontColor = GlobalInfo.NoteFontColor;
                    }

                    var sysSetInfo = UserService.SysSetInfoGet();
                    // Position type 1 puts the note on top, chained in front of the current first
                    // row. For example, if the first row has CId "X" and Sort 5, the new note gets
                    // NextId "X" and Sort 6. With an empty list it keeps NextId "-1" and Sort 1.
                    if (sysSetInfo.NoteAddPositionType == 1)
                    {
                        //置顶
                        var firstItem = NoteItems.FirstOrDefault();
                        if (firstItem != null)
                        {
                            addContentInfo.NextId = firstItem.ContentInfo.CId;
                            addContentInfo.Sort = firstItem.ContentInfo.Sort + 1;
                        }
                    }
                    // The client-side id joins the class id and the sort. Class "c1" with sort 6
                    // gives "Content_ClientId_c1_6". The row carries this id until the reload
                    // after saving replaces the rows with ones built from ContentInfoList.
                    addContentInfo.CId = "Content_ClientId_" + ClassInfo.ClassId + "_" + addContentInfo.Sort;
                    // The row gets its ContentInfo and colour before it enters the list, so it is
                    // shown with the final colour and can already answer messages addressed by its
                    // CId.
                    AddNoteItem.ContentInfo = addContentInfo;
                    AddNoteItem.FontColor = addContentInfo.FontColor;

                    if (NoteItems == null)
                    {
                        NoteItems = new ObservableCollection<NoteItemViewModel>();
                        NoteItems.Add(AddNoteItem);
                    }
                    else
                    {
                        // The insert position matches the NextId/Sort chain built above: index 0
                        // for top placement, otherwise the end.
                        if (sysSetInfo.NoteAddPositionType == 1)
                        {
                            NoteItems.Insert(0, AddNoteItem);
                        }
                        else
                        {
                            NoteItems.Add(AddNoteItem);
                        }
                    }

                    IsShowAddNoteBox = false;
                    // Set by hand, because Insert and Add on the existing collection do not pass
                    // through the NoteItems setter that normally updates the flag.
                    IsHasNotes = true;

                    // The save runs off the UI thread with the local addContentInfo. Resetting
                    // AddNoteItem afterwards gives the add box a fresh object, while the row just
                    // added stays in NoteItems as its own instance.
                    new Task(() =>
                    {
                        NoteService.ContentInfoSave(addContentInfo, true);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            //添加成功后，重置添加对象
                            AddNoteItem = new NoteItemViewModel() { ContentInfo = new ContentInfo(), IsTimeRemind = false };
                            // This panel handles Main_NotePanelReload itself in NotePanelReload,
                            // so the list is rebuilt from the service after the save.
                            Messenger.Default.Send(ClassInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                        });
                    }).Start();
                }));
            }
            set { _addNoteSave = value; }
        }

        private RelayCommand _cancelAddNoteSaveCommand;
        /// <summary>
        /// 取消添加便签命令
        /// </summary>
        public RelayCommand CancelAddNoteSaveCommand
        {
            get { return _cancelAddNoteSaveCommand ?? (_cancelAddNoteSaveCommand = new RelayCommand(() =>
            {
                // Only hides the box. Any text typed into AddNoteItem stays there for the next
                // time the box opens.
                IsShowAddNoteBox = false;
            })); }
            set { _cancelAddNoteSaveCommand = value; }
        }

        private RelayCommand<UIElement> _showRemindBoxCommand;
        /// <summary>
        /// 显示提醒设置框(新增便签)
        /// </summary>
        public RelayCommand<UIElement> ShowRemindBoxCommand
        {
            get
            {
                // The clicked element's top-left corner is converted to screen coordinates, and
                // the modal box is placed 15 left of it and 13 below. An element at (400, 300)
                // gives Left 385 and Top 313.
                return _showRemindBoxCommand ?? (_showRemindBoxCommand = new RelayCommand<UIElement>((ui) =>
                {
                    //点击的位置
                    var point = ui.PointToScreen(new Point(0, 0));

                    NoteRemindBox remindBox = new NoteRemindBox("");
                    remindBox.Owner = GlobalInfo.MainWindow;
                    remindBox.WindowStartupLocation = WindowStartupLocation.Manual;
                    remindBox.Left = point.X - 15;
                    remindBox.Top = point.Y + 13;
                    // ShowDialog blocks until the box closes. Only then is
                    // GlobalInfo.TempAddNoteRemindInfo read to set or clear the reminder flags and
                    // text on the note being added.
                    remindBox.ShowDialog();

                    if (GlobalInfo.TempAddNoteRemindInfo != null)
                    {
                        AddNoteItem.IsRemind = true;
                        AddNoteItem.IsTimeRemind = true;
                        AddNoteItem.RemindStr = RemindDate.GetRemindStr(GlobalInfo.TempAddNoteRemindInfo);
                    }
                    else
                    {
                        AddNoteItem.IsRemind = false;
                        AddNoteItem.IsTimeRemind = false;
                        AddNoteItem.RemindStr = null;
                    }
                }));
            }
            set { _showRemindBoxCommand = value; }
        }

        public NotePanelViewModel()
        {
            // Must run on the UI thread before any CheckBeginInvokeOnUI call. MvvmLight's
            // DispatcherHelper keeps the dispatcher it captures here for the posts made by the
            // background tasks in this file.
            DispatcherHelper.Initialize();

            //初始化便签创建页面
            ClassInfo = new ClassInfo() { Name = "数据获取中……", BackColor = "#ffffff" };

            // Assigned while empty, so the setter leaves IsHasNotes false. The sample row added
            // next goes straight into the collection and does not change that flag, so the loading
            // state stays on until a category's notes are assigned.
            NoteItems = new ObservableCollection<NoteItemViewModel>();
            //样例便签项，在加载完成后，会自动消除
            NoteItems.Add(new NoteItemViewModel() { ContentInfo = new ContentInfo(), Content = "样例内容，加载数据后自动消失……", FontColor = GlobalInfo.NoteFontColor, IsTimeRemind = false });

            //新增便签项
            AddNoteItem = new NoteItemViewModel() { ContentInfo = new ContentInfo(), IsTimeRemind = false };

            // The font size is read once here, and again each time Settings_NoteFontSizeChange
            // arrives.
            NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;

            //消息-右侧便签面板切换分类
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassSelectChange, ClassSelectChange);
            //消息-分类名称及背景色
            Messenger.Default.Register<string>(this, "Class_NotePaneClassInfoChange", (s) =>
            {
                // Ignores changes to any category other than the one shown, and replaces ClassInfo
                // with a fresh copy from the service.
                if (ClassInfo.ClassId != s)
                {
                    return;
                }
                var classInfo = NoteService.ClassInfoGetById(s);
                ClassInfo = classInfo;
            });
            //消息-分类背景色更改
            Messenger.Default.Register<string>(this, "Class_ClassBackColorChange", (s) =>
            {
                // The payload is "classId:colour". For example, "c1:#ff0000" splits into two parts
                // and sets the colour when c1 is current. A payload with no colon, or with more
                // than one, is ignored.
                var temp = s.Split(':');
                if (temp.Length != 2)
                {
                    return;
                }
                if (temp[0] != ClassInfo.ClassId)
                {
                    return;
                }
                ClassInfo.BackColor = temp[1];
            });
            //消息-便签项进入编辑状态
            Messenger.Default.Register<string>(this, VMMessageToken.Content_ContentEnterEdit, ContentEnterEdit);
            //消息-提醒信息更改
            Messenger.Default.Register<string>(this, VMMessageToken.Remind_ContentRemindChange, ContentRemindChange);
            //消息-重新加载数据
            Messenger.Default.Register<string>(this, VMMessageToken.Main_NotePanelReload, NotePanelReload);
            //消息-跳转到便签内容项
            Messenger.Default.Register<string>(this, VMMessageToken.Main_NotePanelGoItem, NotePanelGoItem);
            //消息-删除指定的便签项
            Messenger.Default.Register<string>(this, VMMessageToken.Content_ContentDelete, ContentDelete);
            //消息-在指定项处新增便签项
            Messenger.Default.Register<string>(this, "Content_ContentInsert", ContentInsert);
            //消息-设置更改
            Messenger.Default.Register<int>(this, VMMessageToken.Settings_NoteFontSizeChange, (i) =>
            {
                // The int payload is not used; the size is read again from the saved settings.
                NoteFontSize = UserService.SysSetInfoGet().ContentFontSize;
            });
        }

        #region 消息处理
        #region 私有方法
        /// <summary>
        /// 便签分类更改
        /// </summary>
        /// <param name="classId"></param>
        private void ClassSelectChange(string classId)
        {
            // Turns content scrolling back on, after ContentEnterEdit turned it off.
            Messenger.Default.Send(true, "NotePane_CanContentScroll");

            var classInfo = NoteService.ClassInfoGetById(classId);
            // An unknown category shows the "无" placeholder with an empty list. The setter then
            // sets IsHasNotes to false.
            if (classInfo == null)
            {
                ClassInfo = new ClassInfo() { Name = "无", BackColor = "#ffffff" };
                NoteItems = new ObservableCollection<NoteItemViewModel>();
                return;
            }
            ClassInfo = classInfo;
            // ClassInfo changes at once, while the rows load in a background task built from
            // ContentInfoList and ConvertToVM.
            new Task(() =>
            {
                //获取便签项
                var resultNotes = new ObservableCollection<NoteItemViewModel>();
                var tempNoteItems = NoteService.ContentInfoList(classId);
                foreach (var item in tempNoteItems)
                {
                    resultNotes.Add(ConvertToVM(item));
                }
                // The loaded list is dropped if another category was selected while it was
                // loading. Selecting A and then B quickly means A's result is discarded once
                // ClassInfo is B.
                if (classId == ClassInfo.ClassId)
                    NoteItems = resultNotes;
            }).Start();
        }

        /// <summary>
        /// 当前便签项重新加载
        /// </summary>
        /// <param name="msg"></param>
        private void NotePanelReload(string msg)
        {
            // The payload is not used. The current category is always the one reloaded, even when
            // a sender passes a note id.
            ClassSelectChange(ClassInfo.ClassId);
            // Tells listeners that this single category has changed, after the reload has been
            // started.
            Messenger.Default.Send(ClassInfo.ClassId, VMMessageToken.Class_ClassSingleChange);
        }

        private void ClassClear(string classId)
        {
            // Acts only for the current category. Clear does not pass through the NoteItems
            // setter, so IsHasNotes is left as it was.
            if (ClassInfo.ClassId != classId)
            {
                return;
            }
            NoteItems.Clear();
        }

        /// <summary>
        /// 便签内容项滚动
        /// </summary>
        /// <param name="cId"></param>
        private void NotePanelGoItem(string cId)
        {
            // Looks the note up in the service first, so an id from any category can be targeted.
            // An unknown id only shows the not-found dialog.
            var contentInfo = NoteService.ContentInfoGetByCId(cId);
            if (contentInfo == null)
            {
                MessageBoxMainInfo.ShowDialog("该内容未找到", "提示");
                return;
            }

            // Switches the main page to the note panel before locating the item.
            Messenger.Default.Send("NotePanel", VMMessageToken.Main_MainPagePanelChange);

            // When the note belongs to the shown category, its row is found in the loaded list,
            // and the row object itself is sent with Content_GoToItem.
            if (contentInfo.ClassId == ClassInfo.ClassId)
            {
                var temp = NoteItems.Where(c => c.ContentInfo.CId == cId).FirstOrDefault();
                if(temp == null)
                {
                    MessageBoxMainInfo.ShowDialog("该内容未找到", "提示");
                    return;
                }

                Messenger.Default.Send(temp, "Content_GoToItem");
            }
            else
            {
                // Another category is selected first. After a 100 ms wait on a worker thread, the
                // same id is sent back to this handler on the UI thread. The second pass takes the
                // same-category branch and finds the row only if the load started by the category
                // change has already replaced NoteItems.
                Messenger.Default.Send(contentInfo.ClassId, VMMessageToken.Class_ClassSelectChange);

                new Task(() =>
                {
                    System.Threading.Thread.Sleep(new TimeSpan(0, 0, 0, 0, 100));
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send(contentInfo.CId, VMMessageToken.Main_NotePanelGoItem);
                    });
                }).Start();
            }
        }

        /// <summary>
        /// 删除便签项
        /// </summary>
        /// <param name="cId"></param>
        private void ContentDelete(string cId)
        {
            // Acts only on a row present in the current list. The row is removed from the view at
            // once, before the service delete runs.
            var delNote = NoteItems.Where(c => c.ContentInfo.CId == cId).FirstOrDefault();
            if (delNote == null)
            {
                return;
            }
            NoteItems.Remove(delNote);

            new Task(() =>
            {
                var result = NoteService.ContentInfoDelete(cId, true);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    if (result.IsSuccess)
                    {
                        // On success the panel reloads. The cId payload is ignored by
                        // NotePanelReload, which reloads the current category.
                        Messenger.Default.Send(cId, VMMessageToken.Main_NotePanelReload);
                    }
                });
            }).Start();
        }

        /// <summary>
        /// 在指定项处插入内容
        /// </summary>
        /// <param name="indexCId">位置的cId</param>
        private void ContentInsert(string indexCId)
        {
            // The insert is placed relative to the row whose CId was sent; an unknown id does
            // nothing.
            var targetNote = NoteItems.Where(c => c.ContentInfo.CId == indexCId).FirstOrDefault();
            if (targetNote == null)
            {
                return;
            }
            int targetIndex = NoteItems.IndexOf(targetNote);

            int insertIndex = 0; //实际需要插入的位置

            //是否显示添加便签框
            IsShowAddNoteBox = false;

            //清空空内容便签项
            NoteItems.Where(c => c.IsReadOnly == false).ToList().ForEach(c => c.IsReadOnly = true);
            // Edit mode is ended and empty rows are dropped first, as ShowAddNoteBox does. This
            // keeps at most one blank, editable row in the list.
            var emptyNotes = NoteItems.Where(c => c.Content.IsEmpty()).ToList();
            foreach (var item in emptyNotes)
            {
                NoteItems.Remove(item);
            }
            // The index is read again because removals above the target move it. A target at 3
            // with one empty row at 1 removed ends up at 2. If the target itself was empty it has
            // been removed, and IndexOf gives -1.
            targetIndex = NoteItems.IndexOf(targetNote);

            var model = new NoteItemViewModel();
            model.ContentInfo = new ContentInfo() { ClassId = ClassInfo.ClassId, FontColor = GlobalInfo.NoteFontColor };
            var sysSetInfo = UserService.SysSetInfoGet();
            int sort = 0;
            // Top placement puts the new row in front of the target and chains it to the target. A
            // target with Sort 4 and CId "t" yields Sort 5 and NextId "t" at the target's index.
            // With a target index of -1, insertIndex stays -1, and the check below returns without
            // inserting.
            if (sysSetInfo.NoteAddPositionType == 1)
            {
                //选择置顶添加
                insertIndex = targetIndex;
                sort = targetNote.ContentInfo.Sort + 1;
                model.ContentInfo.NextId = targetNote.ContentInfo.CId;
            }
            else
            {
                //其它添加位置均按位移处理
                insertIndex = targetIndex + 1;
                sort = targetNote.ContentInfo.Sort;
                model.ContentInfo.NextId = NoteService.ContentIdGetByBiz(targetNote.ContentInfo.CId, 2);
                // If the target's sort is 0 or below, or no next id comes back, the new row falls
                // back to Sort 1 and NextId "-1". A target with Sort 0 gives Sort 1.
                if (sort <= 0 || model.ContentInfo.NextId.IsEmpty())
                {
                    sort = 1;
                    model.ContentInfo.NextId = "-1";
                }
            }
            model.ContentInfo.Sort = sort;
            // The temporary id joins the class id and the sort. Class "c1" with sort 5 gives
            // "Content_Temp_ClientId_c1_5".
            model.ContentInfo.CId = "Content_Temp_ClientId_" + ClassInfo.ClassId + "_" + sort;
            // The row opens in edit mode with no content. If it is left empty, the next
            // ShowAddNoteBox, ContentEnterEdit or ContentInsert removes it, and saving it empty
            // sends a delete.
            model.IsReadOnly = false;
            model.FontColor = GlobalInfo.NoteFontColor;
            if (insertIndex < 0)
            {
                return;
            }
            else if (insertIndex > NoteItems.Count - 1)
            {
                NoteItems.Add(model);
            }
            else
            {
                NoteItems.Insert(insertIndex, model);
            }
        }

        /// <summary>
        /// 选中某其便签项进入编辑状态
        /// </summary>
        /// <param name="cId"></param>
        private void ContentEnterEdit(string cId)
        {
            //其它项禁止滚动
            Messenger.Default.Send(false, "NotePane_CanContentScroll");

            //是否显示添加便签框
            IsShowAddNoteBox = false;

            //结束其它便签项的编辑
            NoteItems.Where(c => c.ContentInfo.CId != cId && c.IsReadOnly == false).ToList().ForEach(c => c.IsReadOnly = true);
            //清空空便签
            var emptyNotes = NoteItems.Where(c => c.Content.IsEmpty()).ToList();
            foreach (var item in emptyNotes)
            {
                NoteItems.Remove(item);
            }
        }

        /// <summary>
        /// 提醒信息修改
        /// </summary>
        /// <param name="cId"></param>
        private void ContentRemindChange(string cId)
        {
            // A row not in the current list is ignored. Otherwise the note is fetched again and
            // converted.
            var temp = NoteItems.Where(c => c.ContentInfo.CId == cId).FirstOrDefault();
            if (temp != null)
            {
                var vm = ConvertToVM(NoteService.ContentInfoGetByCId(cId));
                // Fields are copied onto the existing row rather than swapping in the new object,
                // so the same instance stays at its position in NoteItems. Flags that ConvertToVM
                // leaves false are reset to false here as well.
                temp.Content = vm.Content;
                temp.FontColor = vm.FontColor;
                temp.ContentInfo = vm.ContentInfo;
                temp.RemindStr = vm.RemindStr;
                temp.DelayTimeStr = vm.DelayTimeStr;
                temp.DotColour = vm.DotColour;
                temp.IsDelayTime = vm.IsDelayTime;
                temp.IsImportant = vm.IsImportant;
                temp.IsRemind = vm.IsRemind;
                temp.IsTimeRemind = vm.IsTimeRemind;
                temp.IsWifiRemind = vm.IsWifiRemind;

                // The row leaves edit mode after its reminder changes.
                temp.IsReadOnly = true;
            }
        }
        #endregion
        #endregion

        #region 私有方法
        /// <summary>
        /// 便签信息实体转换为便签VM
        /// </summary>
        /// <param name="contentInfo"></param>
        /// <returns></returns>
        private NoteItemViewModel ConvertToVM(ContentInfo contentInfo)
        {
            // Builds a fresh read-only row from a service entity and derives its reminder flags
            // from RemindSetting. With no RemindSetting, every reminder flag stays false and the
            // dot keeps its default colour.
            var item = new NoteItemViewModel();
            item.ContentInfo = contentInfo;
            // The Content setter cuts text at 500 characters. For a longer note, the row's Content
            // then differs from ContentInfo.Content, and SaveInfoCommand sees it as changed.
            item.Content = contentInfo.Content;
            item.FontColor = contentInfo.FontColor;
            //处理便签项的提醒状态
            if (contentInfo.RemindSetting != null)
            {
                item.IsRemind = true;

                // A set real date time makes it a time reminder. RemindRType 1 marks it important,
                // and a time already past turns the dot red.
                if (contentInfo.RemindSetting.RemindRealDateTime != null)
                {
                    if (contentInfo.RemindSetting.RemindRType == 1)
                    {
                        item.IsImportant = true;
                    }
                    item.IsTimeRemind = true;
                    if (contentInfo.RemindSetting.RemindRealDateTime < DateTime.Now)
                    {
                        item.DotColour = GlobalInfo.NoteFontDotRedColor;
                    }
                }

                // A delay time still in the future marks the row delayed and puts the dot back to
                // the default colour. This overrides the red set above. A reminder due yesterday
                // but delayed to an hour from now shows the default dot. The delay text is filled
                // whether or not the delay has passed.
                if (contentInfo.RemindSetting.RemindDelayTime != null)
                {
                    if (contentInfo.RemindSetting.RemindDelayTime > DateTime.Now)
                    {
                        item.IsDelayTime = true;
                        item.DotColour = GlobalInfo.NoteFontDotDefaultColor;
                    }
                    item.DelayTimeStr = contentInfo.RemindSetting.RemindDelayTime.ToString();
                }

                // A non-empty list of connected Wi-Fi ids marks a Wi-Fi reminder.
                if (!contentInfo.RemindSetting.ConnectWifiIds.IsEmpty())
                {
                    item.IsWifiRemind = true;
                }

                var remindStr = RemindDate.GetRemindStr(contentInfo.RemindSetting);
                item.RemindStr = remindStr;
            }

            return item;
        }

        /// <summary>
        /// 便签面板的便签项VM
        /// </summary>
        public class NoteItemViewModel : ViewModelBase
        {
            private ContentInfo _contentInfo;
            /// <summary>
            /// 便签内容信息
            /// </summary>
            public ContentInfo ContentInfo
            {
                get { return _contentInfo; }
                set
                {
                    _contentInfo = value;
                    RaisePropertyChanged(() => ContentInfo);
                }
            }

            private string _content;
            /// <summary>
            /// 便签内容
            /// </summary>
            public string Content
            {
                get { return _content; }
                set
                {
                    // Input is capped at 500 characters; a 620-character paste keeps the first
                    // 500, and ContentLength becomes 500. Assigning null leaves ContentLength at
                    // its previous value.
                    _content = value;
                    if (_content != null)
                    {
                        if (_content.Length >= 500) //不超过500字
                        {
                            _content = _content.Substring(0, 500);
                        }
                        ContentLength = _content.Length;
                    }
                    RaisePropertyChanged(() => Content);
                }
            }

            private string _fontColor;
            /// <summary>
            /// 内容文字颜色
            /// </summary>
            public string FontColor
            {
                get { return _fontColor; }
                set
                {
                    _fontColor = value;
                    RaisePropertyChanged(() => FontColor);
                }
            }
            private int _contentLength;
            /// <summary>
            /// 内容文字长度
            /// </summary>
            public int ContentLength
            {
                get { return _contentLength; }
                set
                {
                    _contentLength = value;
                    RaisePropertyChanged(() => ContentLength);
                }
            }

            private bool _isRemind;
            /// <summary>
            /// 是否是提醒
            /// 默认：false
            /// </summary>
            public bool IsRemind
            {
                get { return _isRemind; }
                set
                {
                    _isRemind = value;
                    RaisePropertyChanged(() => IsRemind);
                }
            }

            private bool _isTimeRemind;
            /// <summary>
            /// 是否时间提醒
            /// 默认：false
            /// </summary>
            public bool IsTimeRemind
            {
                get { return _isTimeRemind; }
                set
                {
                    _isTimeRemind = value;
                    RaisePropertyChanged(() => IsTimeRemind);
                }
            }

            private bool _isWifiRemind;
            /// <summary>
            /// 是否WIFI提醒
            /// 默认：false
            /// </summary>
            public bool IsWifiRemind
            {
                get { return _isWifiRemind; }
                set
                {
                    _isWifiRemind = value;
                    RaisePropertyChanged(() => IsWifiRemind);
                }
            }

            private string _remindStr;
            /// <summary>
            /// 便签提醒字符串
            /// </summary>
            public string RemindStr
            {
                get { return _remindStr; }
                set
                {
                    _remindStr = value;
                    RaisePropertyChanged(() => RemindStr);
                }
            }

            private bool _isImportant;
            /// <summary>
            /// 便签是否重要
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

            private bool _isDelayTime;
            /// <summary>
            /// 是否延迟提醒
            /// </summary>
            public bool IsDelayTime
            {
                get { return _isDelayTime; }
                set
                {
                    _isDelayTime = value;
                    RaisePropertyChanged(() => IsDelayTime);
                }
            }

            private string _delayTimeStr;
            /// <summary>
            /// 延迟时间文本
            /// </summary>
            public string DelayTimeStr
            {
                get { return _delayTimeStr; }
                set
                {
                    _delayTimeStr = value;
                    RaisePropertyChanged(() => DelayTimeStr);
                }
            }

            /// <summary>
            /// Rows start read-only. Edit mode is entered through EnterEditCommand or by
            /// ContentInsert creating a row.
            /// </summary>
            private bool _isReadOnly = true;
            /// <summary>
            /// 是否只读
            /// 默认：true
            /// 说明：用于控制便签内容文本框是否可读。
            /// </summary>
            public bool IsReadOnly
            {
                get { return _isReadOnly; }
                set
                {
                    _isReadOnly = value;
                    RaisePropertyChanged(() => IsReadOnly);
                }
            }

            /// <summary>
            /// Default dot colour. ConvertToVM changes it for reminders that are overdue.
            /// </summary>
            private string _dotColour = GlobalInfo.NoteFontDotDefaultColor;
            /// <summary>
            /// 便签项小圆点颜色
            /// </summary>
            public string DotColour
            {
                get { return _dotColour; }
                set
                {
                    _dotColour = value;
                    RaisePropertyChanged(() => DotColour);
                }
            }

            private RelayCommand _enterEditCommand;
            /// <summary>
            /// 进入编辑模式命令
            /// </summary>
            public RelayCommand EnterEditCommand
            {
                get { return _enterEditCommand ?? (_enterEditCommand = new RelayCommand(() =>
                {
                    // Allowed only on a read-only row whose ContentInfo.IsCompleted is 0. The row
                    // makes itself editable before the message, and the panel's handler then ends
                    // edit mode on every other row.
                    IsReadOnly = false;
                    Messenger.Default.Send(ContentInfo.CId, VMMessageToken.Content_ContentEnterEdit); //让其它便签项推出编辑模式
                }, () => { return IsReadOnly && ContentInfo.IsCompleted == 0; })); }
                set { _enterEditCommand = value; }
            }

            private RelayCommand<int> _saveInfoCommand;
            /// <summary>
            /// 保存便签项
            /// 说明：quitEdit - 0不退出编辑，1退出编辑
            /// </summary>
            public RelayCommand<int> SaveInfoCommand
            {
                // The parameter 1 ends editing and re-enables scrolling before the save; any other
                // value keeps the row in edit mode.
                get { return _saveInfoCommand ?? (_saveInfoCommand = new RelayCommand<int>((i) =>
                {
                    if (i == 1)
                    {
                        IsReadOnly = true;
                        Messenger.Default.Send(true, "NotePane_CanContentScroll");
                    }

                    // Saving empty content turns into a delete handled by the panel's
                    // ContentDelete, which removes the row and calls the service.
                    if (Content.IsEmpty())
                    {
                        //发送消息，删除便签
                        Messenger.Default.Send(ContentInfo.CId, VMMessageToken.Content_ContentDelete);
                        return;
                    }
                    //判断内容是否修改，若未修改则不做任何处理
                    if (Content == ContentInfo.Content && FontColor == ContentInfo.FontColor)
                    {
                        return;
                    }

                    // ContentInfo is updated before the save, so the next unchanged-check compares
                    // against these values. After the save, ContentInfo is replaced by the object
                    // returned in result.Data.
                    ContentInfo.Content = Content;
                    ContentInfo.FontColor = FontColor;

                    new Task(() =>
                    {
                        var result = NoteService.ContentInfoSave(ContentInfo, true);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            ContentInfo = (ContentInfo)result.Data;
                        });
                    }).Start();
                })); }
                set { _saveInfoCommand = value; }
            }

            private RelayCommand _errorSyncCommand;
            /// <summary>
            /// 便签项异常重新同步
            /// </summary>
            public RelayCommand ErrorSyncCommand
            {
                get
                {
                    return _errorSyncCommand ?? (_errorSyncCommand = new RelayCommand(() =>
                    {
                        // LoadingBegin and LoadingEnd bracket the call. LoadingEnd is sent on both
                        // outcomes, so the loading state always closes.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.NoteSyncPost(null);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                // Only a result code of 200 reloads the row's category.
                                if (result.code == 200)
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }));
                }
                set { _errorSyncCommand = value; }
            }

            private RelayCommand _copyCommand;
            /// <summary>
            /// 复制内容
            /// </summary>
            public RelayCommand CopyCommand
            {
                get
                {
                    return _copyCommand ?? (_copyCommand = new RelayCommand(() =>
                    {
                        // Content must not be null, because WPF's Clipboard.SetText rejects null.
                        Clipboard.SetText(Content);
                    }));
                }
                set { _copyCommand = value; }
            }

            private RelayCommand _completedCommand;
            /// <summary>
            /// 便签完成命令
            /// </summary>
            public RelayCommand CompletedCommand
            {
                get
                {
                    return _completedCommand ?? (_completedCommand = new RelayCommand(() =>
                    {
                        // Marks the note completed through the service, then reloads on success.
                        // Enabled only while IsCompleted is not 1, the opposite of
                        // RevokeCompletedCommand.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.ContentInfoCompleted(ContentInfo.CId, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return ContentInfo.IsCompleted != 1; }));
                }
                set { _completedCommand = value; }
            }

            private RelayCommand _revokeCompletedCommand;
            /// <summary>
            /// 便签完成撤消命令
            /// </summary>
            public RelayCommand RevokeCompletedCommand
            {
                get
                {
                    return _revokeCompletedCommand ?? (_revokeCompletedCommand = new RelayCommand(() =>
                    {
                        // Enabled only for a completed note (IsCompleted 1); it follows the same
                        // loading and reload pattern as CompletedCommand.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.ContentInfoCompletedRevoke(ContentInfo.CId, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return ContentInfo.IsCompleted == 1; }));
                }
                set { _revokeCompletedCommand = value; }
            }

            private RelayCommand _completedAndDeleteCommand;
            /// <summary>
            /// 完成并删除
            /// </summary>
            public RelayCommand CompletedAndDeleteCommand
            {
                get
                {
                    return _completedAndDeleteCommand ?? (_completedAndDeleteCommand = new RelayCommand(() =>
                    {
                        // Same pattern as CompletedCommand, using the completed-and-delete service
                        // call, and enabled only while the note is not completed.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.ContentInfoCompletedAndDelete(ContentInfo.CId, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (result.IsSuccess)
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return ContentInfo.IsCompleted != 1; }));
                }
                set { _completedAndDeleteCommand = value; }
            }

            private RelayCommand _deleteCommand;
            /// <summary>
            /// 便签删除命令
            /// </summary>
            public RelayCommand DeleteCommand
            {
                get
                {
                    return _deleteCommand ?? (_deleteCommand = new RelayCommand(() =>
                    {
                        // The row does not remove itself. The panel's ContentDelete finds it by
                        // CId, removes it and calls the service.
                        Messenger.Default.Send(ContentInfo.CId, VMMessageToken.Content_ContentDelete); //发送删除便签消息
                    }));
                }
                set { _deleteCommand = value; }
            }

            private RelayCommand _clearRemindCommand;
            /// <summary>
            /// 清除提醒命令
            /// </summary>
            public RelayCommand ClearRemindCommand
            {
                get
                {
                    return _clearRemindCommand ?? (_clearRemindCommand = new RelayCommand(() =>
                    {
                        // Enabled while the row has a time or Wi-Fi reminder. The service result
                        // is not read, so the reload and LoadingEnd follow every call.
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            NoteService.ContentInfoRemindDelete(ContentInfo.CId, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return IsTimeRemind || IsWifiRemind; }));
                }
                set { _clearRemindCommand = value; }
            }

            private RelayCommand _clearImportantCommand;
            /// <summary>
            /// 取消重要命令
            /// </summary>
            public RelayCommand ClearImportantCommand
            {
                get
                {
                    return _clearImportantCommand ?? (_clearImportantCommand = new RelayCommand(() =>
                    {
                        // The change is shown before saving: the type is set to 0 and the flag
                        // cleared. On failure both go back to 1 and true. Those are the only
                        // values possible here, because IsImportant comes from RemindRType 1 in
                        // ConvertToVM.
                        if (ContentInfo.RemindSetting == null) { return; }
                        ContentInfo.RemindSetting.RemindRType = 0;
                        IsImportant = false;
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.ContentInfoRemindSave(ContentInfo.RemindSetting, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (!result.IsSuccess)
                                {
                                    ContentInfo.RemindSetting.RemindRType = 1;
                                    IsImportant = true;
                                }
                                else
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return IsImportant; }));
                }
                set { _clearImportantCommand = value; }
            }

            private RelayCommand _clearDelayCommand;
            /// <summary>
            /// 取消延迟命令
            /// </summary>
            public RelayCommand ClearDelayCommand
            {
                get
                {
                    return _clearDelayCommand ?? (_clearDelayCommand = new RelayCommand(() =>
                    {
                        if (ContentInfo.RemindSetting == null) { return; }
                        // The old delay is kept so it can be restored if the save fails.
                        var tempDelayTime = ContentInfo.RemindSetting.RemindDelayTime;
                        ContentInfo.RemindSetting.RemindDelayTime = null;
                        IsDelayTime = false;
                        // With the delay gone, an overdue real time shows the red dot again. A
                        // null real date time compares as false, so the dot stays unchanged.
                        if (ContentInfo.RemindSetting.RemindRealDateTime < DateTime.Now)
                        {
                            DotColour = GlobalInfo.NoteFontDotRedColor;
                        }
                        Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingBegin);

                        new Task(() =>
                        {
                            var result = NoteService.ContentInfoRemindSave(ContentInfo.RemindSetting, true);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (!result.IsSuccess)
                                {
                                    // On failure the delay, the flag and the default dot are
                                    // restored, matching how ConvertToVM showed a delay that was
                                    // still in the future.
                                    ContentInfo.RemindSetting.RemindDelayTime = tempDelayTime;
                                    IsDelayTime = true;
                                    DotColour = GlobalInfo.NoteFontDotDefaultColor;
                                }
                                else
                                {
                                    Messenger.Default.Send(ContentInfo.ClassId, VMMessageToken.Main_NotePanelReload);
                                }
                                Messenger.Default.Send(string.Empty, VMMessageToken.Main_LoadingEnd);
                            });
                        }).Start();
                    }, () => { return IsDelayTime; }));
                }
                set { _clearDelayCommand = value; }
            }

            private RelayCommand<UIElement> _showRemindBoxCommand;
            /// <summary>
            /// 显示提醒设置框(编辑便签)
            /// </summary>
            public RelayCommand<UIElement> ShowRemindBoxCommand
            {
                get
                {
                    // Same placement as the panel's add-note version, but 12 below instead of 13,
                    // and it passes this note's CId. Nothing is read after the dialog closes; the
                    // panel's ContentRemindChange refreshes the row when a
                    // Remind_ContentRemindChange message with its CId arrives.
                    return _showRemindBoxCommand ?? (_showRemindBoxCommand = new RelayCommand<UIElement>((ui) =>
                    {
                        //点击的位置
                        var point = ui.PointToScreen(new Point(0, 0));

                        NoteRemindBox remindBox = new NoteRemindBox(ContentInfo.CId);
                        remindBox.Owner = GlobalInfo.MainWindow;
                        remindBox.WindowStartupLocation = WindowStartupLocation.Manual;
                        remindBox.Left = point.X - 15;
                        remindBox.Top = point.Y + 12;
                        remindBox.ShowDialog();
                    }));
                    }
                        set { _showRemindBoxCommand = value; }
                }

                private RelayCommand _insertCommand;
                /// <summary>
                /// 插入便签项
                /// </summary>
                public RelayCommand InsertCommand
                {
                    get
                    {
                        return _insertCommand ?? (_insertCommand = new RelayCommand(() =>
                        {
                            // Sends this row's CId under the "Content_ContentInsert" token. The
                            // panel registered ContentInsert for that token, and it places the new
                            // row before or after this one.
                            Messenger.Default.Send(ContentInfo.CId, "Content_ContentInsert");
                        }));
                    }
                    set { _insertCommand = value; }
                }
            }
        #endregion
    }
}
