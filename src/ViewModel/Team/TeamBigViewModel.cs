/*
 * Drives the large team window: it holds the team details, the window title and the page now
 * shown, and it swaps pages when a string message arrives for its team. The constructor loads the
 * team details synchronously, sets the first title and registers a Messenger handler on a token
 * built from the team id. TeamBigPageChange then builds the requested page and updates the title.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.Views.Team;
using System.Windows.Controls;

namespace ALMEVIA.PC.ViewModel.Team
{
    public class TeamBigViewModel : ViewModelBase
    {
        private int _teamId;
        private Page _curTeamPage;
        private string _windowTitle;
        private TeamDetailInfo _teamInfo;

        public TeamBigViewModel(int teamId)
        {
            _teamId = teamId;
            // Read synchronously so that ShortName is available for the title on the next line.
            TeamInfo = TeamService.TeamDetailInfoGetById(teamId, false);
            WindowTitle = "团签详情-" + TeamInfo.ShortName;

            // The token is built from the team id, so this instance reacts only to page requests
            // for its own team. The registration is held against this view model.
            Messenger.Default.Register<string>(this, VMMessageToken.Team_TeamBigPageChange(teamId), (s) =>
            {
                TeamBigPageChange(s);
            });
        }


        //当前显示的Page
        public Page CurTeamPage
        {
            get { return _curTeamPage; }
            set
            {
                _curTeamPage = value;
                RaisePropertyChanged(() => CurTeamPage);
            }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                RaisePropertyChanged(() => WindowTitle);
            }
        }

        //团签详细信息
        public TeamDetailInfo TeamInfo
        {
            get { return _teamInfo; }
            set
            {
                _teamInfo = value;
                RaisePropertyChanged(() => TeamInfo);
            }
        }


        //页面切换指令
        //界面改变方法
        private void TeamBigPageChange(string name)
        {
            // Each recognised name builds a new page for this team and sets the matching title
            // prefix. Any other name leaves the page and title unchanged. CurTeamPage stays null
            // until the first message arrives.
            switch (name)
            {
                //团签详情
                case "TeamInfo":
                    CurTeamPage = new TeamInfoPage(_teamId);
                    WindowTitle = "团签详情-" + TeamInfo.ShortName;
                    break;
                //团签日志
                case "TeamAllLog":
                    CurTeamPage = new TeamAllLogPage(_teamId);
                    WindowTitle = "团签日志-" + TeamInfo.ShortName;
                    break;
                //内容搜索
                case "TeamSearch":
                    CurTeamPage = new TeamSearchPage(_teamId);
                    WindowTitle = "内容搜索-" + TeamInfo.ShortName;
                    break;
            }
        }
    }
}
