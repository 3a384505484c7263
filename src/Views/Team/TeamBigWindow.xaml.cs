/*
 * Large window for one team, with a TeamBigViewModel built from the given team id as its data
 * context. The id is kept so that, once the window closes, this team's slot in
 * GlobalInfo.TeamBigWindowDic can be set to null.
 */
using ALMEVIA.PC.ViewModel.Team;
using System;
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 团队大窗口
    /// </summary>
    public partial class TeamBigWindow : Window
    {
        private int _teamId;
        public TeamBigWindow(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;
            TeamBigViewModel view = new TeamBigViewModel(teamId);
            this.DataContext = view;
            // Drops the view model's Messenger registrations when the window unloads.
            this.Unloaded += (s, e) => { GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(view); };
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>Shows the page named by the clicked tab's Tag, as TeamBigViewModel listens for it.</summary>
        private void Button_Click_PageChange(object sender, RoutedEventArgs e)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send((string)((FrameworkElement)sender).Tag, Utils.VMMessageToken.Team_TeamBigPageChange(_teamId));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GlobalInfo.TeamBigWindowDic[_teamId] = null;
        }
    }
}
