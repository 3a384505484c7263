/*
 * Models the signed-in user's profile, the account-wide settings and the locally kept window and
 * UI configuration, all nested in User. Each of the three classes derives from MvvmLight's
 * ObservableObject. Properties with a private backing field raise PropertyChanged on every
 * assignment, so views bound to them refresh. Auto properties such as Account, Mobile,
 * ShortcutOperation, RemindTextColor or the main-window bounds change silently. No setter
 * validates its input, so the code ranges and formats listed in the member comments are not
 * enforced here.
 */
using System;
using GalaSoft.MvvmLight;

namespace ALMEVIA.PC.Models
{
    /// <summary>
    /// [用户模型]
    /// </summary>
    public class User
    {
        /// <summary>
        /// [用户信息模型]
        /// </summary>
        public class UserInfo : ObservableObject
        {
            /// <summary>
            /// 用户ID
            /// </summary>
            public int UserId { get; set; }
            /// <summary>
            /// 账号
            /// </summary>
            public string Account { get; set; }
            /// <summary>
            /// 昵称
            /// </summary>
            public string Nick { get; set; }

            /// <summary>
            /// Avatar is the only notifying string in UserInfo. UserId, Account, Nick and the
            /// contact and binding-status fields are auto properties.
            /// </summary>
            private string _avatar;
            /// <summary>
            /// 头像
            /// </summary>
            public string Avatar
            {
                // This setter is written before the getter, which has no effect. The value is
                // stored and the change raised unconditionally, even if the same string is
                // assigned again.
                set
                {
                    this._avatar = value;
                    this.RaisePropertyChanged(() => this.Avatar);
                }
                get
                {
                    return _avatar;
                }
            }
            /// <summary>
            ///手机号(第一联系号码)
            /// </summary>
            public string Mobile { get; set; }
            /// <summary>
            /// 手机号（第一联系号码）认证状态
            /// </summary>
            public int MobileBindStatus { get; set; }
            /// <summary>
            /// 邮箱
            /// </summary>
            public string Email { get; set; }
            /// <summary>
            /// 邮箱认证状态
            /// </summary>
            public int EmailBindStatus { get; set; }
            /// <summary>
            /// 微信号
            /// </summary>
            public string WeChat { get; set; }
            /// <summary>
            /// 微信号认证状态
            /// </summary>
            public int WeChatBindStatus { get; set; }
            /// <summary>
            /// 微信提醒
            /// </summary>
            private bool _isOpenWeChatReminder;

            /// <summary>
            /// The summary sits on the private field above, not on this property, so documentation
            /// tools attach it to the field.
            /// </summary>
            public bool IsOpenWeChatReminder
            {
                get { return _isOpenWeChatReminder; }
                set
                {
                    this._isOpenWeChatReminder = value;
                    this.RaisePropertyChanged(() => this.IsOpenWeChatReminder);
                }
            }

            /// <summary>
            /// 锁屏密码(MD5加密传输)
            /// </summary>
            public string LockScreenPassword { get; set; }
            /// <summary>
            /// 是否使用默认锁屏密码(数字九宫格密码存储,初始值：66666)
            /// </summary>
            public bool IsDefaultLockScreen { get; set; }

            /// <summary>
            /// The QQ and WeChat flags are separate. Nothing here keeps them in step with each
            /// other or with WeChatBindStatus.
            /// </summary>
            private bool _isOAuthQQ;
            /// <summary>
            /// 是否绑定QQ第三方授权
            /// </summary>
            public bool IsOAuthQQ
            {
                get { return _isOAuthQQ; }
                set
                {
                    this._isOAuthQQ = value;
                    this.RaisePropertyChanged(() => this.IsOAuthQQ);
                }
            }

            private bool _isOAuthWeChat;

            /// <summary>
            /// 是否绑定WeChat授权
            /// </summary>
            public bool IsOAuthWeChat
            {
                get
                {
                    return _isOAuthWeChat;
                }
                set
                {
                    _isOAuthWeChat = value;
                    // This notifies after storing, like the QQ flag above, so a toggle bound to
                    // either property reflects the new state.
                    this.RaisePropertyChanged(() => this.IsOAuthWeChat);
                }
            }

            /// <summary>
            /// 同步选项
            /// </summary> 
            public string SyncSettings { set; get; }

            /// <summary>
            /// 数据版本号
            /// </summary>
            public string Version { get; set; }

            /// <summary>
            /// 关闭警告框时间
            /// </summary>
            public string CloseWarningBoxTime { set; get; }

            /// <summary>
            /// 密码是否为空
            /// </summary>
            public bool IsEmptyPassword { set; get; }

