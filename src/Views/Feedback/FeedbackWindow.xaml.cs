/*
 * Submit checks that the feedback text and the reply e-mail are both non-empty. It then posts them
 * to the user service on a background task and marshals the result back to the UI thread, which
 * restores the button and shows either success or the service's message. Every way of closing runs
 * the Closed handler, which clears GlobalInfo.FeedbackWindow.
 */
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Feedback
{
    /// <summary>
    /// FeedbackWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackWindow : Window
    {
        public FeedbackWindow()
        {
            InitializeComponent();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window has no title bar, so pressing the left button anywhere on it lets the
            // user drag it.
            DragMove();
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GlobalInfo.FeedbackWindow = null;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Submit_Click(object sender, RoutedEventArgs e)
        {
            var content = TextBox_Content.Text;
            var email = TextBox_Email.Text;
            if (content.IsEmpty())
            {
                MessageBoxInfo.ShowDialog("请先填写反馈内容哦~", "提示");
                return;
            }
            if (email.IsEmpty())
            {
                MessageBoxInfo.ShowDialog("请输入回函邮箱！", "提示");
                return;
            }
            // Stops repeat clicks from sending duplicate posts while the request is still running.
            Button_Submit.IsEnabled = false;
            Button_Submit.Content = "提交中.";
            new Task(() =>
            {
                var apiResult = UserService.Feedback(new User.FeedbackPost { content = content, email = email });
                // The request runs off the UI thread, so the button and dialogs must be updated
                // through the dispatcher.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    Button_Submit.IsEnabled = true;
                    Button_Submit.Content = "确定";
                    // Any code other than 200 shows the service's own message and leaves the
                    // window open with the text intact for a retry.
                    if (apiResult.code != 200)
                    {
                        MessageBoxInfo.ShowDialog(apiResult.msg, "提示");
                        return;
                    }
                    MessageBoxInfo.ShowDialog("提交成功，感谢您的宝贵意见！", "提示");
                    this.Close();
                });
            }).Start();
        }

        private void Button_Question_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help page in the default browser, with the client version added to its
            // query string.
            System.Diagnostics.Process.Start(("https://www.product-site.example/active?v=pc_" + GlobalInfo.ClientVersion));
        }
    }
}
