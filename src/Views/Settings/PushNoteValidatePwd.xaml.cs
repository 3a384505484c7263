/*
 * Collects a password in a dialog and submits it, together with data from the caller, to one of
 * two server operations chosen by the type given at construction. Type 1 sends a push request
 * built from the caller object's address and classIds, while type 2 sends timer-push settings read
 * from the same object. The call runs on a background task, and its result is handled back on the
 * UI thread. On success DialogResult becomes true; on failure the server message is shown and the
 * button is restored. Any other type closes with false.
 */
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.User;
using static ALMEVIA.PC.APIServices.ApiModel.UserData;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Services;
using UserService = ALMEVIA.PC.Services.UserService;
using UserDataService = ALMEVIA.PC.APIServices.UserDataService;
using System;
using System.Windows;
using System.Windows.Input;

namespace ALMEVIA.PC.Views.Settings
{
    /// <summary>
    /// PushNoteValidatePwd.xaml 的交互逻辑
    /// </summary>
    public partial class PushNoteValidatePwd : Window
    {
        /// <summary>
        /// Read through dynamic, so the object must expose the member names used below at run time,
        /// or the binder throws when they are read.
        /// </summary>
        private object g_objP;
        /// <summary>
        /// Picks the submit path in btn_ok_Click: 1 sends the push request, 2 sends the timer-push
        /// settings, and any other value closes with false.
        /// </summary>
        private int g_type;
        public PushNoteValidatePwd(int type, object objP)
        {
            InitializeComponent();
            g_type = type;
            g_objP = objP;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            String vCode = textBox_vCode.Password;
            // An empty password stops here with a prompt, and the button stays enabled.
            if (String.IsNullOrEmpty(vCode))
            {
                MessageBoxInfo.ShowDialog("密码不能为空！", "提示");
                return;
            }
            // Kept disabled until the background call reports back, so another click cannot start
            // a second request in the meantime.
            this.btn_ok.IsEnabled = false;
            this.btn_ok.Content = "处理中.";
            if (g_type == 1)
            {
                // Read on the UI thread before the task starts, then captured by the lambda.
                string address = ((dynamic)g_objP).address;
                string classIds = ((dynamic)g_objP).classIds;
                new System.Threading.Tasks.Task(() =>
                {
                    PushContentPost post = new PushContentPost()
                    {
                        address = address,
                        classIds = classIds,
                        pushType = 1,
                        vCode = vCode,
                        validateType = 1
                    };
                    // Blocks the worker thread until the server answers; only code 200 counts as
                    // success.
                    var result = UserDataService.PushContent(post);
                    // The message box and controls must be touched on the UI thread, so the result
                    // is handled through the dispatcher.
                    GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (result.code != 200)
                        {
                            MessageBoxInfo.ShowDialog(result.msg, "提示");
                        }
                        else
                        {
                            // Setting DialogResult on a window opened with ShowDialog closes it.
                            this.DialogResult = true;
                        }
                        this.btn_ok.IsEnabled = true;
                        this.btn_ok.Content = "确定";
                    });
                }).Start();
            }
            else if (g_type == 2)
            {
                new System.Threading.Tasks.Task(() =>
                {
                    SysSetModifyPost data = new SysSetModifyPost();
                    data.vCode = vCode;
                    // Unlike type 1, these members are read inside the task rather than before it.
                    data.timerPushCTypes = ((dynamic)g_objP).timerPushCTypes;
                    data.timerPushCycle = ((dynamic)g_objP).timerPushCycle;
                    data.timerPushCycleTime = ((dynamic)g_objP).timerPushCycleTime;
                    data.timerPushEmail = ((dynamic)g_objP).timerPushEmail;
                    data.validateType = 1;
                    var result = UserService.SysSetInfoTimerPushModify(data);
                    GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // This path checks IsSuccess and Msg, where type 1 checks code and msg.
                        if (!result.IsSuccess)
                        {
                            MessageBoxInfo.ShowDialog(result.Msg, "提示");
                        }
                        else
                        {
                            this.DialogResult = true;
                        }
                        this.btn_ok.IsEnabled = true;
                        this.btn_ok.Content = "确定";
                    });
                }).Start();
            }
            else
            {
                this.DialogResult = false;
            }
        }

        private void btn_cancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
