/*
 * Small confirmation box that is opened only through its static Show and ShowDialog methods. The
 * private flag those methods set tells the two buttons whether to return a dialog result or just
 * close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ALMEVIA.PC
{
    /// <summary>
    /// MessageBoxInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxInfo : Window
    {
        /// <summary>
        /// This Title hides Window.Title and writes to the title TextBlock, not to the window
        /// caption.
        /// </summary>
        public string Title { get { return title.Text; } set { title.Text = value; } }
        public string Message { get { return message.Text; } set { message.Text = value; } }

        private bool _isDialog = false;

        private MessageBoxInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 非模态窗口
        /// </summary>
        public static void Show(string msg, string title = "提示")
        {
            MessageBoxInfo msgbox = new MessageBoxInfo();
            msgbox._isDialog = false;
            msgbox.Title = title;
            msgbox.Message = msg;
            msgbox.Show();
        }
        /// <summary>
        /// 模态窗口
        /// </summary>
        public static bool? ShowDialog(string msg, string title = "提示")
        {
            bool? result = null;
            // Invoke runs the box on the application's UI thread and waits, so callers on other
            // threads still get the result: true for OK, false for cancel, or null if the box is
            // closed another way.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MessageBoxInfo msgbox = new MessageBoxInfo();
                msgbox._isDialog = true;
                msgbox.Title = title;
                msgbox.Message = msg;
                result = msgbox.ShowDialog();
            }));
            return result;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult ends a modal box and becomes the value that ShowDialog returns;
            // a modeless box is closed instead.
            if (_isDialog)
            {
                this.DialogResult = true; //窗口模式
            }
            else
            {
                this.Close();   //非窗口模式
            }

        }

        private void btn_cancle_Click(object sender, RoutedEventArgs e)
        {
            if (_isDialog)
            {
                this.DialogResult = false; //窗口模式
            }
            else
            {
                this.Close();   //非窗口模式
            }
        }
    }
}
