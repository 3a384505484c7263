/*
 * Shows a modal verification dialog that makes the user confirm a pending settings change with an
 * SMS code. The constructor takes a type selector and a dynamic payload from the caller, loads the
 * current user and shows their masked mobile number. The send button starts a one-second countdown
 * timer and requests a code in a background task. The timer callback counts down on the UI thread
 * from 60 and re-enables sending at zero. The OK button posts either the receiver push settings
 * (type 1) or the timed push rules (type 2) with the code in a background task, then returns to
 * the UI thread to close with DialogResult true or show the server message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ALMEVIA.PC.Services;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Timers;
using ALMEVIA.PC.APIServices;
using UserService = ALMEVIA.PC.Services.UserService;
using GalaSoft.MvvmLight.Threading;

namespace ALMEVIA.PC.Views.Settings
{
    /// <summary>
    /// PushNoteValidateMobile.xaml 的交互逻辑
    /// </summary>
    public partial class PushNoteValidateMobile : Window
    {
        /// <summary>
        /// Seconds left before a new code can be requested; timerCallBack decrements it and resets
        /// it to 60 at zero, so each send starts a fresh 60-second wait.
        /// </summary>
        int totalSecond = 60;
        /// <summary>
        /// Read through dynamic binding: type 1 expects address and classIds, type 2 expects the
        /// four timerPush members, and a missing member fails only at runtime.
        /// </summary>
        private dynamic g_objP;
        private int g_type = 0;  // 1.保存接收器配置 2.设置重推规则
        private Models.User.UserInfo userInfo = null;
        /// <summary>
        /// Created on the first send and reused afterwards, so the Elapsed handler is attached only
        /// once.
        /// </summary>
        private Timer m_timer = null;
        /// <summary>
        /// 发送验证码界面：1,设置重推规则2,设置接收器
        /// </summary>
        int whichinterface = 0;
        public PushNoteValidateMobile(int type, dynamic objP)
        {
            InitializeComponent();
            g_type = type;
            g_objP = objP;
            if (userInfo == null)
            {
                // The field always starts as null, so the current user is always loaded here; its
                // Mobile feeds both the masked display and the SendVCode request.
                userInfo = UserService.UserInfoGet();
            }
            textBlock_mobile.Text = ReplaceMobileStr(userInfo.Mobile);
        }

        //拖动窗体
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
       
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            var vCode = this.textBox_vCode.Text;
            // Only an empty code is rejected locally; any other text goes to the server, which
            // decides whether it is valid.
            if (string.IsNullOrEmpty(vCode))
            {
                MessageBoxInfo.ShowDialog("验证码不能为空！", "提示");
                return;
            }
            // Disabled before the background call so a second click cannot submit twice; each UI
            // callback re-enables it whatever the outcome.
            this.btn_ok.IsEnabled = false;
            this.btn_ok.Content = "处理中.";
            if (g_type == 1)
            {
                // Payload values are copied on the UI thread before the task starts, so the lambda
                // captures plain strings.
                string address = g_objP.address;
                string classIds = g_objP.classIds;
                new Task(() =>
                {
                    var result = APIServices.UserDataService.PushContent(new APIServices.ApiModel.UserData.PushContentPost()
                    {
                        address = address,
                        classIds = classIds,
                        pushType=1,//接收器
                        validateType = 2,//手机短信验证
                        vCode = vCode       //验证码
                    });
                    // DialogResult and the button belong to the UI thread, so the task's result is
                    // handled there; only code 200 counts as success.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (result.code != 200)
                        {
                            MessageBoxInfo.ShowDialog(result.msg, "提示");
                        }
                        else
                        {
                            // Setting DialogResult closes a window opened with ShowDialog and
                            // returns true to the caller.
                            this.DialogResult = true;
                        }
                        this.btn_ok.IsEnabled = true;
                        this.btn_ok.Content = "确定";
                    });
                }).Start();
            }else if (g_type == 2)
            {
                new Task(() =>
                {
                    var post = new APIServices.ApiModel.User.SysSetModifyPost();
                    post.vCode = vCode;
                    post.validateType = 2;//手机短信验证
                    // Unlike type 1, these payload members are read inside the background task.
                    post.timerPushCTypes = g_objP.timerPushCTypes;
                    post.timerPushCycle = g_objP.timerPushCycle;
                    post.timerPushCycleTime = g_objP.timerPushCycleTime;
                    post.timerPushEmail = g_objP.timerPushEmail;
                    var result = UserService.SysSetInfoTimerPushModify(post);
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        if (result.IsSuccess)
                        {
                            this.DialogResult = true;
                        }
                        else
                        {
                            MessageBoxInfo.ShowDialog(result.Msg, "提示");
                        }
                        this.btn_ok.IsEnabled = true;
                        this.btn_ok.Content = "确定";
                    });
                }).Start();
            }
            else
            {
                // Any other type closes the dialog with false and makes no server call.
                this.DialogResult = false;
            }

        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_cancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        /// <summary>
        /// 发送验证码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_send_Click(object sender, RoutedEventArgs e)
        {
            if (m_timer == null)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
                // timerCallBack marshals to the UI.
                m_timer = new Timer();
                m_timer.Elapsed += new ElapsedEventHandler(timerCallBack);
                m_timer.Interval = 1000;
            }
            m_timer.Start();
            button_send.IsEnabled = false;
            button_send.Content = totalSecond + "秒后重新发送";

            new Task(() =>
            {
                // The send result is not checked; the countdown runs whether or not the request
                // succeeds.
                ToolService.SendVCode(new APIServices.ApiModel.Tool.SendVCodePost()
                {
                    account = userInfo.Mobile,
                    type = 1,
                    whichinterface = whichinterface
                });
            }).Start();
        }
        /// <summary>
        /// 倒计时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerCallBack(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Example: the first tick one second after sending shows 59; the sixtieth tick
                // reaches 0, shows the resend text, stops the timer and resets to 60.
                totalSecond--;
                button_send.IsEnabled = false;
                button_send.Content = totalSecond + "秒后重新发送";
                if (totalSecond <= 0)
                {
                    button_send.Content = "再次发送验证码";
                    button_send.IsEnabled = true;
                    m_timer.Stop();
                    totalSecond = 60;
                }
            });
        }
        /// <summary>
        /// 隐藏手机号中间四位数
        /// </summary>
        /// <param name="mobile"></param>
        /// <returns></returns>
        static string ReplaceMobileStr(string mobile)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(\d{3})(\d{4})(\d{4})");
            // Each run of 11 digits keeps its first three and last four, e.g. 13812345678 becomes
            // 138****5678; text without such a run is returned unchanged.
            string result = reg.Replace(mobile, "$1****$3");
            return result;
        }
    }
}
