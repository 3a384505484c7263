/*
 * Log window for a single team. A left-button press anywhere drags it, and its button closes it.
 * Once it has closed, the shared GlobalInfo.TeamSingleLogWindow reference is set to null.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 单个团队日志，窗口
    /// </summary>
    public partial class TeamSingleLogWindow : Window
    {
        public TeamSingleLogWindow()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GlobalInfo.TeamSingleLogWindow = null;
        }
    }
}
