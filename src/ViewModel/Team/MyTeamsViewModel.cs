/*
 * Shows the user's team list and its per-team notification dots. The constructor builds the list
 * from TeamService.TeamDetailInfoList and registers for the list-reload message. It then starts a
 * background server fetch that ends by sending that same message, which rebuilds the list. Each
 * rebuild runs on its own task, maps NoteStatus to a dot, and publishes a new TeamItems collection
 * in one assignment, which also recomputes IsHasTeams. Item commands look up a team's current
 * status before opening its management window or switching the main page to it. Two link commands
 * hand a URL to Process.Start.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ALMEVIA.PC.ViewModel.Team
{
    public class MyTeamsViewModel : ViewModelBase
    {
        private ObservableCollection<TeamItemViewModel> _teamItems;
        public ObservableCollection<TeamItemViewModel> TeamItems
        {
            get { return _teamItems; }
            // The setter derives IsHasTeams, which is false for null or for an empty collection.
            // Because the whole collection is replaced, it is raised only on replacement and not
            // on item changes.
            set
            {
                _teamItems = value;
                if (_teamItems != null && _teamItems.Count > 0)
                {
                    IsHasTeams = true;
                }
                else
                {
                    IsHasTeams = false;
                }
                RaisePropertyChanged(() => TeamItems);
            }
        }

        private bool _isHasTeams;
        /// <summary>
        /// 是否有团签
        /// </summary>
        public bool IsHasTeams
        {
            get { return _isHasTeams; }
            set { _isHasTeams = value; RaisePropertyChanged(() => IsHasTeams); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MyTeamsViewModel()
        {
            InitDataInfo();

            //接收到的团队列表刷新提示
            Messenger.Default.Register<string>(this, VMMessageToken.Team_TeamListReload, s =>
            {
                InitDataInfo();
            });

            // This task's closing message goes to the handler registered just above, so the
            // registration has to happen before the task starts or the server-fetched list would
            // never be shown.
            new System.Threading.Tasks.Task(() =>
            {
                //初始化列表
                TeamService.TeamDetailInfoListFromServer();
                //刷新列表
                Messenger.Default.Send("all", VMMessageToken.Team_TeamListReload);
            }).Start();

        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitDataInfo()
        {

            // Each call builds a fresh collection off the calling thread and publishes it with one
            // assignment, so the view gets the completed list rather than items being added one at
            // a time.
            new Task(() =>
            {
                ObservableCollection<TeamItemViewModel> teamItems = new ObservableCollection<TeamItemViewModel>();

                List<TeamDetailInfo> teamInfos = TeamService.TeamDetailInfoList();

                TeamItemViewModel teamItem;

                foreach (TeamDetailInfo item in teamInfos)
                {
                    // The dot shows for any positive NoteStatus and defaults to white. A status of
                    // 1 turns it blue and 2 turns it red, while a status of 3 would still show a
                    // white dot.
                    teamItem = new TeamItemViewModel
                    {
                        TeamInfo = item,
                        IsShowDot = (item.NoteStatus > 0),
                        DotColour = "#ffffff",
                    };

                    if (item.NoteStatus == 1)
                    {
                        teamItem.DotColour = GlobalInfo.TeamDotBlueColor;
                    }
                    else if (item.NoteStatus == 2)
                    {
                        teamItem.DotColour = GlobalInfo.TeamDotRedColor;
                    }

                    teamItems.Add(teamItem);
                }

                //刷新节点
                TeamItems = teamItems;
            }).Start();


        }



        /// <summary>
        /// One row of the list, wrapping a TeamDetailInfo together with its dot state and its two
        /// navigation commands.
        /// </summary>
        public class TeamItemViewModel : ViewModelBase
        {
            private TeamDetailInfo _teamInfo;
            public TeamDetailInfo TeamInfo
            {
                get { return _teamInfo; }
                set
                {
                    _teamInfo = value; RaisePropertyChanged(() => TeamInfo);
                }
            }

            private bool _isShowDot;
            public bool IsShowDot
            {
                get { return _isShowDot; }
                set { _isShowDot = value; RaisePropertyChanged(() => IsShowDot); }
            }

            private string _dotColour;
            public string DotColour
            {
                get { return _dotColour; }
                set { _dotColour = value; RaisePropertyChanged(() => DotColour); }
            }

            private RelayCommand _manageCommand;
            /// <summary>
            /// 管理团队
            /// </summary>
            public RelayCommand ManageCommand
            {
                get
                {
                    return _manageCommand
                        ?? (_manageCommand = new RelayCommand(() =>
                        {
                            // Status comes from a lookup by TeamId at click time, not from the
                            // TeamInfo captured when the list was built.
                            TeamDetailInfo model = TeamService.TeamDetailInfoGetById(TeamInfo.TeamId, false);

                            // Status 1 (frozen) and status 2 (dissolved) stop the command with a
                            // notice; any other status continues.
                            if (model.Status == 1)
                            {
                                MessageBoxMainInfo.Show("该团签已被冻结！", "提示");
                                return;
                            }
                            if (model.Status == 2)
                            {
                                MessageBoxMainInfo.Show("该团签已解散！", "提示");
                                return;
                            }

                            // Opens the management window for this team id.
                            GlobalInfo.TeamBigWindowShow(TeamInfo.TeamId);
                        }, false));
                }

                set
                {
                    _manageCommand = value;
                }
            }

            private RelayCommand _teamNoteCommand;
            /// <summary>
            /// 跳转进入团队的团签节点
            /// </summary>
            public RelayCommand TeamNoteCommand
            {
                get
                {
                    return _teamNoteCommand
                        ?? (_teamNoteCommand = new RelayCommand(() =>
                        {
                            TeamDetailInfo model = TeamService.TeamDetailInfoGetById(TeamInfo.TeamId, false);

                            if (model.Status == 1)
                            {
                                MessageBoxMainInfo.Show("该团签已被冻结！", "提示");
                                return;
                            }
                            if (model.Status == 2)
                            {
                                MessageBoxMainInfo.Show("该团签已解散！", "提示");
                                return;
                            }

                            //修改顶部切换团队
                            Messenger.Default.Send(TeamInfo.TeamId, VMMessageToken.Class_TeamSelectChange);

                            //跳转至团队首页
                            Messenger.Default.Send($"TeamMainPage|{ TeamInfo.TeamId}", VMMessageToken.Main_MainPagePanelChange);

                        }, false));
                }

                set
                {
                    _teamNoteCommand = value;
                }
            }

        }

        private RelayCommand<string> _jumpUrlCommand;
        /// <summary>
        /// 点击跳转
        /// </summary>
        public RelayCommand<string> JumpUrlCommand
        {
            get
            {
                return _jumpUrlCommand
                    ?? (_jumpUrlCommand = new RelayCommand<string>(s =>
                    {
                        // Empty input is ignored. Otherwise "?v=pc_" and the client version are
                        // appended to the given URL before it is opened.
                        if (ExtConvert.IsEmpty(s)) return;
                        Process.Start(s + "?v=pc_" + GlobalInfo.ClientVersion);
                    }, false));
            }

            set
            {
                _jumpUrlCommand = value;
            }
        }


        private RelayCommand<string> _jumpWebCommand;
        /// <summary>
        /// 跳转进入详情网页
        /// </summary>
        public RelayCommand<string> JumpWebCommand
        {
            get
            {
                return _jumpWebCommand
                    ?? (_jumpWebCommand = new RelayCommand<string>(s =>
                    {
                        // Empty input is ignored. Otherwise the string is turned into the
                        // account-specific URL by StrHelp.WebJumpUrlByAccount and opened.
                        if (ExtConvert.IsEmpty(s)) return;
                        Process.Start(ALMEVIA.PC.Utils.StrHelp.WebJumpUrlByAccount(s));
                    }, false));
            }

            set
            {
                _jumpWebCommand = value;
            }
        }


    }
}
