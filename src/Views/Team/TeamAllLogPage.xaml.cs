/*
 * Shows a team's log page, with a TeamAllLogViewModel for the given team id as its data context.
 */
using ALMEVIA.PC.ViewModel.Team;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 团签日志
    /// </summary>
    public partial class TeamAllLogPage : Page
    {
        public TeamAllLogPage(int teamId)
        {
            InitializeComponent();
            this.DataContext = new TeamAllLogViewModel(teamId);
        }
    }
}
