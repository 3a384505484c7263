/*
 * Team main page that hosts a frame and binds a TeamMainPageViewModel for the team. It swallows
 * key presses aimed at plain buttons or pages inside that frame.
 */
using ALMEVIA.PC.ViewModel.Team;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 团队主页
    /// </summary>
    public partial class TeamMainPage : Page
    {
        private int _teamId;
        public TeamMainPage(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;
            TeamMainPageViewModel view = new TeamMainPageViewModel(teamId);
            this.DataContext = view;
            this.Unloaded += (s, e) => { Messenger.Default.Unregister(view); };
            
            Team_Frame_Content.AddHandler(UIElement.PreviewKeyDownEvent, new RoutedEventHandler(Button_PreviewKeyDown), false);
        }
        private void Button_PreviewKeyDown(object sender, RoutedEventArgs e)
        {
            // Runs on the tunnelling preview event before the target sees the key, and compares
            // type names exactly, so a derived page such as TeamInfoPage is not blocked.
            if (e.OriginalSource.GetType().Name == typeof(Button).Name || e.OriginalSource.GetType().Name == typeof(Page).Name)
            {
                e.Handled = true;
            }
        }
    }
}
