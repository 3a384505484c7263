/*
 * Shows a title-and-message box either modeless or modal, centred on the main window when one
 * exists. The private constructor leaves Show and ShowDialog as the only ways in. Each of them
 * sets _isDialog before display, so the button handlers know whether DialogResult may be set.
 * ShowDialog runs on the application dispatcher, so any thread can call it and get back the user's
 * choice.
 */
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC
{
    /// <summary>
    /// MessageBoxMainInfo.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxMainInfo : Window
    {
        /// <summary>
        /// True only for windows opened through ShowDialog. WPF throws if DialogResult is set on a
        /// window shown with Show, so when this is false the buttons call Close instead.
        /// </summary>
        private bool _isDialog;

        /// <summary>
        /// 构造函数
        /// </summary>
        private MessageBoxMainInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get { return this.title.Text; } set { this.title.Text = value; } }

        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get { return this.message.Text; } set { this.message.Text = value; } }

        /// <summary>
        /// show
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="title">标题</param>
        public static void Show(string msg, string title = "提示")
        {
            MessageBoxMainInfo info = new MessageBoxMainInfo();
            info._isDialog = false;
            info.Title = title;
            info.Message = msg;
            if (GlobalInfo.MainWindow != null)
            {
                info.Owner = GlobalInfo.MainWindow;
                info.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            info.Show();
        }

        /// <summary>
        /// show dialog
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="title">标题</param>
        public static bool? ShowDialog(string msg, string title = "提示")
        {
            bool? res = null;
            // Invoke is synchronous, so res is filled before the method returns, whatever thread
            // called it.
            App.Current.Dispatcher.Invoke(() =>
            {
                MessageBoxMainInfo info = new MessageBoxMainInfo();
                info._isDialog = true;
                info.Title = title;
                info.Message = msg;
                if (GlobalInfo.MainWindow != null)
                {
                    info.Owner = GlobalInfo.MainWindow;
                    info.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                res = info.ShowDialog();
            });
            return res;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left button is down, which this event ensures. It lets
            // the window be dragged from any point.
            DragMove();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            if (_isDialog)
            {
                // Setting DialogResult closes the modal window and becomes ShowDialog's return
                // value.
                this.DialogResult = true;
            }
            else
            {
                this.Close();
            }
        }

        private void btn_cancle_Click(object sender, RoutedEventArgs e)
        {
            if (_isDialog)
            {
                this.DialogResult = false;
            }
            else
            {
                this.Close();
            }
        }
    }
}
