/*
 * Reminder dialog built from a team id, a NoteListInfo and a wayType that defaults to 0. Either
 * cancel button closes it, as does a "TeamRemind_TeamNoteRemindBoxClosed" bool message, which
 * becomes its DialogResult. It shifts itself vertically to stay on the primary screen when loaded
 * and whenever its size changes.
 */
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.ViewModel.Team;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 会议确认弹窗
    /// </summary>
    public partial class TeamNoteRemindBox : Window
    {
        public TeamNoteRemindBox(int teamId, NoteListInfo apiNoteInfo, int wayType = 0)
        {
            InitializeComponent();
            this.DataContext = new TeamNoteRemindBoxViewModel(teamId, apiNoteInfo, wayType);
            Messenger.Default.Register<bool>(this, "TeamRemind_TeamNoteRemindBoxClosed", RemindBoxClosed);
            this.Unloaded += (s, e) => { Messenger.Default.Unregister(this); };
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //任务栏不显示
            ShowInTaskbar = false;
            double screenHeight = SystemParameters.FullPrimaryScreenHeight;
            // If the room left below Top is less than its height, it opens upward. Example: screen
            // 1000, Top 900 and height 200 give Top 700.
            if (screenHeight - this.Top < this.ActualHeight)
            {
                this.Top -= this.ActualHeight;
            }
        }
        private void Btn_Cancle_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and is only allowed while it is shown with
            // ShowDialog.
            DialogResult = false;
        }
        public void RemindBoxClosed(bool msg)
        {
            DialogResult = msg;
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double screenHeight = SystemParameters.FullPrimaryScreenHeight;
            if (this.Top + this.ActualHeight > screenHeight)
            {
                // Lifts the bottom 20 above the screen edge. Example: screen 1000 and height 300
                // give Top 680.
                this.Top = screenHeight - this.ActualHeight - 20;
            }
        }
    }
}
