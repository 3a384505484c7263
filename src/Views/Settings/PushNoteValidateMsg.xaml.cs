/*
 * Modal prompt whose confirm button opens a fixed web page in the default browser and then closes
 * with true. Its cancel button closes with false.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Settings
{
    /// <summary>
    /// PushNoteValidateMsg.xaml 的交互逻辑
    /// </summary>
    public partial class PushNoteValidateMsg : Window
    {
        public PushNoteValidateMsg()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.vendor.example/windows/tuisong.html");
            // DialogResult can be set only on a window opened with ShowDialog, so callers must
            // show this prompt modally.
            this.DialogResult = true;
        }

        private void btn_cancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
