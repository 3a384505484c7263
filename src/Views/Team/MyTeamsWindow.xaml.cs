/*
 * Team list window. A left-button press anywhere drags it, and its button closes it. Once it has
 * closed, the shared GlobalInfo.MyTeamsWindow reference is set back to null.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Team
{
    /// <summary>
    /// 我的团队，窗口
    /// </summary>
    public partial class MyTeamsWindow : Window
    {
        public MyTeamsWindow()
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
            GlobalInfo.MyTeamsWindow = null;
        }
    }
}