            /// <summary>
            /// Holds the lock-screen style as an int code. LockScreenPassword and
            /// IsDefaultLockScreen are plain properties, so changing this type neither resets nor
            /// notifies them.
            /// </summary>
            private int _lockScreenType;
            /// <summary>
            /// 锁屏类型 0数系统库八位数密码 1数字九宫格密码
            /// </summary>
            public int LockScreenType
            {
                get { return _lockScreenType; }
                set
                {
                    this._lockScreenType = value;
                    this.RaisePropertyChanged(() => this.LockScreenType);
                }
            }
        }

        /// <summary>
        /// [系统设置信息模型]
        /// </summary>
        public class SysSetInfo : ObservableObject
        {
            /// <summary>
            /// 窗口置顶
            /// </summary>
            private bool _windowTop;

            /// <summary>
            /// Each toggle in SysSetInfo follows the same pattern: a private field carrying the doc
            /// comment, and a property whose setter stores the value and then raises
            /// PropertyChanged.
            /// </summary>
            public bool WindowTop
            {
                get { return _windowTop; }
                set
                {
                    _windowTop = value;
                    this.RaisePropertyChanged(() => this.WindowTop);
                }
            }

            /// <summary>
            /// 开机自动启动软件
            /// </summary>
            private bool _autoStart;

            /// <summary>
            /// This class only stores and notifies the flag; setting it here does not by itself
            /// register anything with the system.
            /// </summary>
            public bool AutoStart
            {
                get { return _autoStart; }
                set
                {
                    _autoStart = value;
                    this.RaisePropertyChanged(() => this.AutoStart);
                }
            }

            /// <summary>
            /// 强制提醒置顶
            /// </summary>
            private bool _remindTop;

            public bool RemindTop
            {
                get { return _remindTop; }
                set
                {
                    _remindTop = value;
                    this.RaisePropertyChanged(() => this.RemindTop);
                }
            }

            /// <summary>
            /// 桌面上 保持便签隐藏时的显示与关闭
            /// </summary>
            private bool _desktopKeep;

            public bool DesktopKeep
            {
                get { return _desktopKeep; }
                set
                {
                    _desktopKeep = value;
                    this.RaisePropertyChanged(() => this.DesktopKeep);
                }
            }


            /// <summary>
            /// 便签中超链接识别
            /// </summary>
            private bool _hyperlinkDistinguish;

            public bool HyperlinkDistinguish
            {
                get { return _hyperlinkDistinguish; }
                set
                {
                    _hyperlinkDistinguish = value;
                    this.RaisePropertyChanged(() => this.HyperlinkDistinguish);
                }
            }

            /// <summary>
            /// 快捷键操作 0取消 1锁定
            /// </summary>
            public int ShortcutOperation { get; set; }


            /// <summary>
            /// 提示设置
            /// </summary>
            private string _remindTypes;

            /// <summary>
            /// A single string. Nothing in this class splits, parses or checks it.
            /// </summary>
            public string RemindTypes
            {
                get { return _remindTypes; }
                set
                {
                    _remindTypes = value;
                    this.RaisePropertyChanged(() => this.RemindTypes);
                }
            }

            /// <summary>
            /// 提示保持时间
            /// </summary>
            private int _remindKeepSecond;

            /// <summary>
            /// The number of seconds is not range-checked; zero or a negative number is stored as
            /// given.
            /// </summary>
            public int RemindKeepSecond
            {
                get { return _remindKeepSecond; }
                set
                {
                    _remindKeepSecond = value;
                    this.RaisePropertyChanged(() => this.RemindKeepSecond);
                }
            }

            /// <summary>
            /// 提示文字颜色
            /// </summary>
            public string RemindTextColor { get; set; }

            /// <summary>
            /// 提示声音保持时间
            /// </summary>
            private int _remindSoundKeepSecond;

            public int RemindSoundKeepSecond
            {
                get { return _remindSoundKeepSecond; }
                set
                {
                    _remindSoundKeepSecond = value;
                    this.RaisePropertyChanged(() => this.RemindSoundKeepSecond);
                }
            }

            /// <summary>
            /// 提示声音音量
            /// </summary>
            private int _remindSoundVolume;

            /// <summary>
            /// The volume is an int with no clamping. Any scale is up to whoever reads it.
            /// </summary>
            public int RemindSoundVolume
            {
                get { return _remindSoundVolume; }
                set
                {
                    _remindSoundVolume = value;
                    this.RaisePropertyChanged(() => this.RemindSoundVolume);
                }
            }

            /// <summary>
            /// 提示声音名称
            /// </summary>
            private string _remindSoundName;

            public string RemindSoundName
            {
                get { return _remindSoundName; }
                set
                {
                    _remindSoundName = value;
                    this.RaisePropertyChanged(() => this.RemindSoundName);
                }
            }

