/*
 * Hosts the client's main window and ties the rest of the app to it through MVVM Light messages.
 * The constructor restores the saved position and size, subscribes to view-model messages, builds
 * the spinning loading animation, applies the z-order and taskbar settings, shows the spinner and
 * starts the tray-blink and online-time timers. Loaded then shows the first-run guide chain. At
 * run time a WM_NCHITTEST hook gives the borderless window resize edges. The retract toggle
 * animates the window down to its 25-pixel title row and back. Size changes are debounced before
 * being saved. Closing only hides the window; the quit items and forced-logout codes shut the app
 * down and may relaunch it.
 */
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using static ALMEVIA.PC.APIServices.ApiModel.User;
using ALMEVIA.PC.AlmeviaControls;
using static ALMEVIA.PC.Models.Login;
using static ALMEVIA.PC.Models.User;
using SysSetInfo = ALMEVIA.PC.Models.User.SysSetInfo;
using ALMEVIA.PC.Services;
using ALMEVIA.PC.Utils;
using ALMEVIA.PC.ViewModel.Main;
using static ALMEVIA.PC.Views.Component.Win32;
using ALMEVIA.PC.Views.Feedback;
using ALMEVIA.PC.Views.Guide;
using ALMEVIA.PC.Views.Settings;
using ALMEVIA.PC.Views.Team;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ALMEVIA.PC.Views.Main
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Hit-test codes a WM_NCHITTEST handler can return. WndProc uses only the caption, edge
        /// and corner values, which let the borderless window be resized from its edges and dragged
        /// elsewhere.
        /// </summary>
        public enum HitTest
        {
            HTERROR = -2,
            HTTRANSPARENT = -1,
            HTNOWHERE = 0,
            HTCLIENT = 1,
            HTCAPTION = 2,
            HTSYSMENU = 3,
            HTGROWBOX = 4,
            HTSIZE = HTGROWBOX,
            HTMENU = 5,
            HTHSCROLL = 6,
            HTVSCROLL = 7,
            HTMINBUTTON = 8,
            HTMAXBUTTON = 9,
            HTLEFT = 10,
            HTRIGHT = 11,
            HTTOP = 12,
            HTTOPLEFT = 13,
            HTTOPRIGHT = 14,
            HTBOTTOM = 15,
            HTBOTTOMLEFT = 16,
            HTBOTTOMRIGHT = 17,
            HTBORDER = 18,
            HTREDUCE = HTMINBUTTON,
            HTZOOM = HTMAXBUTTON,
            HTSIZEFIRST = HTLEFT,
            HTSIZELAST = HTBOTTOMRIGHT,
            HTOBJECT = 19,
            HTCLOSE = 20,
            HTHELP = 21,
        }
        #region 变量

        private const int WM_NCHITTEST = 0x0084;

        /// <summary>
        /// Last known full height. SizeChanged updates it except while a retract animation runs,
        /// and collapsing starts from it.
        /// </summary>
        private double mainHeight;
        private double mainMinHeight;
        /// <summary>
        /// Height to restore when expanding. It is copied from mainHeight at the moment of
        /// collapse.
        /// </summary>
        private double mainRetractHeight;
        /// <summary>
        /// Spins the loading image. The constructor fills it, and LoadingBegin and LoadingEnd start
        /// and stop it.
        /// </summary>
        private Storyboard storyboard = new Storyboard();

        /// <summary>
        /// While it is enabled, a retract animation is in progress and SizeChanged ignores the
        /// changing heights.
        /// </summary>
        private DispatcherTimer animationTimer = new DispatcherTimer(); //伸缩动画计时器
        private EventHandler animationTimerTick;

        private DispatcherTimer mainWindowSizeChangedTimer = new DispatcherTimer(); //窗体尺寸改变计时器

        private readonly int cornerWidth = 12; //四角区域的大小

        private readonly int bThickness = 2; //十字线区域的厚度

        private Point mousePoint = new Point(); //记录鼠标位置

        //托盘动画
        static DispatcherTimer NotificationAreaIconAni_Timer = new DispatcherTimer();
        static bool isNotifyIconShown = true;

        //战报计时器
        static int ReportHook_Hide_Second = 0;
        /// <summary>
        /// These counters are static, so every instance of the window adds to the same totals.
        /// ReportHook_Timer_Tick sends them and resets them together.
        /// </summary>
        static int ReportHook_Open_Second = 0;
        private DispatcherTimer ReportHook_Timer = new DispatcherTimer();
        #endregion

        #region 构造函数 / Page_Load

        /// <summary>
        /// A saved position is used only when both Left and Top are nonzero. Otherwise the window
        /// goes 500 pixels left of where it would sit against the right edge, e.g. 1920 - 300 - 500
        /// = 1120, at Top 80.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            #region MainWindow高度设置

            UserLocalConfigInfo config = UserService.UserLocalConfigInfoGet();
            //定位
            if (config.MainWindowLeft != 0 && config.MainWindowTop != 0)
            {
                Left = config.MainWindowLeft;
                Top = config.MainWindowTop;
            }
            else
            {
                Left = SystemParameters.PrimaryScreenWidth - Width - 500;
                Top = 80;
            }

            //设置Main窗体高度
            if (config.MainWindowHeight != 0 && config.MainWindowWidth != 0)
            {
                Height = config.MainWindowHeight;
                Width = config.MainWindowWidth;
            }
            else
            {
                // Default height is 900, kept at least 100 below the screen height and never under
                // 600. A 950-high screen gives 850, and a 650-high screen gives 550, which is
                // raised to 600.
                double mainheight = 900;
                if (SystemParameters.PrimaryScreenHeight - mainheight < 100)
                    mainheight = SystemParameters.PrimaryScreenHeight - 100;

                if (mainheight < 600) mainheight = 600;

                this.Height = mainheight;
                config.MainWindowHeight = Height;
                config.MainWindowWidth = Width;
            }
            // These are the baselines for the retract animation. mainMinHeight is 400 from the
            // XAML unless that was changed.
            mainHeight = Height;
            mainMinHeight = MinHeight;

            GlobalInfo.TempMainWindowLeft = Left;
            GlobalInfo.TempMainWindowTop = Top;
            #endregion

            //初始化消息接收器
            Messenger.Default.Register<string>(this, VMMessageToken.Main_LoadingBegin, LoadingBegin);
            // Every subscription uses this window as recipient, so the Unloaded handler below
            // removes them all with one call.
            Messenger.Default.Register<string>(this, VMMessageToken.Main_LoadingEnd, LoadingEnd);
            Messenger.Default.Register<int>(this, VMMessageToken.Main_ButtonSyncStatus, i => Button_Sync.SyncStatus = i);
            Messenger.Default.Register<string>(this, VMMessageToken.Main_SyncGetEnd, s => Button_Sync.SyncStatus = 0);

            Messenger.Default.Register<VMMessageToken.ApiResultMsg>(this, VMMessageToken.ApiResult_ErrorResult, ApiResult_Error);

            Messenger.Default.Register<string>(this, "Main_ShowMainWindow", s => ShowMainWindow());

            Messenger.Default.Register<string>(this, VMMessageToken.User_SysSetInfoChange, s => WindowTopOrBottom(this));

            Messenger.Default.Register<string>(this, VMMessageToken.User_UserLocalConfigInfoChange, s => UserLocalConfig());

            Messenger.Default.Register<RemindMsgViewModel>(this, VMMessageToken.RemindBox_HasNewRemindMsg, msg => NotificationAreaIconAni_Start());
            Messenger.Default.Register<string>(this, VMMessageToken.RemindBox_RemindBoxClosed, msg => NotificationAreaIconAni_End());

            Messenger.Default.Register<string>(this, "Main_DetailExpireRemind", s =>
            {
                // Expands the window only when it is collapsed, meaning the toggle is checked and
                // Height is under 30. The handler is called directly with the toggle as sender
                // because it casts sender to read IsChecked.
                if (ToggleButton_Retract.IsChecked != null && ToggleButton_Retract.IsChecked.Value && Height < 30)
                {
                    ToggleButton_Retract.IsChecked = false;
                    this.Button_Click_Retract(this.ToggleButton_Retract, null);
                }
            });

            this.Unloaded += (s, e) =>
            {
                Messenger.Default.Unregister(this);
            };
            // Key presses going through the content frame are filtered by Button_PreviewKeyDown
            // before the frame or its page can act on them.
            this.Main_Frame_Content.AddHandler(Frame.PreviewKeyDownEvent, new RoutedEventHandler(Button_PreviewKeyDown));


            //初始化Loading动画
            //动画对象
            RotateTransform rtf = new RotateTransform();
            //动画
            DoubleAnimation da = new DoubleAnimation(0, 360, new Duration(TimeSpan.FromSeconds(1)));
            //添加动画到storyboard中
            Image_Loading.RenderTransform = rtf;
            // The target's RenderTransform was set to the RotateTransform above, so the
            // "RenderTransform.Angle" path resolves. The image turns 0 to 360 degrees each second
            // until the storyboard is stopped.
            da.RepeatBehavior = RepeatBehavior.Forever;
            storyboard.Children.Add(da);
            Storyboard.SetTarget(da, Image_Loading);
            Storyboard.SetTargetProperty(da, new PropertyPath("RenderTransform.Angle"));

            // The XAML-declared menus stay reachable through their x:Name fields. Removing them
            // from the buttons stops a right-click from opening them, so they open only through
            // the click handlers, positioned below the button.
            Button_Menu_More.ContextMenu = null;
            Button_Menu_Lock_More.ContextMenu = null;

            // Closes the tray menu whenever the application loses focus, so it does not stay open
            // after the user clicks elsewhere.
            Application.Current.Deactivated += new EventHandler(app_Deactivated);


            WeltHideWindow();


            UserLocalConfig();
            WindowTopOrBottom(this);

            // The spinner stays up from startup until a Main_LoadingEnd message arrives.
            LoadingBegin("初始化");


            //托盘动画初始化
            NotificationAreaIconAni_Timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            // Each 500 ms tick swaps the tray icon between the normal and alpha images, so a full
            // blink takes one second. The flag is static and is reset by
            // NotificationAreaIconAni_End.
            NotificationAreaIconAni_Timer.Tick += delegate (object sender, EventArgs e)
            {
                if (isNotifyIconShown)
                {
                    NotificationAreaIcon.Icon = new BitmapImage(new Uri(@"/ALMEVIA.PC;component/Themes/image/32.ico", UriKind.RelativeOrAbsolute));
                }
                else
                {
                    NotificationAreaIcon.Icon = new BitmapImage(new Uri(@"/ALMEVIA.PC;component/Themes/image/alpha.ico", UriKind.RelativeOrAbsolute));
                }
                isNotifyIconShown = !isNotifyIconShown;
            };

            //战报计时器初始化
            ReportHook_Timer.Interval = new TimeSpan(0, 0, 0, 2);
            // Ticks every 2 seconds from construction for the window's lifetime, whether it is
            // shown, hidden or minimized.
            ReportHook_Timer.Tick += new EventHandler(ReportHook_Timer_Tick);
            ReportHook_Timer.Start();
        }


        /// <summary>
        /// Shows Guide1, Guide2 and Guide3 one after another; each appears only if the one before
        /// it returned true. The guide runs when the version-record file under application data is
        /// missing. It also runs when that file exists, an install-folder guide file for the
        /// current ClientVersion exists, and the recorded first line is empty or lower. For
        /// example, a recorded "2.1.0" with ClientVersion "2.2.0" shows it again. The current
        /// version is written before the dialogs open, so the guide is offered once per version
        /// even if the user closes it early.
        /// </summary>
        private void mainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //首次登录，给与指导
            bool isFirst = false;
            string guidePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "mineria", "txts", "guide.txt");
            if (FileHelper.IsExistFile(guidePath))
            {
                string guidePathNew = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "guide", "guide_" + GlobalInfo.ClientVersion + ".txt");

                if (FileHelper.IsExistFile(guidePathNew))
                {
                    string readVersion = "";

                    System.IO.StreamReader streamReader = new System.IO.StreamReader(guidePath, System.Text.Encoding.Default);
                    readVersion = streamReader.ReadLine();
                    streamReader.Close();

                    if (ExtConvert.IsEmpty(readVersion) || new Version(readVersion) < new Version(GlobalInfo.ClientVersion))
                    {
                        isFirst = true;
                    }
                }
            }
            else
            {
                isFirst = true;
            }

            if (isFirst)
            {
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "mineria", "txts", "guide.txt");
                FileHelper.WriteText(path, GlobalInfo.ClientVersion, System.Text.Encoding.Default);

                Guide1 guide1 = new Guide1();
                guide1.Owner = this;
                guide1.Top = this.Top + 80;
                guide1.Left = this.Left - guide1.Width + 90;
                if (guide1.ShowDialog() == true)
                {
                    Guide2 guide2 = new Guide2();
                    guide2.Owner = this;
                    guide2.Top = this.Top + 60;
                    guide2.Left = this.Left + this.Width - guide2.Width +40;
                    // Guide2 is placed 28 pixels lower when the current main panel is the team
                    // page. Each view-model type is checked first, so any other page keeps the
                    // default offset.
                    if (this.DataContext is MainViewModel)
                    {
                        MainViewModel vm = this.DataContext as MainViewModel;
                        if (vm.CurMainPage.DataContext is MainPageViewModel)
                        {
                            MainPageViewModel mainPageVM = vm.CurMainPage.DataContext as MainPageViewModel;
                            if (mainPageVM.CurMainPanel.DataContext is ALMEVIA.PC.ViewModel.Team.TeamMainPageViewModel)
                            {
                                guide2.Top = this.Top + 88;
                            }
                        }
                    }

                    if (guide2.ShowDialog() == true)
                    {
                        Guide3 guide3 = new Guide3();
                        guide3.Owner = this;
                        guide3.Top = this.Top + this.Height - guide3.Height+5;
                        guide3.Left = this.Left + 1;
                        guide3.ShowDialog();
                    }

                }
            }
        }
        #endregion





        /// <summary>
        /// 开始显示加载动画
        /// </summary>
        private void LoadingBegin(string msg)
        {
            Border_Loading.Visibility = Visibility.Visible;
            storyboard.Begin();
        }


        /// <summary>
        /// 关闭显示加载动画
        /// </summary>
        private void LoadingEnd(string msg)
        {
            Border_Loading.Visibility = Visibility.Hidden;
            storyboard.Stop();
        }

        /// <summary>
        /// 同步按钮事件
        /// </summary>
        private void Button_Sync_Click(object sender, RoutedEventArgs e)
        {
            // Shows the syncing state right away; the actual sync is started by whoever handles
            // Main_SyncGetBegin.
            Button_Sync.SyncStatus = 2;
            Messenger.Default.Send<string>("", VMMessageToken.Main_SyncGetBegin);
        }

        /// <summary>
        /// 设置窗体置于顶部或置于底部给您桌面
        /// </summary>
        /// <param name="window"></param>
        private void WindowTopOrBottom(Window window)
        {
            // Runs at startup and again on each User_SysSetInfoChange message. WindowTop wins:
            // when it is set, the desktop-keep and taskbar steps are skipped entirely.
            SysSetInfo info = UserService.SysSetInfoGet();
            window.Topmost = info.WindowTop;
            if (window.Topmost) return;

            // Desktop-keep makes the desktop window the owner and pushes the window to the bottom
            // of the z-order, so other windows always cover it.
            if (info.DesktopKeep)
            {
                IntPtr windowHandle = new WindowInteropHelper(window).EnsureHandle();
                //调用API，对MainWindow设置父窗口，置于桌面上。
                CWin32.SetWindowLong(windowHandle, CWin32.GWLParameter.GWL_HWNDPARENT, CWin32.GetDesktopPtr().ToInt32());
                //调用API，将MainWindow置于底部，使其保持在桌面上。
                CWin32.SetWindowPos(windowHandle, CWin32.CStatus.HWND_BOTTOM, 0, 0, 0, 0, 0x0003 | 0x0010 | 0x0200 | 0x0400);
            }
            else
            {
                IntPtr windowHandle = new WindowInteropHelper(window).Handle;
                // Clearing the owner undoes the desktop parenting from the branch above. The
                // window is then put back into normal non-topmost ordering, and the taskbar entry
                // comes from local config.
                CWin32.SetWindowLong(windowHandle, CWin32.GWLParameter.GWL_HWNDPARENT, 0);
                CWin32.SetWindowPos(windowHandle, CWin32.CStatus.HWND_NOTOPMOST, 0, 0, 0, 0, 0x0003 | 0x0010 | 0x0200 | 0x0400);
                window.ShowInTaskbar = true;

                var config = UserService.UserLocalConfigInfoGet();
                window.ShowInTaskbar = config.ShowInTaskbar;
            }
        }


        /// <summary>
        /// Reapplied on every User_UserLocalConfigInfoChange message, so the taskbar entry follows
        /// the saved setting.
        /// </summary>
        private void UserLocalConfig()
        {
            UserLocalConfigInfo config = UserService.UserLocalConfigInfoGet();
            this.ShowInTaskbar = config.ShowInTaskbar;
        }


        #region 菜单/设置 点击事件
        private void Button_Menu_More_Click(object sender, RoutedEventArgs e)
        {
            Button_Menu_More_ContextMenu.PlacementTarget = Button_Menu_More;
            Button_Menu_More_ContextMenu.Placement = PlacementMode.Bottom;
            Button_Menu_More_ContextMenu.HorizontalOffset = -50;
            Button_Menu_More_ContextMenu.IsOpen = true;
        }

        private void Button_Menu_Lock_More_Click(object sender, RoutedEventArgs e)
        {
            Button_Menu_Lock_More_ContextMenu.PlacementTarget = Button_Menu_Lock_More;
            Button_Menu_Lock_More_ContextMenu.Placement = PlacementMode.Bottom;
            Button_Menu_Lock_More_ContextMenu.HorizontalOffset = -50;
            Button_Menu_Lock_More_ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Settings, Skin and Feedback each keep one shared instance in GlobalInfo. The window is
        /// created and shown only when the field is null; otherwise the existing instance is
        /// brought forward.
        /// </summary>
        private void Button_Menu_More_ContextMenu_Setting_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInfo.SettingsWindow == null)
            {
                GlobalInfo.SettingsWindow = new SettingsWindow();
                GlobalInfo.SettingsWindow.Show();
            }
            else
            {
                GlobalInfo.SettingsWindow.Activate();
            }
        }

        private void Button_Menu_More_ContextMenu_Skin_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInfo.SkinWindow == null)
            {
                GlobalInfo.SkinWindow = new SkinWindow();
                GlobalInfo.SkinWindow.Show();
            }
            else
            {
                GlobalInfo.SkinWindow.Activate();
            }
        }

        private void Button_Menu_More_ContextMenu_Feedback_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInfo.FeedbackWindow == null)
            {
                GlobalInfo.FeedbackWindow = new FeedbackWindow();
                GlobalInfo.FeedbackWindow.Show();
            }
            else
            {
                GlobalInfo.FeedbackWindow.Activate();
            }
        }

        private void Button_Menu_More_ContextMenu_Help_Click(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.mineria.com/help/");
        }

        /// <summary>
        /// Toggles between the hidden tray-only state and the normal window. Any other WindowState
        /// does nothing.
        /// </summary>
        private void Button_Menu_More_ContextMenu_Minimize_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                HideMainWindow();
            }
            else
            {
                if (WindowState == WindowState.Minimized)
                {
                    ShowMainWindow();
                }
            }
        }

        /// <summary>
        /// Turns off auto-login for the current user, and clears the stored token only when no
        /// account name is saved. It then starts a new copy of the executable and shuts this one
        /// down, which returns the user to the login flow.
        /// </summary>
        private void Button_Menu_More_ContextMenu_Quit_Click(object sender, RoutedEventArgs e)
        {
           

            LoginInfo loginInfo = LoginService.GetLoginInfoByUserId(GlobalInfo.UserId);
            if (loginInfo != null)
            {
                loginInfo.IsAutoLogin = false;
                if(ExtConvert.IsEmpty(loginInfo.UserAccount))
                {
                    loginInfo.AccessToken = "";
                }
                LoginService.LoginInfoSave(loginInfo);
            }


            Process.Start(Application.ResourceAssembly.Location);
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Ends the process without relaunching, unlike the logout item above.
        /// </summary>
        private void Button_Menu_More_ContextMenu_QuitPC_Click(object sender, RoutedEventArgs e)
        {
            //特殊情况下，托盘的华为电脑管理器的异常假死问题
            Application.Current.Shutdown();
        }

        private void Button_Menu_More_ContextMenu_ShowLockPage_Click(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send<string>("ShowLockPage", VMMessageToken.Main_LockScreen);
        }

        private void Button_Menu_More_ContextMenu_MandatoryUpdate_Click(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send<string>("MandatoryUpdate", VMMessageToken.Main_NoteMandatoryUpdate);
        }
        #endregion

        #region 窗口大小设置
        /// <summary>
        /// 伸缩按钮点击事件
        /// </summary>
        private void Button_Click_Retract(object sender, RoutedEventArgs e)
        {
            // Clears any animation holding Top, so the window's position can change freely while
            // the height animates.
            this.BeginAnimation(Window.TopProperty, null);

            ToggleButton tb = sender as ToggleButton;
            DoubleAnimation heightAnimation = new DoubleAnimation();
            DoubleAnimation minHeightAnimation = new DoubleAnimation();

            // Unchecked means expand: height and min-height grow from 25 to their saved values
            // over 0.3 s. Checked means collapse: the current height is saved first, then both
            // shrink to the 25-pixel title row, with min-height finishing faster (0.2 s) so it
            // never blocks the shrinking height.
            if (tb.IsChecked == null || !tb.IsChecked.Value)
            {
                heightAnimation.From = 25;
                heightAnimation.To = mainRetractHeight;
                minHeightAnimation.From = 25;
                minHeightAnimation.To = mainMinHeight;
                heightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
                minHeightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
            }
            else
            {
                mainRetractHeight = mainHeight;
                heightAnimation.From = mainHeight;
                heightAnimation.To = 25;
                minHeightAnimation.From = this.MinHeight;
                minHeightAnimation.To = 25;

                heightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
                minHeightAnimation.Duration = new Duration(TimeSpan.FromSeconds(0.2));

            }
            this.BeginAnimation(Window.HeightProperty, heightAnimation);
            this.BeginAnimation(Window.MinHeightProperty, minHeightAnimation);

            minHeightAnimation.RepeatBehavior = RepeatBehavior.Forever;
            heightAnimation.RepeatBehavior = RepeatBehavior.Forever;

            // After 300 ms, when both animations have finished, the tick writes the final Height
            // and MinHeight as plain values and removes the animations. Without that removal, the
            // animations would keep overriding the properties and block later resizing. The timer
            // stays enabled until then, so SizeChanged ignores the in-between heights.
            animationTimer.Stop();
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            // The previous click's handler is removed, so only this click's handler runs.
            animationTimer.Tick -= animationTimerTick;
            animationTimerTick = new EventHandler((s1, e1) =>
            {
                if (tb.IsChecked == null || !tb.IsChecked.Value)
                {
                    this.Height = mainRetractHeight;
                    this.MinHeight = mainMinHeight;
                }
                else
                {
                    this.Height = 25;
                    this.MinHeight = 25;
                }
                this.BeginAnimation(Window.HeightProperty, null);
                this.BeginAnimation(Window.MinHeightProperty, null);
                animationTimer.Stop();
            });
            animationTimer.Tick += animationTimerTick;
            animationTimer.Start();
        }

        /// <summary>
        /// Window元素大小改变事件
        /// </summary>
        /// <remarks>使用计时器500ms判断保存尺寸信息的方法原因：用户使用拖拽变换大小时，会有大量该事件触发执行保存尺寸代码而导致窗体卡顿
        /// </remarks>
        private void mainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (animationTimer.IsEnabled) return;

            mainHeight = Height;
            // Keeps the reminder popup 132 pixels narrower than the window; a 300-wide window
            // gives a 168-wide popup.
            PopupEx_Remind.Width = Width - 132;

            mainWindowSizeChangedTimer.Stop();
            mainWindowSizeChangedTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            mainWindowSizeChangedTimer.Tick -= mainWindowSizeChangedTimer_Tick;
            mainWindowSizeChangedTimer.Tick += mainWindowSizeChangedTimer_Tick;
            mainWindowSizeChangedTimer.Start();
        }

        /// <summary>
        /// Height and Width are read on the UI thread, then written to local config on a background
        /// task. Stopping the timer makes this a single save per burst of size changes.
        /// </summary>
        private void mainWindowSizeChangedTimer_Tick(object sender, EventArgs e)
        {
            var tempHeight = Height;
            var tempWidth = Width;
            new System.Threading.Tasks.Task(() =>
            {
                var config = UserService.UserLocalConfigInfoGet();
                config.MainWindowHeight = tempHeight;
                config.MainWindowWidth = tempWidth;
                UserService.UserLocalConfigInfoSave(config);

            }).Start();
            mainWindowSizeChangedTimer.Stop();
        }
        #endregion

        #region 消息钩子钩住Windows消息
        /// <summary>
        /// 消息钩子钩住Windows消息
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The HWND exists only from this point on, so the message hook is attached here and
            // not in the constructor.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(new HwndSourceHook(WndProc));
            }
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // Compares the screen cursor position with the window bounds. Corners have
                // priority and use a 12-pixel zone, while edges use 2 pixels; each allows 1 pixel
                // outside. With Left 100, Top 80, Width 300 and Height 900, cursor (105,85) gives
                // HTTOPLEFT, (101,500) gives HTLEFT and (250,81) gives HTTOP. Corners and the top
                // and bottom edges require Height over 25, so a collapsed window can only be
                // resized sideways.
                case WM_NCHITTEST:
                    POINT p;
                    if (GetCursorPos(out p))
                    {
                        mousePoint.X = p.X;
                        mousePoint.Y = p.Y;
                    }
                    else
                    {
                        // If the cursor position cannot be read, handled is false, so the returned
                        // value is not used and default hit-testing applies.
                        handled = false;
                        return new IntPtr((int)HitTest.HTCAPTION);
                    }
                    handled = true;
                    if (mousePoint.Y - Top <= cornerWidth && mousePoint.Y - Top >= -1 && mousePoint.X - Left <= cornerWidth && mousePoint.X - Left >= -1 && Height > 25)
                    {
                        // ResizeMode switches to CanResize only while the cursor is on a border
                        // zone; otherwise the XAML's CanMinimize is restored.
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTTOPLEFT);
                    }
                    else if (Height + Top - mousePoint.Y <= cornerWidth && Height + Top - mousePoint.Y >= -1 && mousePoint.X - Left <= cornerWidth && mousePoint.X - Left >= -1 && Height > 25)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTBOTTOMLEFT);
                    }
                    else if (mousePoint.Y - Top <= cornerWidth && mousePoint.Y - Top >= -1 && Width + Left - mousePoint.X <= cornerWidth && Width + Left - mousePoint.X >= -1 && Height > 25)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTTOPRIGHT);
                    }
                    else if (Width + Left - mousePoint.X <= cornerWidth && Width + Left - mousePoint.X >= -1 && Height + Top - mousePoint.Y <= cornerWidth && Height + Top - mousePoint.Y >= -1 && Height > 25)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTBOTTOMRIGHT);
                    }
                    else if (mousePoint.X - Left <= bThickness && mousePoint.X - Left >= -1)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTLEFT);
                    }
                    else if (Width + Left - mousePoint.X <= bThickness && Width + Left - mousePoint.X >= -1)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTRIGHT);
                    }
                    else if (mousePoint.Y - Top <= bThickness && mousePoint.Y - Top >= -1 && Height > 25)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTTOP);
                    }
                    else if (Height + Top - mousePoint.Y <= bThickness && Height + Top - mousePoint.Y >= -1 && Height > 25)
                    {
                        ResizeMode = ResizeMode.CanResize;
                        return new IntPtr((int)HitTest.HTBOTTOM);
                    }
                    else
                    {
                        if (ResizeMode != ResizeMode.CanMinimize)
                        {
                            ResizeMode = ResizeMode.CanMinimize;
                        }
                        // Inside the window, handled stays false, so default hit-testing applies
                        // and clicks reach the content normally.
                        handled = false;
                        return new IntPtr((int)HitTest.HTCAPTION);

                    }
            }
            return IntPtr.Zero;
        }

        //单击拖动界面
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any Top animation is cleared first so that DragMove can move the window without the
            // animation taking Top back.
            this.BeginAnimation(Window.TopProperty, null);
            this.DragMove();
        }
        #endregion

        #region 隐藏窗体到屏幕工作区边缘
        /// <summary>
        /// 隐藏窗体到屏幕工作区边缘
        /// </summary>
        public void WeltHideWindow()
        {
            // Passes this window to HideWindow and starts its timer, which handles hiding the
            // window at the screen edge.
            HideWindow hWindow = new HideWindow(this);
            hWindow.TimerSet();
        }
        #endregion

        #region Win32 API

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT pt);

        #endregion

        #region 托盘事件
        /// <summary>
        /// A right click opens the tray menu and activates the window, so that a later app
        /// deactivation closes the menu. A left click closes the menu and brings the window back.
        /// </summary>
        private void NotificationAreaIcon_MouseClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Right)
            {
                NotificationAreaIcon_ContextMenu.IsOpen = true;
                Activate();
            }
            else
            {
                NotificationAreaIcon_ContextMenu.IsOpen = false;
                ShowMainWindow();
            }
        }

        private void NotificationAreaIcon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                ShowMainWindow();
            }
        }

        /// <summary>
        /// Marshalled to the UI thread because it is also triggered by the Main_ShowMainWindow
        /// message. A Top below -1 (the window pushed above the screen edge) has its animation
        /// cleared and is set to 3, so the window becomes visible.
        /// </summary>
        private void ShowMainWindow()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(new Action(() =>
             {
                 this.Show();
                 this.WindowState = WindowState.Normal;

                 if (this.Top < -1)
                 {
                     this.BeginAnimation(Window.TopProperty, null);
                     this.Top = 3;
                 }

                 this.Activate();
                 Notification_Minimize.Header = "最小化";
             }));            
        }

        /// <summary>
        /// Minimizes and hides the window, so it is reachable only from the tray. The tray item's
        /// text changes to offer showing the window again.
        /// </summary>
        private void HideMainWindow()
        {
            WindowState = WindowState.Minimized;
            Hide();
            Notification_Minimize.Header = "显示主窗体";
        }

        void app_Deactivated(object sender, EventArgs e)
        {
            if (NotificationAreaIcon_ContextMenu.IsOpen)
            {
                NotificationAreaIcon_ContextMenu.IsOpen = false;
            }
        }


        /// <summary>
        /// 托盘动画开始
        /// </summary>
        private void NotificationAreaIconAni_Start()
        {
            NotificationAreaIconAni_Timer.Start();
        }


        /// <summary>
        /// 托盘动画结束
        /// </summary>
        private void NotificationAreaIconAni_End()
        {
            // Stops the blinking and restores the normal icon. It also resets the flag to true so
            // the next blink starts from the normal icon.
            NotificationAreaIconAni_Timer.Stop();
            isNotifyIconShown = true;
            NotificationAreaIcon.Icon = new BitmapImage(new Uri(@"/ALMEVIA.PC;component/Themes/image/32.ico", UriKind.RelativeOrAbsolute));
        }
        #endregion

        #region 战报Hook
        /// <summary>
        /// Each 2-second tick adds 2 to one of the two counters, chosen by WindowState. When their
        /// sum reaches 600 (300 ticks, 10 minutes), both values are copied, posted on a background
        /// task and reset to zero. The copies keep the reset from affecting the values being sent.
        /// </summary>
        private void ReportHook_Timer_Tick(object sender, EventArgs e)
        {
            if(WindowState != WindowState.Minimized)
            {
                ReportHook_Open_Second += 2;
            }
            else
            {
                ReportHook_Hide_Second += 2;
            }

            if (ReportHook_Open_Second + ReportHook_Hide_Second >= 600)
            {
                int openSecond = ReportHook_Open_Second;
                int hideSecond = ReportHook_Hide_Second;

                new System.Threading.Tasks.Task(() =>
                {
                    APIServices.UserService.UserOnlineTimePost(new UserOnlineTimePost() { openTime = openSecond, hideTime = hideSecond });
                }).Start();

                ReportHook_Open_Second = 0;
                ReportHook_Hide_Second = 0;


            }
        }
        #endregion

        #region 我的团队
        /// <summary>
        /// Like the other tool windows, only one MyTeamsWindow is kept in GlobalInfo. It is created
        /// once and then only activated.
        /// </summary>
        private void Button_Teams_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInfo.MyTeamsWindow == null)
            {
                GlobalInfo.MyTeamsWindow = new MyTeamsWindow();
                GlobalInfo.MyTeamsWindow.Show();

            }
            else
            {
                GlobalInfo.MyTeamsWindow.Activate();
            }
        }
        #endregion

        private void Button_PreviewKeyDown(object sender, RoutedEventArgs e)
        {
            // Compares type names, so only sources whose runtime type is named exactly Button or
            // Page are stopped. Marking the preview event handled keeps the key from reaching the
            // frame's own handling.
            if (e.OriginalSource.GetType().Name == typeof(Button).Name || e.OriginalSource.GetType().Name == typeof(Page).Name)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closing the window never ends the app: the close is cancelled and the window is hidden
        /// to the tray instead.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HideMainWindow();
            e.Cancel = true;
        }


        /// <summary>
        /// 处理接收的Api错误结果的消息
        /// </summary>
        private void ApiResult_Error(VMMessageToken.ApiResultMsg apiResultMsg)
        {
            if (apiResultMsg == null) return;

            // Codes 411, 412, 413 and 417 are treated as a forced logout, and any other code is
            // ignored here. The work runs on the UI thread: periodic sync is stopped and cleared
            // so it cannot send more requests.
            if (apiResultMsg.Code == 411 || apiResultMsg.Code == 413 || apiResultMsg.Code == 417 || apiResultMsg.Code == 412)
            {
                //被强制下线
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    //同步终止
                    if (GlobalInfo.SyncGetTimer != null)
                    {
                        GlobalInfo.SyncGetTimer.Stop();
                        GlobalInfo.SyncGetTimer = null;
                    }
                    GC.Collect();

                    // Only code 411 also turns off auto-login and clears the stored token. The
                    // other three codes keep the saved login.
                    if (apiResultMsg.Code == 411)
                    {
                        LoginInfo loginInfo = LoginService.GetLoginInfoByUserId(GlobalInfo.UserId);
                        if (loginInfo != null)
                        {
                            loginInfo.IsAutoLogin = false;
                            loginInfo.AccessToken = "";
                            LoginService.LoginInfoSave(loginInfo);
                        }
                    }


                    // Relaunches the executable only when the dialog returns true; the current
                    // process shuts down either way.
                    if (MessageBoxMainInfo.ShowDialog(apiResultMsg.Msg, "提示") == true)
                    {
                        Process.Start(Application.ResourceAssembly.Location);
                    }
                    Application.Current.Shutdown();
                });
            }

        }

    }
}
