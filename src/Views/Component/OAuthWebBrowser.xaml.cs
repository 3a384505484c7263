/*
 * Shows a dialog that hosts a browser for a QQ or WeChat sign-in. On load it asks
 * ToolService.OAuthTempId for a temporary client id. It then opens the authorization page with
 * that id and installs an OprateBasic object as the page's script bridge. When page script calls
 * doFinish on the bridge, the window checks the sign-in state with the same id and business type,
 * passes the result to DoFinishEvent and closes with DialogResult true. A failed call in either
 * step shows a message box and leaves the window open.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ALMEVIA.PC.APIServices;
using ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.APIServices.ApiModel.Tool;

namespace ALMEVIA.PC.Views.Component
{
    /// <summary>
    /// OAuthWebBrowser.xaml 的交互逻辑
    /// </summary>
    public partial class OAuthWebBrowser : Window
    {
        /// <summary>
        /// Taken from a WebBrowserOverlay built over BdBrowser in the constructor, not declared in
        /// XAML.
        /// </summary>
        WebBrowser webBrowser_oauth;

        //回调
        public event Action<CheckOAuthStateResult> DoFinishEvent;

        //授权类型 1QQ 2微信
        private int oauthType;

        //业务类型
        private string bizType;

        /// <summary>
        /// Set in Window_Loaded and sent again by doFinish, so the state check uses the id the page
        /// was opened with.
        /// </summary>
        private string tempId;
        public OAuthWebBrowser(int oauthType, string bizType)
        {
            this.InitializeComponent();
            this.oauthType = oauthType;
            this.bizType = bizType;

            var webBrowserObj = new WebBrowserOverlay(this.BdBrowser);
            this.webBrowser_oauth = webBrowserObj.WebBrowser;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // An oauthType other than 1 or 2 leaves type empty, and the empty value is still sent.
            string type = "";
            if (oauthType == 1)//qq是
            {
                type = "qq";
            }
            if (oauthType == 2)//微信
            {
                type = "wx";
            }

            var apiRet = ToolService.OAuthTempId(new OAuthTempIdPost()
            {
                clientVersion = GlobalInfo.ClientVersion,
                oauthType = type,
                type = bizType
            });
            if (apiRet.code != 200)
            {
                MessageBoxInfo.ShowDialog(apiRet.msg, "提示");
                return;
            }

            tempId = apiRet.data;
            // A 200 response without an id is still treated as a failure, since the page cannot be
            // opened without one.
            if (tempId.IsEmpty())
            {
                MessageBoxInfo.ShowDialog("授权出错，请重新尝试！", "提示");
                return;
            }

            string url = $"https://web.notes.example/oauth/jump?oauthType={type}&from=pc&type={bizType}&clientId={tempId}";
            webBrowser_oauth.Navigate(new Uri(url));
            var objBasic = new OprateBasic(this);
            // WebBrowser only accepts a COM-visible object as ObjectForScripting, which is why
            // OprateBasic carries ComVisible(true).
            webBrowser_oauth.ObjectForScripting = objBasic;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Button_Click_MinW(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void Button_Click_CloseW(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog and reports false to the
            // caller.
            this.DialogResult = false;
        }

        public void doFinish()
        {
            string type = "";
            if (oauthType == 1)//qq是
            {
                type = "qq";
            }
            if (oauthType == 2)//微信
            {
                type = "wx";
            }

            var apiRet = ToolService.CheckOAuthState(new CheckOAuthStatePost()
            {
                oauthType = type,
                clientId = tempId,
                type = bizType,
            });
            if (apiRet.code != 200)
            {
                MessageBoxInfo.ShowDialog(apiRet.msg, "提示");
                return;
            }

            // Subscribers receive the result before the window closes; with no subscriber the
            // result is dropped.
            if (this.DoFinishEvent != null)
            {
                this.DoFinishEvent(apiRet.data);
            }

            this.DialogResult = true;

        }

        //提供给js调用的方法集合
        [ComVisible(true)]
        public class OprateBasic
        {
            /// <summary>
            /// Holds the window so that script calls can be forwarded to its doFinish.
            /// </summary>
            OAuthWebBrowser instance;
            public OprateBasic(OAuthWebBrowser instance)
            {
                this.instance = instance;
            }

            /// <summary>
            /// 完成返回
            /// </summary>
            public void doFinish()
            {
                this.instance.doFinish();
            }
        }
    }
}
