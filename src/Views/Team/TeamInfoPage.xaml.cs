/*
 * Team details page bound to a TeamInfoViewModel made for the given team id. Its button opens a
 * QR-code popup, and the view model's Messenger registrations are removed on unload.
 */
using ALMEVIA.PC.ViewModel.Team;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 团队信息，介绍
    /// </summary>
    public partial class TeamInfoPage : Page
    {
        private int _teamId;
        public TeamInfoPage(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;
            TeamInfoViewModel view = new TeamInfoViewModel(teamId);
            this.DataContext = view;
            this.Unloaded += (s, e) => { Messenger.Default.Unregister(view); };
        }

        /// <summary>
        /// 点击二维码图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void code_Click(object sender, RoutedEventArgs e)
        {
            // The popup has StaysOpen set to False, so a click outside closes it again.
            code_Popup.IsOpen = true;
        }
    }
}