            /// <summary>
            /// 提示声音路径
            /// </summary>
            private string _remindSoundPath;

            /// <summary>
            /// Name and path are independent properties, so setting one does not update the other.
            /// </summary>
            public string RemindSoundPath
            {
                get { return _remindSoundPath; }
                set
                {
                    _remindSoundPath = value;
                    this.RaisePropertyChanged(() => this.RemindSoundPath);
                }
            }

            /// <summary>
            /// 便签内容显示大小
            /// </summary>
            private int _contentFontSize;

            /// <summary>
            /// Stored as an int that stays 0 until assigned; no minimum size is applied here.
            /// </summary>
            public int ContentFontSize
            {
                get { return _contentFontSize; }
                set
                {
                    _contentFontSize = value;
                    this.RaisePropertyChanged(() => this.ContentFontSize);
                }
            }

            /// <summary>
            /// 定时推送便签活动信息 便签信息类型的DIC的Key集合(分隔符|)
            /// </summary>
            private string _timerPushCTypes;

            /// <summary>
            /// For example, keys 1, 3 and 5 would be written as "1|3|5" using the separator the
            /// field comment names. The class stores the string as a whole and never splits it.
            /// </summary>
            public string TimerPushCTypes
            {
                get { return _timerPushCTypes; }
                set
                {
                    _timerPushCTypes = value;
                    this.RaisePropertyChanged(() => this.TimerPushCTypes);
                }
            }

            /// <summary>
            ///定时推送便签活动信息 接收方法标题格式的Email邮箱地址
            /// </summary>
            private string _timerPushEmail;

            public string TimerPushEmail
            {
                get { return _timerPushEmail; }
                set
                {
                    _timerPushEmail = value;
                    this.RaisePropertyChanged(() => this.TimerPushEmail);
                }
            }

            /// <summary>
            ///定时推送便签活动信息 副送周期类型（1每天 3每周 5每月）
            /// </summary>
            private int _timerPushCycle;

            /// <summary>
            /// The cycle code and TimerPushCycleTime are stored independently. Nothing here checks
            /// that the time string has the format the chosen cycle expects.
            /// </summary>
            public int TimerPushCycle
            {
                get { return _timerPushCycle; }
                set
                {
                    _timerPushCycle = value;
                    this.RaisePropertyChanged(() => this.TimerPushCycle);
                }
            }

            /// <summary>
            ///定时推送便签活动信息 触发周期具体时间  时分(1400)  星期几(|1|2|3|4|5|6|7)  日期(|1|2|3........28|29|30|31)
            /// </summary>
            private string _timerPushCycleTime;

            /// <summary>
            /// In the weekday form, "|1|3|5" has a leading separator, so splitting it on '|' gives
            /// an empty first item before 1, 3 and 5. Any reader has to skip that item.
            /// </summary>
            public string TimerPushCycleTime
            {
                get { return _timerPushCycleTime; }
                set
                {
                    _timerPushCycleTime = value;
                    this.RaisePropertyChanged(() => this.TimerPushCycleTime);
                }
            }

            /// <summary>
            /// 重要便签提醒间隔（10分、20分）
            /// </summary>
            private int _importantRemindInterval;


            /// <summary>
            /// This interval and WifiSilenceRemindInterval are ints that stay 0 until assigned. A 0
            /// interval is stored without complaint.
            /// </summary>
            public int ImportantRemindInterval
            {
                get { return _importantRemindInterval; }
                set
                {
                    _importantRemindInterval = value;
                    this.RaisePropertyChanged(() => this.ImportantRemindInterval);
                }
            }

            /// <summary>
            ///  Wifi连接静默提醒间隔（10分、20分）
            /// </summary>
            private int _wifiSilenceRemindInterval;

            public int WifiSilenceRemindInterval
            {
                get { return _wifiSilenceRemindInterval; }
                set
                {
                    _wifiSilenceRemindInterval = value;
                    this.RaisePropertyChanged(() => this.WifiSilenceRemindInterval);
                }
            }

            /// <summary>
            ///便签添加位置 0默认 1顶部 2底部
            /// </summary>
            private int _noteAddPositionType;

            /// <summary>
            /// Codes 0 to 2 are not enforced; any int is stored and notified.
            /// </summary>
            public int NoteAddPositionType
            {
                get { return _noteAddPositionType; }
                set
                {
                    _noteAddPositionType = value;
                    this.RaisePropertyChanged(() => this.NoteAddPositionType);
                }
            }

            /// <summary>
            /// 便签完成操作 0默认 1删除
            /// </summary>
            private int _noteCompleteActionType;

