/*
 * Runs the sidebar that lists note classes and teams. It loads both lists from NoteService and
 * TeamService into item view models, marks the chosen class or team as selected and unmarks the
 * rest, and sets each button's width or hover animation from the local width and animation
 * settings. Other parts of the app reach it through MVVM Light Messenger tokens registered in the
 * constructor, and the nested item view models send those same messages when they are clicked,
 * edited, moved, cleared or deleted. Slow service calls run on background Tasks and hand their
 * results back to the UI thread through DispatcherHelper. UserService's last-selected id holds
 * either a class id or a team id as text, and it decides what is reselected after a load.
 */
using GalaSoft.MvvmLight;
using static ALMEVIA.PC.Models.Note;
using static ALMEVIA.PC.Models.Team;
using static ALMEVIA.PC.Models.User;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Newtonsoft.Json;

namespace ALMEVIA.PC.ViewModel.Main
{
    /// <summary>
    /// 分类栏 VM
    /// </summary>
    public class ClassControlViewModel : ViewModelBase
    {
        #region Initialized
        /// <summary>
        /// DispatcherHelper.Initialize captures the dispatcher of the constructing thread, so the
        /// later CheckBeginInvokeOnUI calls from background Tasks can marshal work to it. The steps
        /// run in a set order: collections and a placeholder item first, then local settings copied
        /// into GlobalInfo, then every message subscription, and only then the background load. The
        /// subscriptions must exist before the Task starts. ClassVMInit and TeamVMInit send
        /// Class_ClassSelectChange and Class_TeamSelectChange, and this same instance handles those
        /// messages.
        /// </summary>
        public ClassControlViewModel()
        {
            //初始化线程
            DispatcherHelper.Initialize();

            // Both collections are created before any message can arrive, because
            // SkinOpacityChange and the selection handlers loop over them without null checks. The
            // single item added next only shows something in the list until ClassVMInit assigns a
            // whole new collection.
            ClassItems = new ObservableCollection<ClassItemViewModel>();
            TeamItems = new ObservableCollection<TeamItemViewModel>();

            //先加载第一个
            ClassItems.Add(new ClassItemViewModel()
            {
                Name = "加载中",
                BackColor = "Transparent",
            });

            //本地设置获取
            UserLocalConfigInfo = UserService.UserLocalConfigInfoGet();
            // The stored animation switch and width type are copied into GlobalInfo before any
            // item is built. Every item created later, and every mouse command, reads
            // GlobalInfo.IsOpenClassAnimation and GlobalInfo.NoteClassWidth rather than the local
            // config object.
            GlobalInfo.IsOpenClassAnimation = UserLocalConfigInfo.IsOpenClassAnimation;
            SetGlobalInfoNoteClassWidth(UserLocalConfigInfo);

            //获取默认透明度
            SkinOpacityChange();
            
            //右击编辑框
            EditClassVM = new ClassItemViewModel()
            {
                BackColor = "#ff4943",
                Name = "",
                SkinOpacity = SkinOpacity
            };

            #region 消息订阅
            //显示编辑框
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassEditShow, SetEditClassVM);
            //更改某一分类
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassSingleChange, ClassSingleChange);
            //重载分类列表
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassListReload, s =>
            {
                // A full reload assigns a fresh ClassItems collection and resends the selection
                // message. The old item instances are no longer in the list, and neither are the
                // button references they captured.
                ClassVMInit();
            });
            //更改选中分类
            Messenger.Default.Register<string>(this, VMMessageToken.Class_ClassSelectChange, ClassSelectChange);
            //更改皮肤透明度
            Messenger.Default.Register<double>(this, VMMessageToken.Skin_SkinOpacityChange, SkinOpacityChange);
            //本地设置发生更改
            Messenger.Default.Register<string>(this, VMMessageToken.User_UserLocalConfigInfoChange, s =>
            {
                // The message payload is ignored; LocalConfigChange reads the settings again from
                // UserService.
                LocalConfigChange();
            });

            //加载团队列表
            Messenger.Default.Register<string>(this, VMMessageToken.Team_TeamListReload, s =>
            {
                // Reloads started by this message pass isFirst as false. The remembered team is
                // then reselected by message only, without switching the main page.
                TeamVMInit();
            });
            //更改选中团队
            Messenger.Default.Register<int>(this, VMMessageToken.Class_TeamSelectChange, TeamSelectChange);
            //分类排序
            Messenger.Default.Register<string>(this, "_Class_ClassMove", ClassMove);
            #endregion

            //初始化正式数据，启动线程并行加载
            Task task = new Task(() =>
            {
                // These two calls run off the UI thread, in this order. ClassVMInit selects a
                // class and sends its selection message; when the stored id is not a class id, it
                // selects the first class. TeamVMInit then looks up the same stored id among the
                // teams. When that id belongs to a team, the team click queued on the UI thread
                // deselects every class again, so the team selection is what remains.
                ClassVMInit();
                TeamVMInit(true);
            });
            task.Start();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 重新赋值
        /// </summary>
        void SkinOpacityChange(double skinOpacity = 0)
        {
            // Zero means "read from storage". The constructor calls this method with no argument,
            // and a Skin_SkinOpacityChange message that carries exactly 0 also falls back to the
            // stored SkinOpacity.
            if (skinOpacity == 0.0)
            {
                skinOpacity = UserService.UserLocalConfigInfoGet().SkinOpacity;
            }
            SkinOpacity = skinOpacity;
            // Items copy SkinOpacity only when they are created, so the new value is also pushed
            // into each existing class and team item. Items built later read the updated
            // SkinOpacity property.
            foreach (var classItem in ClassItems)
            {
                classItem.SkinOpacity = skinOpacity;
            }
            foreach (var teamItem in TeamItems)
            {
                teamItem.SkinOpacity = skinOpacity;
            }
        }
        /// <summary>
        /// 设置更改
        /// </summary>
        void LocalConfigChange()
        {
            //本地设置获取
            UserLocalConfigInfo = UserService.UserLocalConfigInfoGet();
            GlobalInfo.IsOpenClassAnimation = UserLocalConfigInfo.IsOpenClassAnimation;
            SetGlobalInfoNoteClassWidth(UserLocalConfigInfo);
            //分类列表
            foreach (var item in ClassItems)
            {
                // Any width animation left on the button control is removed before the new width
                // is assigned. Otherwise the button could keep showing an animated width from the
                // old settings.
                item.RemoveAnimation();
                if (item.IsSelect)
                {
                    // Only the selected item may be wider than the fixed width. With animation on,
                    // it gets the width measured from its name; with animation off, it goes back
                    // to GlobalInfo.NoteClassWidth like every other item.
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        item.ShowWidth = StrHelp.ClassBtnWidthByName(item.Name);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
                else
                {
                    item.ShowWidth = GlobalInfo.NoteClassWidth;
                }
            }
            //团队列表
            foreach (var item in TeamItems)
            {
                item.RemoveAnimation();
                if (item.IsSelect)
                {
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        // Teams are measured by ShortName, not Name, the same as the team
                        // mouse-enter animation.
                        item.ShowWidth = StrHelp.ClassBtnWidthByName(item.ShortName);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
                else
                {
                    item.ShowWidth = GlobalInfo.NoteClassWidth;
                }
            }
        }
        /// <summary>
        /// 设置 分类栏宽度 全局信息
        /// </summary>
        void SetGlobalInfoNoteClassWidth(UserLocalConfigInfo localConfig)
        {
            // Maps the stored width type to a width: 1 gives 27.0, 2 gives 38.0, and any other
            // value gives NaN, meaning the width is not fixed. The mouse commands of both item
            // types check for NaN and turn off the hover animation in that case.
            if (localConfig.ClassWidthType == 1)
            {
                GlobalInfo.NoteClassWidth = 27.0;
            }
            else if (localConfig.ClassWidthType == 2)
            {
                GlobalInfo.NoteClassWidth = 38.0;
            }
            else
            {
                //宽度不固定的话 为NaN
                GlobalInfo.NoteClassWidth = Double.NaN;
            }
        }

        /// <summary>
        /// 初始化 almevia 分类
        /// </summary>
        void ClassVMInit()
        {
            //模型
            var vmList = new ObservableCollection<ClassItemViewModel>();

            //服务端获取
            var classList = NoteService.ClassInfoListFromServer();
            //上次选中分类
            var classIdStr = UserService.LastSelectClassIdGet();

            //把所有的分类 转换到 模型中
            foreach (var ci in classList.OrderBy(c => c.Sort))
            {
                // Items are built in ascending Sort order with the current fixed width and
                // opacity. The overdue count and the content count for each class come from two
                // separate NoteService calls made for that class.
                var vm = new ClassItemViewModel()
                {
                    ClassId = ci.ClassId,
                    Name = ci.Name,
                    BackColor = ci.BackColor,
                    Sort = ci.Sort,
                    SkinOpacity = SkinOpacity,
                    ShowWidth = GlobalInfo.NoteClassWidth
                };
                vm.OverTimeCount = NoteService.ClassOverTimeCount(ci.ClassId);
                vm.ContentCount = NoteService.ClassContentCount(ci.ClassId);
                //小点
                if (vm.OverTimeCount > 0)
                {
                    // This line only turns the dot on. A fresh item starts with it off, so a class
                    // with no overdue notes shows no dot.
                    vm.IsShowDot = true;
                }
                //选中样式
                if (ci.ClassId == classIdStr)
                {
                    // The stored id is compared as text. A stored team id matches no class here,
                    // so the fallback below picks the first class.
                    vm.IsSelect = true;
                }
                vmList.Add(vm);
            }
            // After this block, a non-empty list has at least one selected item. When the stored
            // id matched nothing, the first class (lowest Sort) is selected. The selected item
            // gets the wide, name-based width when animation is on, and the fixed width otherwise.
            if (vmList.Count > 0)
            {
                var select = vmList.Where(c => c.IsSelect).FirstOrDefault();
                if (select == null)
                {
                    vmList[0].IsSelect = true;
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        vmList[0].ShowWidth = StrHelp.ClassBtnWidthByName(vmList[0].Name);
                    }
                    else
                    {
                        vmList[0].ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
                else
                {
                    //选择分类闪一下
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        select.ShowWidth = StrHelp.ClassBtnWidthByName(select.Name);
                    }
                    else
                    {
                        select.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
            }

            //赋值数据
            ClassItems = vmList;
            // The block above marks an item whenever the list is non-empty, so FirstOrDefault
            // finds a selected item here. ClassSelectChange in this class handles the message and
            // also clears any team selection. An empty list sends the text none instead, which
            // matches no class id and so only clears selections.
            if (ClassItems.Count > 0)
            {
                //选中分类初始化
                Messenger.Default.Send<string>(ClassItems.Where(c => c.IsSelect).FirstOrDefault().ClassId, VMMessageToken.Class_ClassSelectChange);
            }
            else
            {
                Messenger.Default.Send<string>("none", VMMessageToken.Class_ClassSelectChange);
            }

            //分类个数赋值
            GlobalInfo.NoteClassCount = ClassItems.Count;
        }

        /// <summary>
        /// 初始化 团队 分类
        /// </summary>
        void TeamVMInit(bool isFirst = false)
        {
            //之前选中状态记录桥
            var lastClassId = UserService.LastSelectClassIdGet();
            // A team that is selected on screen takes priority over the stored last-selected id,
            // so a reload keeps that team. Ids are compared as text because the stored value is
            // shared with class ids.
            if (TeamItems != null)
            {
                if (TeamItems.Where(c => c.IsSelect).Count() > 0)
                {
                    lastClassId = TeamItems.Where(c => c.IsSelect).FirstOrDefault().TeamId.ToString();
                }
            }
            //模型
            var vmList = new ObservableCollection<TeamItemViewModel>();

            //所有加载的团队
            var teamList = TeamService.TeamDetailInfoList();

            // Only teams whose IsShowClass equals 1 get a button; other teams are left out of the
            // sidebar.
            foreach (var ti in teamList.Where(t => t.IsShowClass == 1))
            {
                var vm = new TeamItemViewModel()
                {
                    TeamId = ti.TeamId,
                    ShortName = ti.ShortName,
                    Name = ti.Name,
                    NoteStatus = ti.NoteStatus,
                    SkinOpacity = SkinOpacity,
                    DotColour = "Transparent",
                    ShowWidth = GlobalInfo.NoteClassWidth,
                };

                // NoteStatus 1 gives a blue dot and 2 gives a red dot. Any other positive value
                // shows the dot but keeps the Transparent colour set in the initializer. Zero or
                // below leaves the dot hidden.
                if (ti.NoteStatus > 0)
                {
                    vm.IsShowDot = true;
                    if (ti.NoteStatus == 1)
                    {
                        vm.DotColour = GlobalInfo.TeamDotBlueColor;
                    }
                    else if (ti.NoteStatus == 2)
                    {
                        vm.DotColour = GlobalInfo.TeamDotRedColor;
                    }
                }
                vmList.Add(vm);
            }
            //赋值
            TeamItems = vmList;
            // No team matches when the remembered id is a class id. In that case no team is
            // widened, and no click or team message is sent.
            var selectTeamItem = TeamItems.Where(c => c.TeamId.ToString() == lastClassId).FirstOrDefault();
            if (selectTeamItem != null)
            {
                // The width is set here on the calling thread, which may be the background load
                // Task. The click or message that marks the team selected is queued onto the UI
                // thread.
                if (GlobalInfo.IsOpenClassAnimation)
                {
                    selectTeamItem.ShowWidth = StrHelp.ClassBtnWidthByName(selectTeamItem.ShortName);
                }
                else
                {
                    selectTeamItem.ShowWidth = GlobalInfo.NoteClassWidth;
                }
                //默认单击一下                
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    //第一次加载的话 模拟单击
                    if (isFirst)
                    {
                        // On first load the full click is replayed. It stores the id, marks the
                        // team selected through the team message, and switches the main page to
                        // that team's page.
                        selectTeamItem.ClickCommand.Execute(null);
                    }
                    else
                    {
                        //不是第一次的话触发选中方法
                        Messenger.Default.Send<int>(selectTeamItem.TeamId, VMMessageToken.Class_TeamSelectChange);
                    }
                });
            }
        }

        /// <summary>
        /// 更改单个分类
        /// </summary>
        void ClassSingleChange(string classId)
        {
            // Refreshes one item in place from NoteService, keeping its position in the list. An
            // id that is not in ClassItems is ignored. An id that NoteService no longer returns
            // removes the item from the list.
            var vm = ClassItems.Where(c => c.ClassId == classId).FirstOrDefault();
            if (vm == null)
            {
                return;
            }

            var ci = NoteService.ClassInfoGetById(classId);
            if (ci == null)
            {
                ClassItems.Remove(vm);
                return;
            }
            vm.ClassId = ci.ClassId;
            vm.Name = ci.Name;
            vm.BackColor = ci.BackColor;
            vm.Sort = ci.Sort;
            vm.SkinOpacity = SkinOpacity;
            vm.OverTimeCount = NoteService.ClassOverTimeCount(ci.ClassId);
            vm.ContentCount = NoteService.ClassContentCount(ci.ClassId);
            // Unlike ClassVMInit, this sets the dot both on and off, because the item may already
            // be showing one.
            if (vm.OverTimeCount > 0)
            {
                vm.IsShowDot = true;
            }
            else
            {
                vm.IsShowDot = false;
            }
        }

        /// <summary>
        /// 更改选中分类
        /// </summary>
        void ClassSelectChange(string classId)
        {
            //遍历分类模型
            foreach (var item in ClassItems)
            {
                // The matching item is marked and widened, and every other class is unmarked.
                // Passing an id that matches nothing, such as none, leaves no class selected.
                if (item.ClassId == classId)
                {
                    //选中
                    item.RemoveAnimation();
                    item.IsSelect = true;
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        item.ShowWidth = StrHelp.ClassBtnWidthByName(item.Name);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
                else
                {
                    item.IsSelect = false;

                    // When the button was captured, the leave animation shrinks it back. IsSelect
                    // is already false at this point, so the leave command's CanExecute condition
                    // sees the item as unselected. An item whose button was never captured gets
                    // the fixed width directly.
                    if (item.classBtnUI != null)
                    {
                        item.MouseLeaveCommand.Execute(item.classBtnUI);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
            }

            //团队也不能选中
            foreach (var item in TeamItems)
            {
                // Classes and teams share one selection, so choosing a class unmarks every team in
                // the same way.
                item.IsSelect = false;
                if (item.teamBtnUI != null)
                {
                    item.MouseLeaveCommand.Execute(item.teamBtnUI);
                }
                else
                {
                    item.ShowWidth = GlobalInfo.NoteClassWidth;
                }
            }
        }
        // 更改选中分类 团队
        void TeamSelectChange(int teamId)
        {
            //遍历模型
            foreach (var item in TeamItems)
            {
                // Animations are removed from every team before any width changes. The selected
                // team's own animation is removed once more just before its width is set.
                item.RemoveAnimation();
                if (item.TeamId == teamId)
                {
                    //选中
                    item.RemoveAnimation();
                    item.IsSelect = true;
                    if (GlobalInfo.IsOpenClassAnimation)
                    {
                        item.ShowWidth = StrHelp.ClassBtnWidthByName(item.ShortName);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
                else
                {
                    item.IsSelect = false;
                    if (item.teamBtnUI != null)
                    {
                        item.MouseLeaveCommand.Execute(item.teamBtnUI);
                    }
                    else
                    {
                        item.ShowWidth = GlobalInfo.NoteClassWidth;
                    }
                }
            }

            //分类栏也不能选中
            foreach (var item in ClassItems)
            {
                // Selecting a team clears every class selection, the mirror of the team loop in
                // ClassSelectChange.
                item.IsSelect = false;
                if (item.classBtnUI != null)
                {
                    item.MouseLeaveCommand.Execute(item.classBtnUI);
                }
                else
                {
                    item.ShowWidth = GlobalInfo.NoteClassWidth;
                }
            }
        }
        //分类排序
        void ClassMove(string msg)
        {
            // The message has the form "classId,targetSort". A message with fewer than two
            // comma-separated parts is ignored, and so is an id that is not in ClassItems. Sort
            // values act as 1-based positions.
            var paramArr = msg.Split(',');
            if (paramArr.Length < 2)
            {
                return;
            }
            var classId = paramArr[0];
            var tagSort = ExtConvert.ToInt(paramArr[1]);

            //目标
            var sourceItem = ClassItems.Where(c => c.ClassId == classId).FirstOrDefault();
            if (sourceItem == null)
            {
                return;
            }

            var sourceSort = 0;
            // sourceSort records the direction: 1 when the target is a smaller Sort (moving up), 2
            // when it is larger (moving down), and 0 when it equals the current Sort. With 0, only
            // the list rebuild below runs.
            if (tagSort < sourceItem.Sort)
            {
                sourceSort = 1;
            }
            if (tagSort > sourceItem.Sort)
            {
                sourceSort = 2;
            }

            if (sourceSort == 1)
            {
                //目标排序 < 原排序 , so排序不小于目标且小于原排序的都 + 1
                var updateList = ClassItems.Where(c => c.Sort < sourceItem.Sort && c.Sort >= tagSort).ToList();
                // Moving up example: Sorts are 1 to 5 and the item at 4 moves to 2. The items at 2
                // and 3 become 3 and 4, then the moved item takes 2, leaving 1 to 5 with no gaps
                // or repeats.
                foreach (var item in updateList)
                {
                    item.Sort = item.Sort + 1;
                }
            }
            else if (sourceSort == 2)
            {
                //目标排序 > 原排序 , so排序不大于目标且大于原排序的都 -1
                var updateList = ClassItems.Where(c => c.Sort > sourceItem.Sort && c.Sort <= tagSort).ToList();
                // Moving down example: the item at 2 moves to 4. The items at 3 and 4 become 2 and
                // 3, then the moved item takes 4.
                foreach (var item in updateList)
                {
                    item.Sort = item.Sort - 1;
                }
            }

            // The moved item is changed only after the shift, because the range filters above
            // compare against its old Sort.
            sourceItem.Sort = tagSort;

            // A new sorted collection is assigned instead of reordering the old one, so the
            // ClassItems setter raises PropertyChanged and the bound list shows the new order.
            var newItems = new ObservableCollection<ClassItemViewModel>();
            foreach (var item in ClassItems.OrderBy(c => c.Sort))
            {
                newItems.Add(item);
            }
            ClassItems = newItems;
        }
        #endregion

        #region 绑定属性
        /// <summary>
        /// 本地设置
        /// </summary>
        public UserLocalConfigInfo UserLocalConfigInfo { get; set; }

        /// <summary>
        /// 改变皮肤色
        /// </summary>
        private double _skinOpacity;
        /// <summary>
        /// Copied into each item when it is created, and pushed into existing items by
        /// SkinOpacityChange. The setter raises PropertyChanged on every assignment, even when the
        /// value is unchanged.
        /// </summary>
        public double SkinOpacity
        {
            get
            {
                return _skinOpacity;
            }
            set
            {
                _skinOpacity = value;
                RaisePropertyChanged(() => SkinOpacity);
            }
        }


        /// <summary>
        /// 分类列表加载数据列表
        /// </summary>
        private ObservableCollection<ClassItemViewModel> _classItems;
        /// <summary>
        /// ClassVMInit and ClassMove replace this collection as a whole. SaveClass and
        /// ClassSingleChange edit it in place, by appending and by removing. Code that kept a
        /// reference to an earlier collection does not see those replacements.
        /// </summary>
        public ObservableCollection<ClassItemViewModel> ClassItems
        {
            get
            {
                return _classItems;
            }
            set
            {
                _classItems = value;
                RaisePropertyChanged(() => ClassItems);
            }
        }

        /// <summary>
        /// 团队分类列表加载数据列表
        /// </summary>
        private ObservableCollection<TeamItemViewModel> _teamItems;
        /// <summary>
        /// TeamVMInit replaces this collection as a whole. The selection and settings handlers loop
        /// over it, so it is set in the constructor before any message can arrive.
        /// </summary>
        public ObservableCollection<TeamItemViewModel> TeamItems
        {
            get
            {
                return _teamItems;
            }
            set
            {
                _teamItems = value;
                RaisePropertyChanged(() => TeamItems);
            }
        }

        /// <summary>
        /// 是否显示编辑框
        /// </summary>
        private bool _isShowEditBox;
        /// <summary>
        /// SetEditClassVM turns this on. HideEditBox and SaveClass turn it off.
        /// </summary>
        public bool IsShowEditBox
        {
            get
            {
                return _isShowEditBox;
            }
            set
            {
                _isShowEditBox = value;
                RaisePropertyChanged(() => IsShowEditBox);
            }
        }

        /// <summary>
        /// 编辑分类
        /// </summary>
        private ClassItemViewModel _editClassVM;
        /// <summary>
        /// Holds either a new item that is not in the list, for adding a class, or the very item
        /// from ClassItems being edited. In the second case, edits in the box change that list item
        /// directly until HideEditBox reloads it.
        /// </summary>
        public ClassItemViewModel EditClassVM
        {
            get
            {
                return _editClassVM;
            }
            set
            {
                _editClassVM = value;
                RaisePropertyChanged(() => EditClassVM);
            }
        }
        /// <summary>
        /// 编辑框纵向偏移
        /// </summary>
        private int _editBoxVerticalOffset;
        /// <summary>
        /// Set by SetEditClassVM from the edited item's position in the list, and 0 for a new
        /// class.
        /// </summary>
        public int EditBoxVerticalOffset
        {
            get
            {
                return _editBoxVerticalOffset;
            }
            set
            {
                _editBoxVerticalOffset = value;
                RaisePropertyChanged(() => EditBoxVerticalOffset);
            }
        }

        /// <summary>
        /// 显示编辑框命令
        /// </summary>
        private RelayCommand<string> _showEditBox;
        /// <summary>
        /// Sends the class id on Class_ClassEditShow, which SetEditClassVM handles. It can run only
        /// while GlobalInfo.LockPage is null.
        /// </summary>
        public RelayCommand<string> ShowEditBox
        {
            get
            {
                if (_showEditBox == null)
                {
                    _showEditBox = new RelayCommand<string>(s =>
                    {
                        //引出
                        Messenger.Default.Send<string>(s, VMMessageToken.Class_ClassEditShow);
                    }, s =>
                    {
                        return GlobalInfo.LockPage == null;
                    });
                }
                return _showEditBox;
            }
            set
            {
                _showEditBox = value;
            }
        }
        //引入方法
        void SetEditClassVM(string classId)
        {
            IsShowEditBox = true;
            // An empty id, or the text 0, means adding a class. The box gets a fresh item with the
            // default colour and no ClassId, and SaveClass treats that empty ClassId as the sign
            // of a new class.
            if (ExtConvert.IsEmpty(classId) || classId == "0")
            {
                EditClassVM = new ClassItemViewModel()
                {
                    BackColor = "#ff4943",
                    SkinOpacity = SkinOpacity
                };
                EditBoxVerticalOffset = 0;
                return;
            }

            // For an existing id, the list item itself becomes the edit target. The offset is
            // minus 31 times the number of items from this one to the end of the list. For
            // example, with 5 classes and the item at index 1, it is -((5 - 1) * 31) = -124.
            EditClassVM = ClassItems.Where(c => c.ClassId == classId).FirstOrDefault();
            //-((分类个数 - 当前索引)*31)
            EditBoxVerticalOffset = -((ClassItems.Count - ClassItems.IndexOf(EditClassVM)) * 31);
        }
        /// <summary>
        /// 隐藏编辑框命令
        /// </summary>
        private RelayCommand<string> _hideEditBox;
        /// <summary>
        /// Closing the box reloads EditClassVM's class from NoteService through ClassSingleChange.
        /// For an existing class, this overwrites any unsaved changes made on the list item through
        /// the box.
        /// </summary>
        public RelayCommand<string> HideEditBox
        {
            get
            {
                if (_hideEditBox == null)
                {
                    _hideEditBox = new RelayCommand<string>(s =>
                    {
                        IsShowEditBox = false;
                        ClassSingleChange(EditClassVM.ClassId);
                    });
                }
                return _hideEditBox;
            }
            set
            {
                _hideEditBox = value;
            }
        }

        /// <summary>
        /// 修改命令
        /// </summary>
        private RelayCommand _saveClass;
        /// <summary>
        /// CanExecute requires a non-empty name and no page lock. A new class gets Sort =
        /// ClassItems.Count + 1 and a temporary client id built from that Sort. With 3 classes that
        /// is Sort 4 and id Class_ClientId_4. The item is added to the list at once, so it shows at
        /// the end before the save answers.
        /// </summary>
        public RelayCommand SaveClass
        {
            get
            {
                if (_saveClass == null)
                {
                    _saveClass = new RelayCommand(() =>
                    {
                        var isAdd = false;
                        var classItem = EditClassVM;
                        //客户端启用一个临时排序 为了让他显示在最后
                        //新建
                        if (ExtConvert.IsEmpty(classItem.ClassId))
                        {
                            classItem.Sort = ClassItems.Count + 1;
                            classItem.ClassId = string.Format("Class_ClientId_{0}", classItem.Sort);
                            //选中样式
                            if (GlobalInfo.IsOpenClassAnimation)
                            {
                                classItem.ShowWidth = StrHelp.ClassBtnWidthByName(classItem.Name);
                            }
                            else
                            {
                                classItem.ShowWidth = GlobalInfo.NoteClassWidth;
                            }
                            isAdd = true;
                            ClassItems.Add(classItem);
                        }

                        // The item's values are copied into a ClassInfo on the UI thread before
                        // the Task starts. The background save then works on that copy instead of
                        // reading the item view model.
                        var classInfo = new ClassInfo();
                        classInfo.ClassId = classItem.ClassId;
                        classInfo.Name = classItem.Name;
                        classInfo.BackColor = classItem.BackColor;
                        classInfo.Sort = classItem.Sort;
                        IsShowEditBox = false;

                        new Task(() =>
                        {
                            //保存
                            var result = NoteService.ClassInfoSave(classInfo, true);
                            // The result is handled on the UI thread. On failure, an error box is
                            // shown and the item is reloaded under its current id. For a new class
                            // that id is still the temporary client id, and ClassSingleChange
                            // removes the item if NoteService returns no class for it.
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (!result.IsSuccess)
                                {
                                    MessageBoxMainInfo.ShowDialog(result.Msg, "出错了");
                                    //重新加载
                                    ClassSingleChange(classItem.ClassId);
                                    return;
                                }
                                //更新id
                                classItem.ClassId = (string)result.Data;
                                //重新加载
                                ClassSingleChange(classItem.ClassId);
                                // ClassId has already been replaced with the id in result.Data.
                                // The item is reloaded under that id, and other panes are told
                                // through Class_NotePaneClassInfoChange.
                                Messenger.Default.Send<string>(classItem.ClassId, "Class_NotePaneClassInfoChange");

                                //如果是新加的分类 立马进入到 便签列表
                                if (isAdd)
                                {
                                    // A newly added class is clicked right away. The click stores
                                    // it as last selected, selects it in the sidebar and opens its
                                    // note panel.
                                    classItem.ClickCommand.Execute(null);
                                }
                            });
                        }).Start();
                    }, () =>
                    {
                        //分类名为空无法保存
                        if (ExtConvert.IsEmpty(EditClassVM.Name))
                        {
                            return false;
                        }
                        if (GlobalInfo.LockPage != null)
                        {
                            return false;
                        }
                        return true;
                    });
                }
                return _saveClass;
            }
            set
            {
                _saveClass = value;
            }
        }
        #endregion

        /// <summary>
        /// 分类实体类
        /// </summary>
        public class ClassItemViewModel : ViewModelBase
        {
            #region 普通属性
            /// <summary>
            /// 改变样式是否 选中
            /// </summary>
            private bool _isSelect;
            /// <summary>
            /// Set by the outer view model's load and selection handlers. The BackColor setter and
            /// both mouse commands read it.
            /// </summary>
            public bool IsSelect
            {
                get
                {
                    return _isSelect;
                }
                set
                {
                    _isSelect = value;
                    RaisePropertyChanged(() => IsSelect);
                }
            }

            /// <summary>
            /// 分类主键
            /// </summary>
            private string _classId;
            public string ClassId
            {
                get
                {
                    return _classId;
                }
                set
                {
                    _classId = value;
                    RaisePropertyChanged(() => ClassId);
                }
            }
            /// <summary>
            /// 分类名
            /// </summary>
            private string _name;
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }

            /// <summary>
            /// 颜色样式
            /// </summary>
            private string _backColor;
            /// <summary>
            /// While the item is selected, a colour change is broadcast as "classId:color" on
            /// Class_ClassBackColorChange. The object initializer in ClassVMInit sets BackColor
            /// before IsSelect, so loading a class does not send this message.
            /// </summary>
            public string BackColor
            {
                get
                {
                    return _backColor;
                }
                set
                {
                    _backColor = value;
                    if (IsSelect)
                    {
                        Messenger.Default.Send<string>(string.Format("{0}:{1}", ClassId, _backColor), "Class_ClassBackColorChange");
                    }
                    RaisePropertyChanged(() => BackColor);
                }
            }

            /// <summary>
            /// 排序
            /// </summary>
            private int _sort;
            /// <summary>
            /// Position in the sidebar. MoveCommand treats 1 as the first position and the class
            /// count as the last, and ClassMove shifts the other items to keep the positions in
            /// sequence.
            /// </summary>
            public int Sort
            {
                get
                {
                    return _sort;
                }
                set
                {
                    _sort = value;
                    RaisePropertyChanged(() => Sort);
                }
            }

            /// <summary>
            /// 小点
            /// </summary>
            private bool _isShowDot;
            /// <summary>
            /// Follows OverTimeCount: on when OverTimeCount is above zero, off otherwise.
            /// </summary>
            public bool IsShowDot
            {
                get
                {
                    return _isShowDot;
                }
                set
                {
                    _isShowDot = value;
                    RaisePropertyChanged(() => IsShowDot);
                }
            }
            /// <summary>
            /// 逾期个数
            /// </summary>
            private int _overTimeCount;
            public int OverTimeCount
            {
                get
                {
                    return _overTimeCount;
                }
                set
                {
                    _overTimeCount = value;
                    RaisePropertyChanged(() => OverTimeCount);
                }
            }

            /// <summary>
            /// 全部可提醒个数
            /// </summary>
            private int _contentCount;
            public int ContentCount
            {
                get
                {
                    return _contentCount;
                }
                set
                {
                    _contentCount = value;
                    RaisePropertyChanged(() => ContentCount);
                }
            }

            /// <summary>
            /// 皮肤色
            /// </summary>
            private double _skinOpacity;
            public double SkinOpacity
            {
                get
                {
                    return _skinOpacity;
                }
                set
                {
                    _skinOpacity = value;
                    RaisePropertyChanged(() => SkinOpacity);
                }
            }

            /// <summary>
            /// 便签栏宽度
            /// </summary>
            private double _showWidth;
            /// <summary>
            /// The button width, or NaN when the width type is not fixed. A NaN value turns off
            /// both hover commands.
            /// </summary>
            public double ShowWidth
            {
                get
                {
                    return _showWidth;
                }
                set
                {
                    _showWidth = value;
                    RaisePropertyChanged(() => ShowWidth);
                }
            }
            #endregion

            #region UI命令
            /// <summary>
            /// 分类点击命令
            /// </summary>
            private RelayCommand _clickCommand;
            /// <summary>
            /// The id is stored as last selected before any message is sent, so later reloads
            /// reselect this class. The messages then select it in the sidebar, switch the main
            /// page to NotePanel and start a sync for this class.
            /// </summary>
            public RelayCommand ClickCommand
            {
                get
                {
                    if (_clickCommand == null)
                    {
                        _clickCommand = new RelayCommand(() =>
                        {
                            //存储上次选中分类
                            UserService.LastSelectClassIdSet(ClassId);
                            //便签选中
                            Messenger.Default.Send<string>(ClassId, VMMessageToken.Class_ClassSelectChange);
                            //切换窗体
                            Messenger.Default.Send<string>("NotePanel", VMMessageToken.Main_MainPagePanelChange);
                            //发送请求数据消息
                            Messenger.Default.Send<string>(ClassId, VMMessageToken.Main_SyncGetBegin);
                        });
                    }
                    return _clickCommand;
                }
                set
                {
                    _clickCommand = value;
                }
            }

            /// <summary>
            /// 打开编辑框
            /// </summary>
            private RelayCommand<string> _editShowCommand;
            public RelayCommand<string> EditShowCommand
            {
                get
                {
                    if (_editShowCommand == null)
                    {
                        // Sends the same message as the outer ShowEditBox, from the item itself,
                        // under the same page-lock rule.
                        _editShowCommand = new RelayCommand<string>(s =>
                        {
                            //引出
                            Messenger.Default.Send<string>(s, VMMessageToken.Class_ClassEditShow);
                        }, s =>
                        {
                            return GlobalInfo.LockPage == null;
                        });
                    }
                    return _editShowCommand;
                }
                set
                {
                    _editShowCommand = value;
                }
            }


            /// <summary>
            /// 删除分类命令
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
                            // The confirmation text includes the class name. The delete runs on a
                            // Task. The class list is reloaded on the UI thread whether the delete
                            // succeeded or not, so a failed delete still ends with a list read
                            // again from NoteService.
                            var dr = MessageBoxMainInfo.ShowDialog(string.Format("确定删除“{0}”分类吗？", Name), "提示");
                            if (dr == true)
                            {
                                //启动线程
                                Task task = new Task(() =>
                                {
                                    //删除分类
                                    var result = NoteService.ClassInfoDelete(ClassId, true);

                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        //无法删除 提示
                                        if (!result.IsSuccess)
                                        {
                                            MessageBoxMainInfo.ShowDialog(result.Msg, "出错了");
                                        }

                                        //重载所有分类
                                        Messenger.Default.Send<string>(ClassId, VMMessageToken.Class_ClassListReload);
                                    });
                                });
                                task.Start();
                            }
                        }, () =>
                        {
                            return GlobalInfo.LockPage == null;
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
            /// 清空分类
            /// </summary>
            private RelayCommand _clearCommand;
            public RelayCommand ClearCommand
            {
                get
                {
                    if (_clearCommand == null)
                    {
                        _clearCommand = new RelayCommand(() =>
                        {
                            // Unlike delete, a failed clear stops after the error box. Only a
                            // successful clear sends Main_NotePanelReload for this class.
                            var dr = MessageBoxMainInfo.ShowDialog(string.Format("确定清除“{0}”内全部便签吗？", Name), "提示");
                            if (dr == true)
                            {
                                //启动线程
                                Task task = new Task(() =>
                                {
                                    //清空分类
                                    var result = NoteService.ClassClear(ClassId, true);

                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        //无法清空 提示
                                        if (!result.IsSuccess)
                                        {
                                            MessageBoxMainInfo.ShowDialog(result.Msg, "出错了");
                                            return;
                                        }
                                        //重新加载便签窗体
                                        Messenger.Default.Send<string>(ClassId, VMMessageToken.Main_NotePanelReload);
                                    });
                                });
                                task.Start();
                            }
                        }, () =>
                        {
                            return GlobalInfo.LockPage == null;
                        });
                    }
                    return _clearCommand;
                }
                set
                {
                    _clearCommand = value;
                }
            }

            /// <summary>
            /// 排序分类
            /// </summary>
            private RelayCommand<string> _moveCommand;
            public RelayCommand<string> MoveCommand
            {
                get
                {
                    if (_moveCommand == null)
                    {
                        _moveCommand = new RelayCommand<string>(s =>
                        {
                            // s chooses the move: 1 up, 2 down, 3 to the top, 4 to the bottom. Any
                            // other value leaves the target equal to the current Sort. Inside
                            // Execute, the last position is the count from
                            // NoteService.ClassInfoList(); CanExecute uses
                            // GlobalInfo.NoteClassCount instead.
                            var allClass = NoteService.ClassInfoList();

                            var tagSort = Sort;
                            //上移
                            if (s == "1")
                            {
                                if (Sort == 1)
                                {
                                    MessageBoxMainInfo.ShowDialog("已经是第一个了", "提示");
                                    return;
                                }
                                // For example, Sort 3 moving up gives a target of 2. ClassMove
                                // then shifts the item at 2 to 3, which amounts to swapping the
                                // two.
                                tagSort--;
                            }
                            else if (s == "2")
                            {
                                //下移
                                if (Sort == allClass.Count)
                                {
                                    MessageBoxMainInfo.ShowDialog("已经是最后一个了", "提示");
                                    return;
                                }
                                tagSort++;
                            }
                            else if (s == "3")
                            {
                                //置顶
                                tagSort = 1;
                            }
                            else if (s == "4")
                            {
                                //置底
                                tagSort = allClass.Count;
                            }

                            //发送一个消息 好让全局跟着动
                            Messenger.Default.Send<string>(string.Format("{0},{1}", ClassId, tagSort), "_Class_ClassMove");

                            //保存排序
                            Task task = new Task(() =>
                            {
                                //有分类间 排序刷新
                                var result = NoteService.ClassMove(ClassId, tagSort, true);
                                //回到主线程刷新
                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    // The _Class_ClassMove message sent above has already
                                    // reordered the list on screen. After the save finishes,
                                    // successful or not, the whole list is reloaded from
                                    // NoteService, which replaces the local order with the stored
                                    // one.
                                    if (!result.IsSuccess)
                                    {
                                        MessageBoxMainInfo.ShowDialog(result.Msg, "出错了");
                                    }
                                    Messenger.Default.Send<string>(ClassId, VMMessageToken.Class_ClassListReload);
                                });

                            });
                            task.Start();

                        }, s =>
                        {
                            // Up and top need Sort above 1. Down and bottom need Sort below the
                            // class count recorded by ClassVMInit. A page lock disables every
                            // move, and any other value of s is never enabled.
                            var result = false;
                            if (s == "1")
                            {
                                result = Sort > 1;
                            }
                            else if (s == "2")
                            {
                                result = Sort < GlobalInfo.NoteClassCount;
                            }
                            else if (s == "3")
                            {
                                result = Sort > 1;
                            }
                            else if (s == "4")
                            {
                                result = Sort < GlobalInfo.NoteClassCount;
                            }
                            if (GlobalInfo.LockPage != null)
                            {
                                return false;
                            }
                            return result;
                        });
                    }
                    return _moveCommand;
                }
                set
                {
                    _moveCommand = value;
                }
            }
            #endregion

            /// <summary>
            /// 分类按钮 防止空指针
            /// </summary>
            public AlmeviaControls.ClassButton classBtnUI;

            #region 伸收缩
            /// <summary>
            /// 鼠标移入
            /// </summary>
            private RelayCommand<UIElement> _mouseEnterCommand;
            public RelayCommand<UIElement> MouseEnterCommand
            {
                get
                {
                    if (_mouseEnterCommand == null)
                    {
                        _mouseEnterCommand = new RelayCommand<UIElement>(ui =>
                        {
                            try
                            {
                                // Keeps a reference to the button so the selection handlers and
                                // RemoveAnimation can reach it later. It then animates the
                                // button's ShowWidthProperty from the fixed width to the width
                                // measured from Name over 0.3 seconds. Any exception raised along
                                // the way is swallowed.
                                if (ui is AlmeviaControls.ClassButton)
                                {
                                    var uiObj = ui as AlmeviaControls.ClassButton;
                                    classBtnUI = uiObj;
                                    var width = StrHelp.ClassBtnWidthByName(Name);

                                    var ani = new System.Windows.Media.Animation.DoubleAnimation();
                                    ani.To = width;
                                    ani.From = GlobalInfo.NoteClassWidth;
                                    ani.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.3));

                                    uiObj.BeginAnimation(AlmeviaControls.ClassButton.ShowWidthProperty, ani);
                                }
                            }
                            catch
                            {

                            }
                        }, ui =>
                        {
                            //没有选中
                            if (!IsSelect)
                            {
                                // The hover animation runs only for an unselected item, only when
                                // both the item width and the global width are fixed numbers, and
                                // only when animation is switched on. A selected item keeps its
                                // wide width.
                                if (Double.IsNaN(ShowWidth))
                                {
                                    return false;
                                }
                                if (Double.IsNaN(GlobalInfo.NoteClassWidth))
                                {
                                    return false;
                                }
                                return GlobalInfo.IsOpenClassAnimation;
                            }
                            return false;
                        });
                    }
                    return _mouseEnterCommand;
                }
                set
                {
                    _mouseEnterCommand = value;
                }
            }

            /// <summary>
            /// 鼠标移出
            /// </summary>
            private RelayCommand<UIElement> _mouseLeaveCommand;
            public RelayCommand<UIElement> MouseLeaveCommand
            {
                get
                {
                    if (_mouseLeaveCommand == null)
                    {
                        _mouseLeaveCommand = new RelayCommand<UIElement>(ui =>
                        {
                            try
                            {
                                if (ui is AlmeviaControls.ClassButton)
                                {
                                    var uiObj = ui as AlmeviaControls.ClassButton;
                                    classBtnUI = uiObj;
                                    
                                    // No From is set, so the 0.2 second shrink back to the fixed
                                    // width starts from the current animated width, for example
                                    // partway through an enter animation.
                                    var ani = new System.Windows.Media.Animation.DoubleAnimation();
                                    ani.To = GlobalInfo.NoteClassWidth;
                                    ani.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.2));

                                    uiObj.BeginAnimation(AlmeviaControls.ClassButton.ShowWidthProperty, ani);
                                }
                            }
                            catch
                            {

                            }
                        }, ui =>
                        {
                            //没有选中
                            if (!IsSelect)
                            {
                                if (Double.IsNaN(ShowWidth))
                                {
                                    return false;
                                }
                                if (Double.IsNaN(GlobalInfo.NoteClassWidth))
                                {
                                    return false;
                                }
                                return GlobalInfo.IsOpenClassAnimation;
                            }
                            return false;
                        });
                    }
                    return _mouseLeaveCommand;
                }
                set
                {
                    _mouseLeaveCommand = value;
                }
            }

            //清除动画
            public void RemoveAnimation()
            {
                // Passing null to BeginAnimation removes the animation on ShowWidthProperty, so
                // the property shows its non-animated value again. Nothing happens if no button
                // has been captured yet.
                if (classBtnUI != null)
                {
                    //先清除动画
                    classBtnUI.BeginAnimation(AlmeviaControls.ClassButton.ShowWidthProperty, null);
                }
            }
            #endregion
        }

        /// <summary>
        /// 团队分类实体类
        /// </summary>
        public class TeamItemViewModel : ViewModelBase
        {
            #region 普通属性           
            /// <summary>
            /// 改变样式是否 选中
            /// </summary>
            private bool _isSelect;
            public bool IsSelect
            {
                get
                {
                    return _isSelect;
                }
                set
                {
                    _isSelect = value;
                    RaisePropertyChanged(() => IsSelect);
                }
            }

            /// <summary>
            /// 团队主键
            /// </summary>
            private int _teamId;
            /// <summary>
            /// TeamVMInit compares this, as text, with the stored last-selected id, which may also
            /// hold a class id.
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
            /// 团队名简
            /// </summary>
            private string _shortName;
            public string ShortName
            {
                get
                {
                    return _shortName;
                }
                set
                {
                    _shortName = value;
                    RaisePropertyChanged(() => ShortName);
                }
            }

            /// <summary>
            /// 团队名全
            /// </summary>
            private string _name;
            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                    RaisePropertyChanged(() => Name);
                }
            }

            /// <summary>
            /// 便签状态 0没 1有最新的 2有紧急和过期的
            /// </summary>
            private int _noteStatus;
            public int NoteStatus
            {
                get
                {
                    return _noteStatus;
                }
                set
                {
                    _noteStatus = value;
                    RaisePropertyChanged(() => NoteStatus);
                }
            }
            /// <summary>
            /// 小点
            /// </summary>
            private bool _isShowDot;
            public bool IsShowDot
            {
                get
                {
                    return _isShowDot;
                }
                set
                {
                    _isShowDot = value;
                    RaisePropertyChanged(() => IsShowDot);
                }
            }
            /// <summary>
            /// 颜色
            /// </summary>
            private string _dotColour;
            public string DotColour
            {
                get
                {
                    // An empty colour is replaced by GlobalInfo.TeamDotRedColor the first time it
                    // is read, and that value is kept in the field.
                    if (ExtConvert.IsEmpty(_dotColour))
                    {
                        _dotColour = GlobalInfo.TeamDotRedColor;
                    }
                    return _dotColour;
                }
                set
                {
                    _dotColour = value;
                    RaisePropertyChanged(() => DotColour);
                }
            }

            /// <summary>
            /// 皮肤色
            /// </summary>
            private double _skinOpacity;
            public double SkinOpacity
            {
                get
                {
                    return _skinOpacity;
                }
                set
                {
                    _skinOpacity = value;
                    RaisePropertyChanged(() => SkinOpacity);
                }
            }

            /// <summary>
            /// 便签栏宽度
            /// </summary>
            private double _showWidth;
            public double ShowWidth
            {
                get
                {
                    return _showWidth;
                }
                set
                {
                    _showWidth = value;
                    RaisePropertyChanged(() => ShowWidth);
                }
            }
            #endregion

            #region UI命令
            /// <summary>
            /// 团队点击命令
            /// </summary>
            private RelayCommand _clickCommand;
            /// <summary>
            /// Stores the team id as text in the same last-selected slot that classes use, then
            /// selects the team and switches the main page with "TeamMainPage|id", for example
            /// "TeamMainPage|12" for team 12.
            /// </summary>
            public RelayCommand ClickCommand
            {
                get
                {
                    if (_clickCommand == null)
                    {
                        _clickCommand = new RelayCommand(() =>
                        {
                            //存储上次选中分类
                            UserService.LastSelectClassIdSet(TeamId.ToString());
                            //团队选中
                            Messenger.Default.Send<int>(TeamId, VMMessageToken.Class_TeamSelectChange);
                            //切换窗体
                            Messenger.Default.Send<string>(string.Format("TeamMainPage|{0}", TeamId), VMMessageToken.Main_MainPagePanelChange);
                        });
                    }
                    return _clickCommand;
                }
                set
                {
                    _clickCommand = value;
                }
            }
            #endregion

            /// <summary>
            /// 分类按钮 防止空指针
            /// </summary>
            public AlmeviaControls.TeamButton teamBtnUI;

            #region 伸收缩
            /// <summary>
            /// 鼠标移入
            /// </summary>
            private RelayCommand<UIElement> _mouseEnterCommand;
            public RelayCommand<UIElement> MouseEnterCommand
            {
                get
                {
                    if (_mouseEnterCommand == null)
                    {
                        _mouseEnterCommand = new RelayCommand<UIElement>(ui =>
                        {
                            try
                            {
                                // Works like the class version, but it captures a TeamButton into
                                // teamBtnUI and measures ShortName instead of Name.
                                if (ui is AlmeviaControls.TeamButton)
                                {
                                    var uiObj = ui as AlmeviaControls.TeamButton;
                                    teamBtnUI = uiObj;
                                    var width = StrHelp.ClassBtnWidthByName(ShortName);

                                    var ani = new System.Windows.Media.Animation.DoubleAnimation();
                                    ani.To = width;
                                    ani.From = GlobalInfo.NoteClassWidth;
                                    ani.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.3));

                                    uiObj.BeginAnimation(AlmeviaControls.TeamButton.ShowWidthProperty, ani);
                                }
                            }
                            catch
                            {

                            }
                        }, ui =>
                        {
                            //没有选中
                            if (!IsSelect)
                            {
                                // The same rule as for classes: only an unselected item, with
                                // fixed widths and animation switched on.
                                if (Double.IsNaN(ShowWidth))
                                {
                                    return false;
                                }
                                if (Double.IsNaN(GlobalInfo.NoteClassWidth))
                                {
                                    return false;
                                }
                                return GlobalInfo.IsOpenClassAnimation;
                            }
                            return false;
                        });
                    }
                    return _mouseEnterCommand;
                }
                set
                {
                    _mouseEnterCommand = value;
                }
            }

            /// <summary>
            /// 鼠标移出
            /// </summary>
            private RelayCommand<UIElement> _mouseLeaveCommand;
            public RelayCommand<UIElement> MouseLeaveCommand
            {
                get
                {
                    if (_mouseLeaveCommand == null)
                    {
                        _mouseLeaveCommand = new RelayCommand<UIElement>(ui =>
                        {
                            try
                            {
                                if (ui is AlmeviaControls.TeamButton)
                                {
                                    var uiObj = ui as AlmeviaControls.TeamButton;
                                    teamBtnUI = uiObj;
                                    // The shrink back to the fixed width starts from the current
                                    // animated width, because no From is set.
                                    var ani = new System.Windows.Media.Animation.DoubleAnimation();
                                    ani.To = GlobalInfo.NoteClassWidth;
                                    ani.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(0.2));

                                    uiObj.BeginAnimation(AlmeviaControls.TeamButton.ShowWidthProperty, ani);
                                }
                            }
                            catch
                            {

                            }
                        }, ui =>
                        {
                            //没有选中
                            if (!IsSelect)
                            {
                                if (Double.IsNaN(ShowWidth))
                                {
                                    return false;
                                }
                                if (Double.IsNaN(GlobalInfo.NoteClassWidth))
                                {
                                    return false;
                                }
                                return GlobalInfo.IsOpenClassAnimation;
                            }
                            return false;
                        });
                    }
                    return _mouseLeaveCommand;
                }
                set
                {
                    _mouseLeaveCommand = value;
                }
            }

            //清除动画
            public void RemoveAnimation()
            {
                // Removes the width animation from the captured team button. Nothing happens if no
                // button has been captured yet.
                if (teamBtnUI != null)
                {
                    //先清除动画
                    teamBtnUI.BeginAnimation(AlmeviaControls.TeamButton.ShowWidthProperty, null);
                }
            }

            #endregion
        }
    }
}
