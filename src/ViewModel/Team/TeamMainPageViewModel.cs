/*
 * Switches a team's main page between the note page and the completed page. CurPage starts on a
 * TeamNotePage. PageChangeCommand replaces it, and each assignment raises a change notification.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Views.Team;
using System.Windows.Controls;

namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// 团队主页：团签笔记页与已完成页之间切换
    /// </summary>
    public class TeamMainPageViewModel : ViewModelBase
    {
        private int _teamId;
        private Page _curPage;

        public TeamMainPageViewModel(int teamId)
        {
            _teamId = teamId;
            TeamDetailInfo = TeamService.TeamDetailInfoGetById(teamId, false);
            CurPage = new TeamNotePage(teamId);
            PageChangeCommand = new RelayCommand<string>(name =>
            {
                // Only "TeamCompletedPage" picks the completed page; any other name, null
                // included, goes to the note page, and every call builds a fresh Page.
                CurPage = name == "TeamCompletedPage" ? (Page)new TeamCompletedPage(_teamId) : new TeamNotePage(_teamId);
            });
        }

        //团签详细信息
        public TeamDetailInfo TeamDetailInfo { get; private set; }

        //当前显示的Page
        public Page CurPage
        {
            get { return _curPage; }
            set
            {
                _curPage = value;
                RaisePropertyChanged(() => CurPage);
            }
        }

        public RelayCommand<string> PageChangeCommand { get; private set; }
    }
}
