/*
 * Loads a team's details once, at construction, from TeamService; nothing here refreshes TeamInfo
 * or raises change notifications for it.
 */
using GalaSoft.MvvmLight;
using static ALMEVIA.PC.Models.Team;
using ALMEVIA.PC.Services;

namespace ALMEVIA.PC.ViewModel.Team
{
    /// <summary>
    /// 团队信息，介绍
    /// </summary>
    public class TeamInfoViewModel : ViewModelBase
    {
        public TeamInfoViewModel(int teamId)
        {
            TeamInfo = TeamService.TeamDetailInfoGetById(teamId, false);
        }

        //团签详细信息
        public TeamDetailInfo TeamInfo { get; private set; }
    }
}
