/*
 * Drives the login window. On construction it restores the last saved account, its flags and
 * password, starts token-based auto sign-in when allowed, and loads the saved-account list and
 * proxy settings on a background task. The Login command chooses between token sign-in and
 * password sign-in, runs the service call off the UI thread and reports success through the
 * messenger. The proxy commands validate and test a proxy with a real API request before saving it
 * to the global settings and retrying login. The remember-password and auto-login flags depend on
 * each other through their setters. Deleting a saved account reaches this class only through a
 * messenger token.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.APIServices.ServiceApiClient;
using ALMEVIA.PC.Models;
using ALMEVIA.PC.Models.Common;
using static ALMEVIA.PC.Models.Login;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace ALMEVIA.PC.ViewModel.Login
{
    /// <summary>
    /// 登录界面视图模型
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled by the background task started in the constructor, so it is null until that task
        /// runs and is replaced as a whole rather than cleared.
        /// </summary>
        private ObservableCollection<LoginInfoViewModel> _loginInfoItems;
        /// <summary>
        /// 登录信息列表
        /// </summary>
        public ObservableCollection<LoginInfoViewModel> LoginInfoItems
        {
            get
            {
                return _loginInfoItems;
            }

            set
            {
                _loginInfoItems = value;
                RaisePropertyChanged(() => LoginInfoItems);
            }
        }

        /// <summary>
        /// 上次登录信息
        /// </summary>
        private LoginInfo _lastLoginInfo = new LoginInfo();

        /// <summary>
        /// 上次登录信息
        /// </summary>
        public LoginInfo LastLoginInfo
        {
            get
            {
                return _lastLoginInfo;
            }

            set
            {
                _lastLoginInfo = value;
                RaisePropertyChanged(() => LastLoginInfo);
            }
        }

        


        /// <summary>
        /// The setter can clear PassWord, so callers that set Account and PassWord together must
        /// set Account first, as the constructor and LoginInfoChangeCommand do.
        /// </summary>
        private string _account;

        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                // Empties the password only when a non-empty account differs from the remembered
                // one. Typing a new account therefore never keeps the saved password, while
                // restoring the saved account keeps it.
                if (_account != LastLoginInfo.UserAccount && !_account.IsEmpty())
                {
                    //清除掉也以防出现账号密码不一致的情况
                    PassWord = "";
                }
                RaisePropertyChanged(() => Account);
            }
        }

        private string _passWord;

        /// <summary>
        /// 密码
        /// </summary>
        public string PassWord
        {
            get { return _passWord; }
            set
            {
                _passWord = value;
                RaisePropertyChanged(() => PassWord);
            }
        }

        /// <summary>
        /// 默认密码
        /// </summary>
        static string DefaultPassWord = "mineriadefault";

        /// <summary>
        /// Kept consistent with IsRememberPwd through the two setters. Turning auto-login on may
        /// turn remembering on, and turning remembering off may turn auto-login off, so neither
        /// setter loops back more than once.
        /// </summary>
        private bool _isAutoLogin;

        /// <summary>
        /// 是否自动登录
        /// 自动登录按钮
        /// </summary>
        public bool IsAutoLogin
        {
            get { return _isAutoLogin; }
            set
            {
                _isAutoLogin = value;
                if (_isAutoLogin)
                {
                    // For example, with a non-empty account, setting IsAutoLogin to true forces
                    // IsRememberPwd to true. That setter sees true and does not touch IsAutoLogin
                    // again.
                    if (!_account.IsEmpty() || LastLoginInfo.AccessToken.IsEmpty())
                    {
                        IsRememberPwd = true;
                    }
                }

                RaisePropertyChanged(() => IsAutoLogin);
            }
        }

        /// <summary>
        /// Read by the Login command together with IsAutoLogin to decide whether the saved-state
        /// branches apply.
        /// </summary>
        private bool _isRememberPwd;

        /// <summary>
        /// 是否记住密码
        /// </summary>
        public bool IsRememberPwd
        {
            get { return _isRememberPwd; }
            set
            {
                _isRememberPwd = value;
                //记住密码状态false
                if (!_isRememberPwd)
                {
                    //如果账号不为空和不需要自动登录情况下，不需重置
                    //账号密码为空，需要重置，然后继续判断是否
                    if (!_account.IsEmpty() || LastLoginInfo.AccessToken.IsEmpty())
                    {
                        // Assigning false here re-enters the IsAutoLogin setter, which with false
                        // only raises its change notification, so the recursion stops after one
                        // step.
                        IsAutoLogin = false;
                    }
                }
                RaisePropertyChanged(() => IsRememberPwd);
            }
        }

        /// <summary>
        /// Serves both as the visible enabled state and as the Login command's can-execute value,
        /// so setting it false also blocks a second submission while a request is running.
        /// </summary>
        private bool _btn_Login_IsEnabled = true;

        /// <summary>
        /// 登录是否可以点击
        /// </summary>
        public bool Btn_Login_IsEnabled
        {
            get { return _btn_Login_IsEnabled; }
            set
            {
                _btn_Login_IsEnabled = value;
                // The button caption follows the flag, so code that enables or disables login
                // never sets Btn_Login_Text directly.
                if (_btn_Login_IsEnabled)
                {
                    Btn_Login_Text = "登录";
                }
                else
                {
                    Btn_Login_Text = "登录中……";
                }

                RaisePropertyChanged(() => Btn_Login_IsEnabled);
            }
        }

        private string _btn_Login_Text = "登录";
        /// <summary>
        /// 登录按钮文字
        /// </summary>
        public string Btn_Login_Text
        {
            get { return _btn_Login_Text; }
            set
            {
                _btn_Login_Text = value;
                RaisePropertyChanged(() => Btn_Login_Text);
            }
        }


        private bool _isShowProxy;

        /// <summary>
        /// 是否显示代理设置
        /// </summary>
        public bool IsShowProxy
        {
            get { return _isShowProxy; }
            set
            {
                _isShowProxy = value;
                RaisePropertyChanged(() => IsShowProxy);
            }
        }


        /// <summary>
        /// Replaced by the background load in the constructor and by nothing else. The proxy
        /// commands read and mutate this same instance and then store it in GlobalInfo.ProxyInfo.
        /// </summary>
        private ProxyInfo _proxyInfo;

        /// <summary>
        /// 代理信息
        /// </summary>
        public ProxyInfo ProxyInfo
        {
            get { return _proxyInfo; }
            set
            {
                _proxyInfo = value;
                RaisePropertyChanged(() => ProxyInfo);
            }
        }

        /// <summary>
        /// 代理类型
        /// </summary>
        public Dictionary<int, string> ProxyTypeItems { get; set; }

        private bool _testProxyBtnIsEnabled = true;

        /// <summary>
        /// 检测代理按钮是否可点击
        /// </summary>
        public bool TestProxyBtnIsEnabled
        {
            get { return _testProxyBtnIsEnabled; }
            set
            {
                _testProxyBtnIsEnabled = value;
                if (_testProxyBtnIsEnabled)
                {
                    TestProxyBtnStr = "测试";
                }
                else
                {
                    TestProxyBtnStr = "检测中…";
                }

                RaisePropertyChanged(() => TestProxyBtnIsEnabled);
            }
        }

        private string _testProxyBtnStr = "测试";

        /// <summary>
        /// 检测代理按钮文字
        /// </summary>
        public string TestProxyBtnStr
        {
            get { return _testProxyBtnStr; }
            set
            {
                _testProxyBtnStr = value;
                RaisePropertyChanged(() => TestProxyBtnStr);
            }
        }

        private int _testProxyResult;
        /// <summary>
        /// 代理设置测试结果
        /// 0:初始状态，1：成功，2：失败
        /// </summary>
        public int TestProxyResult
        {
            get
            {
                return _testProxyResult;
            }

            set
            {
                _testProxyResult = value;
                RaisePropertyChanged(() => TestProxyResult);
            }
        }

        private string _testProxyResultStr;

        /// <summary>
        /// 代理设置测试信息
        /// </summary>
        public string TestProxyResultStr
        {
            get
            {
                return _testProxyResultStr;
            }

            set
            {
                _testProxyResultStr = value;
                RaisePropertyChanged(() => TestProxyResultStr);
            }
        }

        /// <summary>
        /// Controls the host and port inputs. Only ProxyTypeChangeCommand sets it, true for types 1
        /// and 2.
        /// </summary>
        private bool _proxyInputIsEnabled = false;

        /// <summary>
        /// 代理设置输入框是否可用
        /// </summary>
        public bool ProxyInputIsEnabled
        {
            get
            {
                return _proxyInputIsEnabled;
            }

            set
            {
                _proxyInputIsEnabled = value;
                RaisePropertyChanged(() => ProxyInputIsEnabled);
            }
        }

        /// <summary>
        /// Controls the user name and password inputs. It is also switched on after a system-proxy
        /// test fails with a 407 response, so credentials can be entered for type 3.
        /// </summary>
        private bool _proxyInputIsEnabled2 = false;

        /// <summary>
        /// 代理设置输入框位置2
        /// </summary>
        public bool ProxyInputIsEnabled2
        {
            get
            {
                return _proxyInputIsEnabled2;
            }

            set
            {
                _proxyInputIsEnabled2 = value;
                RaisePropertyChanged(() => ProxyInputIsEnabled2);
            }
        }
        #region 构造函数
        /// <summary>
        /// 初始化类<see cref="LoginViewModel"/>类的新实例。
        /// </summary>
        public LoginViewModel()
        {         
            // Must run before any DispatcherHelper.CheckBeginInvokeOnUI call, and the background
            // tasks below depend on it.
            DispatcherHelper.Initialize();
            //通过注册消息的方式来解决，不在ViewModel里直接操作，在加载时候出异常问题，
            Messenger.Default.Register<int>(this, "Login_LoginInfoDelete", (int userId) => {
                // The user id sent by LoginInfoViewModel.LoginInfoDeleteCommand selects the row,
                // and only the first match is removed. If the list has not loaded yet or has no
                // such id, nothing happens.
                var loginInfoItem = LoginInfoItems.Where(c => c.LoginInfo.UserId == userId).FirstOrDefault();
                if (loginInfoItem != null)
                {
                    LoginInfoItems.Remove(loginInfoItem);
                }
            });
            // Any failure while opening the database or restoring the last login is logged and
            // shown, and the constructor then continues with the proxy and list setup.
            try
            {
                // Must run before the LoginService reads below, which query the same local store.
                GlobalInfo.SysDB.InitDB();
                LastLoginInfo = LoginService.GetLastLoginInfo();
                if (LastLoginInfo == null)
                {
                    LastLoginInfo = new LoginInfo();
                }

                // The order matters. Account goes first so its setter sees the remembered account
                // and leaves the password alone. The two flags follow, so their coupling starts
                // from the stored values.
                Account = LastLoginInfo.UserAccount;
                IsRememberPwd = LastLoginInfo.IsRememberPwd;
                IsAutoLogin = LastLoginInfo.IsAutoLogin;
                // Restores the stored password, possibly AES-encrypted, only when remembering was
                // enabled.
                if (LastLoginInfo.IsRememberPwd && !LastLoginInfo.UserPassword.IsEmpty())
                {
                    PassWord = LastLoginInfo.UserPassword;
                }
                // A saved token means the password is not needed. For a remembered account without
                // a stored password the box gets DefaultPassWord so that it does not look empty.
                if (!LastLoginInfo.AccessToken.IsEmpty())
                {
                    //如果令牌不为空，且密码为空，则填充密码
                    if (LastLoginInfo.IsRememberPwd && PassWord.IsEmpty())
                    {
                        PassWord = DefaultPassWord;
                    }
                    // Starts sign-in straight from the constructor. Login returns after starting
                    // its own task, so construction is not blocked by the network call.
                    if (LastLoginInfo.IsAutoLogin)
                    {
                        Login.Execute(null);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelp.Error("LoginViewModel", ex.ToString());
                MessageBoxInfo.ShowDialog(string.Format("登录出错:{0}",ex.ToString()), "提示");
            }

            // The keys are the ProxyType values that the proxy commands test: 0 none, 1 HTTP, 2
            // SOCKS, 3 system proxy.
            ProxyTypeItems = new Dictionary<int, string>() { { 0, "不使用代理"},{ 1, "HTTP 代理" }, { 2, "SOCKS 代理" }, { 3, "浏览器代理" } };
            // The saved-account list and proxy settings load off the UI thread, so the window
            // appears before they arrive.
            Task task = new Task(() =>
            {
                // A new empty collection is assigned before any item is queued, so the UI
                // callbacks below always add to this instance.
                LoginInfoItems = new ObservableCollection<LoginInfoViewModel>();
                List<LoginInfo> lastLoginInfos = LoginService.GetLastLoginInfoList();
                foreach (LoginInfo item in lastLoginInfos)
                {
                    // Entries without an account are skipped. A missing avatar is replaced by
                    // GlobalInfo.DefaultAvatar before the item view model is created.
                    if (!item.UserAccount.IsEmpty())
                    {
                        //头像为空，使用默认头像
                        if (item.UserAvatar.IsEmpty()) { item.UserAvatar = GlobalInfo.DefaultAvatar; }
                        // Each row is added through the UI dispatcher because an
                        // ObservableCollection bound to the view must change on the UI thread.
                        LoginInfoViewModel vmItem = new LoginInfoViewModel
                        {
                            LoginInfo = item,
                        };
                        //这里只能通过DispatcherHelper，不能用微软的调度触发
                        GalaSoft.MvvmLight.Threading.DispatcherHelper.CheckBeginInvokeOnUI(() => LoginInfoItems.Add(vmItem));
                    }
                }
                // The global setting takes the stored value, even null, before the local null
                // check. GlobalInfo.ProxyInfo stays null when nothing is saved, while the bound
                // ProxyInfo becomes an empty object.
                ProxyInfo = ConfigService.ProxyInfoGet();
                //替换下把整个环境的信息进行替换
                GlobalInfo.ProxyInfo = ProxyInfo;
                if (ProxyInfo == null)
                {
                    ProxyInfo = new ProxyInfo();
                }

            });
            // The task is not awaited or observed, so exceptions inside it are not reported here.
            task.Start();
        }

        #endregion

        #region 命令处理
        /// <summary>
        /// 点击登录
        /// </summary>
        private RelayCommand _login;
        public RelayCommand Login
        {
            get
            {
                // Created on first access and reused, so the constructor and ProxyLoginCommand
                // call the same instance that the view binds to.
                return _login ?? (_login = new RelayCommand(
                                  () =>
                                  {
                                      // Disabled on the UI thread before the task starts. Every
                                      // exit path of the task must set it back to true, or the
                                      // button stays stuck on its busy caption.
                                      Btn_Login_IsEnabled = false;
                                      // Acts as a fallback value. Each branch that reaches the
                                      // result check replaces it with a service result.
                                      ServiceResult result = ServiceResult.Failed(-1, "操作失败");
                                      // The whole sign-in runs on a worker thread. The dialogs and
                                      // property changes inside it run from that thread, and only
                                      // the success message is marshalled to the UI.
                                      Task task = new Task(() =>
                                      {
                                          // Saved-state branch: it applies when a last login
                                          // record exists and either auto-login or remembering is
                                          // on. It skips the empty-field checks below.
                                          if (LastLoginInfo != null && (IsAutoLogin || IsRememberPwd))
                                          {
                                              //1、如果设置为自动登录，当前登录的是上次登录的账号，则判断令牌验证
                                              if (IsAutoLogin && (Account.IsEmpty() || Account == LastLoginInfo.UserAccount) && (PassWord.IsEmpty() || PassWord == DefaultPassWord) && !LastLoginInfo.AccessToken.IsEmpty())
                                              {
                                                  // The token path is taken when a token is stored
                                                  // and the inputs are empty or still hold the last
                                                  // account and the placeholder password that the
                                                  // constructor restored. A typed or remembered
                                                  // password goes to the password branch.
                                                  result = LoginService.LoginByAccessToken(LastLoginInfo.AccessToken, Account, IsAutoLogin, IsRememberPwd);
                                              }
                                              //2、用账号密码登录
                                              else
                                              {
                                                  // A remembered password may be stored encrypted, so
                                                  // it is decrypted before sending. A typed password
                                                  // that IsEncrypt rejects is sent unchanged.
                                                  string password = PassWord;
                                                  //判断是否AES加密，加密解密
                                                  if (AESEncrypt.IsEncrypt(password))
                                                  {
                                                      password = AESEncrypt.Decrypt(password);
                                                  }
                                                  result = LoginService.Login(Account, password, IsAutoLogin, IsRememberPwd);
                                              }
                                          }
                                          //3、没有保存登录状态
                                          else
                                          {
                                              // Uses the backing fields. Each failed check shows a
                                              // dialog, re-enables the button and returns before
                                              // any service call.
                                              if (String.IsNullOrEmpty(_account))
                                              {
                                                  MessageBoxInfo.ShowDialog("账号不能为空", "提示");
                                                  Btn_Login_IsEnabled = true;
                                                  return;
                                              }
                                              if (String.IsNullOrEmpty(_passWord))
                                              {
                                                  MessageBoxInfo.ShowDialog("密码不能为空", "提示");
                                                  Btn_Login_IsEnabled = true;
                                                  return;
                                              }
                                              // Same decryption step as the saved-state branch, so
                                              // both paths send plain text to LoginService.Login.
                                              string password = PassWord;
                                              //判断是否AES加密，加密解密
                                              if (AESEncrypt.IsEncrypt(password))
                                              {
                                                  password = AESEncrypt.Decrypt(password);
                                              }
                                              result = LoginService.Login(Account, password, IsAutoLogin, IsRememberPwd);
                                          }

                                          //登录失败则提示并返回
                                          if (!result.IsSuccess)
                                          {
                                              // Failure shows the service message first and
                                              // re-enables the button. The cleanup below applies
                                              // only when a saved state exists.
                                              MessageBoxInfo.ShowDialog(result.Msg, "提示");
                                              Btn_Login_IsEnabled = true;
                                              if(LastLoginInfo != null)
                                              {
                                                  if(LastLoginInfo.IsAutoLogin || LastLoginInfo.IsRememberPwd)
                                                  {
                                                      // Code -2 wipes the stored password, both flags and
                                                      // the token and saves the record. The next start
                                                      // then neither fills the password nor signs in
                                                      // automatically.
                                                      if(result.Code == -2)
                                                      {
                                                        PassWord = "";
                                                        LastLoginInfo.UserPassword = "";
                                                        LastLoginInfo.IsRememberPwd = false;
                                                        LastLoginInfo.IsAutoLogin = false;
                                                        LastLoginInfo.AccessToken = "";
                                                        LoginService.LoginInfoSave(LastLoginInfo);
                                                      }
                                                  }
                                              }
                                              // Matches the service message text for a wrong
                                              // password and empties only the input box. The
                                              // stored record is changed only by the -2 case
                                              // above.
                                              if(!result.IsSuccess && result.Msg.Contains("密码错误"))
                                              {
                                                PassWord = "";
                                              }

                                              return;
                                          }
                                          // On success the button is re-enabled before the success
                                          // message goes out.
                                          Btn_Login_IsEnabled = true;

                                          // Sent on the UI thread with the service message as
                                          // payload. Receivers registered for
                                          // VMMessageToken.Login_LoginSuccess take over from here.
                                          DispatcherHelper.CheckBeginInvokeOnUI(new Action(() => Messenger.Default.Send<string>(result.Msg, VMMessageToken.Login_LoginSuccess)));
                                      });
                                      task.Start();

                                  }, () => _btn_Login_IsEnabled));
            }
            set { _login = value; }
        }
        /// <summary>
        /// 登录信息改变命令
        /// 下拉选择登录信息后，对界面相关信息重新赋值
        /// </summary>
        private RelayCommand _loginInfoChangeCommand;
        public RelayCommand LoginInfoChangeCommand
        {
            get
            {
                // Re-reads the selected LastLoginInfo after a drop-down choice. A null selection
                // is replaced by an empty record, so later reads of LastLoginInfo never hit null.
                return _loginInfoChangeCommand ?? (_loginInfoChangeCommand = new RelayCommand(() =>
                {
                    if (LastLoginInfo != null)
                    {
                        // Flags are applied auto-login first and then remembering. The later
                        // assignment therefore decides any conflict the setters raise.
                        Account = LastLoginInfo.UserAccount;
                        IsAutoLogin = LastLoginInfo.IsAutoLogin;
                        IsRememberPwd = LastLoginInfo.IsRememberPwd;
                        // Set last because the Account assignment above may have cleared it. It is
                        // assigned even when empty, which clears a previously typed password.
                        PassWord = LastLoginInfo.UserPassword;
                    }
                    else
                    {
                        LastLoginInfo = new LoginInfo();
                    }

                }));
            }
            set { _loginInfoChangeCommand = value; }
        }
        /// <summary>
        /// 注册命令
        /// </summary>
        private RelayCommand _registerCommand;
        public RelayCommand RegisterCommand
        {
            get
            {
                return _registerCommand ?? (_registerCommand = new RelayCommand(() =>
                {
                    // Opens the registration page in the default browser. The client version goes
                    // into the query string as pc_ plus GlobalInfo.ClientVersion.
                    Process.Start("https://web.clientportal.example/register?v=pc_" + GlobalInfo.ClientVersion);
                }));
            }
            set { _registerCommand = value; }
        }

        private RelayCommand _searchPwd;

        public RelayCommand SearchPwd
        {
            get
            {
                return _searchPwd ?? (_searchPwd = new RelayCommand(() =>
                {
                    // Opens the password-recovery page in the default browser, with the same
                    // version parameter as registration.
                    Process.Start("https://web.clientportal.example/searchPwd/step1?v=pc_" + GlobalInfo.ClientVersion);
                }));
            }
            set { _searchPwd = value; }
        }

        /// <summary>
        /// 显示代理设置命令
        /// </summary>
        private RelayCommand _showProxyCommand;
        public RelayCommand ShowProxyCommand
        {
            get
            {
                return _showProxyCommand ?? (_showProxyCommand = new RelayCommand(() =>
                {
                    // Only shows the proxy panel. The proxy fields keep whatever the background
                    // load or earlier edits left.
                    IsShowProxy = true;
                }));
            }
            set { _showProxyCommand = value; }
        }
        /// <summary>
        /// 关闭代理设置命令
        /// </summary>
        private RelayCommand _hideProxyCommand;
        public RelayCommand HideProxyCommand
        {
            get
            {
                return _hideProxyCommand ?? (_hideProxyCommand = new RelayCommand(() =>
                {
                    IsShowProxy = false;
                }));
            }
            set { _hideProxyCommand = value; }
        }
        /// <summary>
        /// 检测代理测试
        /// </summary>
        private RelayCommand _testProxyCommand;

        public RelayCommand TestProxyCommand
        {
            get
            {
                return _testProxyCommand ?? (_testProxyCommand = new RelayCommand(() =>
                {
                    // Type 0 has nothing to test. The dialog returns before any request is built.
                    if (ProxyInfo.ProxyType == 0)
                    {
                        MessageBoxInfo.ShowDialog("当前设置不使用代理", "提示");
                        return;
                    }
                    // A real API request is the probe: the system notice endpoint with the same
                    // header set other API calls use. A 200 response shows the proxy reaches the
                    // service and not just the internet.
                    string url = ServiceApiConfig.ApiHost + ServiceApiUrl.SysNotice;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    //请求头参数
                    request.Headers["appId"] = ServiceApiConfig.AppId;
                    request.Headers["signature"] = ServiceApiConfig.Signature;
                    // The timestamp is whole seconds since the Unix epoch taken from local time.
                    request.Headers["timestamp"] = Date.ToSecondsSinceEpoch(DateTime.Now).ToString();
                    request.Headers["clientVersion"] = GlobalInfo.ClientVersion;

                    request.Method = "GET";
                    request.ContentType = "application/json";
                    // 1000 * 60 milliseconds, so a test waits up to 60 seconds. The test button
                    // stays on its busy caption for that long.
                    request.Timeout = 1000 * 60;
                    request.KeepAlive = false;
                    //请求伪装
                    request.UserAgent = "Mozilla/6.0 (MSIE 6.0; Windows NT 5.1; Natas.Robot)";
                    //代理设置
                    if (ProxyInfo.ProxyType == 3)
                    {
                        // Type 3 uses the operating system proxy, so host and port are not needed.
                        // Credentials are attached only when both user name and password are
                        // filled.
                        request.Proxy = WebRequest.GetSystemWebProxy();
                        //如果账号密码不为空
                        if (!ProxyInfo.UserName.IsEmpty() && !ProxyInfo.Password.IsEmpty())
                        {
                            // These fields are only editable after a 407 failure enables
                            // ProxyInputIsEnabled2.
                            request.Proxy.Credentials = new NetworkCredential(ProxyInfo.UserName, ProxyInfo.Password);
                        }
                    }
                    else
                    {
                        // Types 1 and 2 require host and port. Each missing field stops the test
                        // with a dialog before the button is disabled.
                        if (ProxyInfo.Host.IsEmpty())
                        {
                            MessageBoxInfo.ShowDialog("请输入地址", "提示");
                            return;
                        }
                        if (ProxyInfo.Port.IsEmpty())
                        {
                            MessageBoxInfo.ShowDialog("请输入端口", "提示");
                            return;
                        }
                        // Port is a string converted with ToInt. Credentials are always attached
                        // here, even when the user name and password are empty.
                        WebProxy proxy = new WebProxy(ProxyInfo.Host, ProxyInfo.Port.ToInt());
                        proxy.Credentials = new NetworkCredential(ProxyInfo.UserName, ProxyInfo.Password);
                        request.Proxy = proxy;
                    }
                    // The button is disabled only after all validation has passed, so the early
                    // returns above never leave it disabled.
                    TestProxyBtnIsEnabled = false;
                    var task = new Task(() =>
                    {
                        try
                        {
                            // GetResponse blocks, which is why it runs inside the task. Only
                            // status 200 counts as success, and every other status sets result 2.
                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            {
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    TestProxyResult = 1;
                                    TestProxyResultStr = "代理可用";
                                }
                                else
                                {
                                    TestProxyResult = 2;
                                    TestProxyResultStr = "代理连接失败";
                                }
                                response.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures such as timeouts, DNS errors or proxy refusals set result
                            // 2, and the exception message becomes the text shown.
                            TestProxyResult = 2;
                            TestProxyResultStr = ex.Message.ToString();
                            // A 407 in the message means the system proxy wants authentication.
                            // The credential inputs are unlocked so the user can fill them and
                            // test again.
                            if (ProxyInfo.ProxyType == 3 && TestProxyResultStr.Contains("407"))
                            {
                                MessageBoxInfo.ShowDialog("当前浏览器代理需要输入账号密码！", "提示");
                                ProxyInputIsEnabled2 = true;
                            }
                        }
                        finally
                        {
                            // Abort runs whether the request succeeded or failed.
                            if (request != null) { request.Abort(); }
                        }
                        // Re-enabled only after the try block ends. An exception thrown inside the
                        // catch block itself would leave the button disabled.
                        TestProxyBtnIsEnabled = true;
                    });
                    task.Start();
                }));
            }
            set { _testProxyCommand = value; }
        }

        private RelayCommand _proxyLoginCommand;

        public RelayCommand ProxyLoginCommand
        {
            get
            {
                return _proxyLoginCommand ?? (_proxyLoginCommand = new RelayCommand(() =>
                {
                    // Only a real proxy type is gated on a test. Type 0 is saved and used without
                    // one.
                    if (ProxyInfo.ProxyType != 0)
                    {
                        // A result of 0 means no test has finished yet. The test starts and this
                        // command returns, so the user has to trigger save-and-login again after
                        // the result arrives.
                        if (TestProxyResult == 0)
                        {
                            MessageBoxInfo.ShowDialog("请先检测代理是否可用", "提示");
                            TestProxyCommand.Execute(null);
                            return;
                        }
                        // A failed test blocks saving. The user must change the settings and get
                        // result 1 first.
                        if (TestProxyResult == 2)
                        {
                            MessageBoxInfo.ShowDialog("代理设置检测失败，请修改设置", "提示");
                            return;
                        }
                    }
                    // Settings are saved to the config store and made global before logging in, so
                    // the login request made next uses the new proxy.
                    ConfigService.ProxyInfoSave(ProxyInfo);
                    //替换下把整个环境的信息进行替换
                    GlobalInfo.ProxyInfo = ProxyInfo;
                    IsShowProxy = false;
                    // Runs the same Login command as the button, including its can-execute flag
                    // and background task.
                    Login.Execute(null);
                }));
            }
            set { _proxyLoginCommand = value; }
        }

        private RelayCommand _proxyTypeChangeCommand;

        public RelayCommand ProxyTypeChangeCommand
        {
            get
            {
                return _proxyTypeChangeCommand ?? (_proxyTypeChangeCommand = new RelayCommand(() =>
                {
                    // Types 0 and 3 do not use typed host or port. The inputs are locked and all
                    // four fields cleared, which also drops credentials entered after a 407.
                    if (ProxyInfo.ProxyType == 0 || ProxyInfo.ProxyType == 3)
                    {
                        ProxyInputIsEnabled = false;
                        ProxyInputIsEnabled2 = false;
                        ProxyInfo.Host = string.Empty;
                        ProxyInfo.Port = string.Empty;
                        ProxyInfo.UserName = string.Empty;
                        ProxyInfo.Password = string.Empty;
                    }else
                    {
                        // HTTP and SOCKS need host, port and optional credentials, so both input
                        // groups are unlocked.
                        ProxyInputIsEnabled = true;
                        ProxyInputIsEnabled2 = true;
                    }
                }));
            }
            set { _proxyTypeChangeCommand = value; }
        }
        #endregion

        #region 登录类
        /// <summary>
        /// Wraps one saved login record for the account list so each row can carry its own delete
        /// command.
        /// </summary>
        public class LoginInfoViewModel : ViewModelBase
        {
            private LoginInfo _loginInfo;
            /// <summary>
            /// 登录信息
            /// </summary>
            public LoginInfo LoginInfo { get { return _loginInfo; } set { _loginInfo = value; RaisePropertyChanged(() => LoginInfo); } }

            private RelayCommand _loginInfoDeleteCommand;
            /// <summary>
            /// 删除登录信息
            /// </summary>
            public RelayCommand LoginInfoDeleteCommand
            {
                get
                {
                    return _loginInfoDeleteCommand ?? (_loginInfoDeleteCommand = new RelayCommand(() =>
                    {

                        // The stored record is deleted first. The outer view model is then told by
                        // message to remove the matching row from LoginInfoItems.
                        LoginService.LoginInfoDeleteByUserId(LoginInfo.UserId);
                        // The token string must match the one registered in the LoginViewModel
                        // constructor, or the row stays visible after deletion.
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<int>(LoginInfo.UserId, "Login_LoginInfoDelete");

                    }));
                }
                set { _loginInfoDeleteCommand = value; }
            }

        }
#endregion
    }
}
