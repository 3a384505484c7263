/*
 * Shows a team's completed minutes in a scroll viewer and asks for more when the user turns the
 * wheel at the bottom. The request sends the team id on a token that carries the same id, so only
 * a receiver registered for this team reacts. Each further wheel event at the bottom sends another
 * request.
 */
using ALMEVIA.PC.ViewModel.Team;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 已办纪要
    /// </summary>
    public partial class TeamCompletedPage : Page
    {
        private int _teamId;
        public TeamCompletedPage(int teamId)
        {
            InitializeComponent();
            _teamId = teamId;

            TeamCompletedPageViewModel viewModel = new TeamCompletedPageViewModel(teamId);
            this.DataContext = viewModel;
            this.Unloaded += (s, e) => { Messenger.Default.Unregister(viewModel); };
        }
        //漂亮的滚动控件
        private void ScrollViewer_Completed_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = sender as ScrollViewer;
            if (IsVerticalScrollBarAtBottom(scrollViewer))
            {
                // Token example: team 7 sends on "TeamNote_NoteCompleted_More_7".
                Messenger.Default.Send(_teamId, string.Format("TeamNote_NoteCompleted_More_{0}", _teamId));
            }
        }
        /// <summary>
        /// True only when the offset is non-zero and offset plus viewport equals extent exactly, as
        /// in 600 + 400 = 1000. An offset of 0 (at the top, or content that fits) gives false,
        /// while a Disabled or Hidden bar always gives true.
        /// </summary>
        public bool IsVerticalScrollBarAtBottom(ScrollViewer s)
        {
            bool result = false;
            double dVer = s.VerticalOffset;
            double dViewport = s.ViewportHeight;
            double dExtent = s.ExtentHeight;
            if (dVer != 0)
            {
                if (dVer + dViewport == dExtent)//结束
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            if (s.VerticalScrollBarVisibility == ScrollBarVisibility.Disabled || s.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden)
            {
                result = true;
            }
            return result;
        }
    }
}
