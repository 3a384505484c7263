/*
 * Team search page whose only work is binding a TeamSearchViewModel created for the given team id
 * as its data context.
 */
using ALMEVIA.PC.ViewModel.Team;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Team
{
    public partial class TeamSearchPage : Page
    {
        private int _teamId;
        public TeamSearchPage(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;
            TeamSearchViewModel view = new TeamSearchViewModel(teamId);
            this.DataContext = view;
        }
    }
}