            /// <summary>
            /// A plain int code like NoteAddPositionType; the setter neither checks nor maps it.
            /// </summary>
            public int NoteCompleteActionType
            {
                get { return _noteCompleteActionType; }
                set
                {
                    _noteCompleteActionType = value;
                    this.RaisePropertyChanged(() => this.NoteCompleteActionType);
                }
            }

            private string _newSkinColor;

            /// <summary>
            /// The setter passes the lambda without "this.", which resolves to the same property
            /// name as the other setters.
            /// </summary>
            public string NewSkinColor
            {
                get
                {
                    return _newSkinColor;
                }
                set
                {
                    _newSkinColor = value;
                    this.RaisePropertyChanged(() => NewSkinColor);
                }
            }
        }

        /// <summary>
        /// [用户本地配置模型]
        /// </summary>
        public class UserLocalConfigInfo : ObservableObject
        {
            /// <summary>
            /// 上次选中的分类ID
            /// </summary>
            public String LastSelectClassId { get; set; }


            /// <summary>
            /// LastSelectClassId just above is an auto property, so changing the selected class
            /// raises no notification. The flags from here on do notify.
            /// </summary>
            private bool _isShortcutOpen;
            /// <summary>
            /// 快捷键是否开启
            /// </summary>
            public bool IsShortcutOpen
            {
                get { return _isShortcutOpen; }
                set
                {
                    _isShortcutOpen = value;
                    this.RaisePropertyChanged(() => this.IsShortcutOpen);
                }
            }

            private bool _isShowTwoHalf;
            /// <summary>
            /// 是否显示分屏界面模式
            /// </summary>
            public bool IsShowTwoHalf
            {
                get { return _isShowTwoHalf; }
                set
                {
                    _isShowTwoHalf = value;
                    this.RaisePropertyChanged(() => this.IsShowTwoHalf);
                }
            }

            private bool _isOpenClassAnimation;

            /// <summary>
            /// 是否开启分类切换动画
            /// </summary>
            public bool IsOpenClassAnimation
            {
                get { return _isOpenClassAnimation; }
                set
                {
                    _isOpenClassAnimation = value;
                    this.RaisePropertyChanged(() => this.IsOpenClassAnimation);
                }
            }

            /// <summary>
            /// The codes 0, 1 and 2 are not validated.
            /// </summary>
            private int _classWidthType;

            /// <summary>
            /// 分类宽度 0默认 1全屏 2半屏
            /// </summary>
            public int ClassWidthType
            {
                get { return _classWidthType; }
                set
                {
                    _classWidthType = value;
                    this.RaisePropertyChanged(() => this.ClassWidthType);
                }
            }

            /// <summary>
            /// 窗口缩放比例
            /// </summary>
            private double _screenScale;

            /// <summary>
            /// A double scale factor that stays 0 until assigned. Nothing here substitutes 1.0 for
            /// an unset value.
            /// </summary>
            public double ScreenScale
            {
                get { return _screenScale; }
                set
                {
                    _screenScale = value;
                    this.RaisePropertyChanged(() => this.ScreenScale);
                }
            }

            /// <summary>
            /// 关闭主窗按钮行为 0最小化 1直接关闭
            /// </summary>
            public int CloseWinBtnActionType { get; set; }

            /// <summary>
            /// Also 0.0 by default; the setter does not clamp the value to any range.
            /// </summary>
            private double _skinOpacity;
            /// <summary>
            /// 皮肤透明度
            /// </summary>
            public double SkinOpacity
            {
                get
                {
                    return _skinOpacity;
                }
                set
                {
                    this._skinOpacity = value;
                    this.RaisePropertyChanged(() => this.SkinOpacity);
                }
            }
            /// <summary>
            /// 上次同步时间
            /// </summary>
            public String LastSyncDate { get; set; }

            /// <summary>
            /// This flag notifies, but CloseWinBtnActionType above and the
            /// MainWindowLeft/Top/Height/Width values below are plain properties that stay 0 until
            /// assigned and raise no event.
            /// </summary>
            private bool _showInTaskbar;
            /// <summary>
            /// 软件是否在任务栏运行
            /// </summary>
            public bool ShowInTaskbar
            {
                get { return _showInTaskbar; }
                set
                {
                    _showInTaskbar = value;
                    this.RaisePropertyChanged(() => this.ShowInTaskbar);
                }
            }

            /// <summary>
            /// 主窗口左距离屏幕左侧距离
            /// </summary>
            public Double MainWindowLeft { get; set; }

            /// <summary>
            /// 主窗口上距离屏幕上边距离
            /// </summary>
            public Double MainWindowTop { get; set; }
            /// <summary>
            /// 主窗口Height
            /// </summary>
            public Double MainWindowHeight { get; set; }
            /// <summary>
            /// 主窗口Width
            /// </summary>
            public Double MainWindowWidth { get; set; }

        }
    }
}
