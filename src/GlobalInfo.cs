/*
 * Process-wide static state shared across the client. It holds version information read from the
 * executing assembly, the logged-in user's identity and token, and the system and user SQLite
 * handles. It also holds proxy settings, note and team display values, and temporary data kept for
 * windows and reminders. Apart from the private version field, every member is a public static
 * field, so any code can read or replace it at any time.
 */
using static ALMEVIA.PC.APIServices.ApiModel.Note;
using static ALMEVIA.PC.APIServices.ApiModel.Team;
using ALMEVIA.PC.Models.Common;
using ContentRemindInfo = ALMEVIA.PC.Models.Note.ContentRemindInfo;
using static ALMEVIA.PC.Models.Note;
using ALMEVIA.PC.Utils;
using System.Collections.Generic;
using System.Reflection;

namespace ALMEVIA.PC
{
    public static partial class GlobalInfo
    {
        #region 客户端信息

        /// <summary>
        /// 客户端当前版本
        /// </summary>
        private static System.Version _clientVersion = Assembly.GetExecutingAssembly().GetName().Version;
        /// <summary>
        /// Executable names are file names only, with no directory part.
        /// </summary>
        public static string UpdateExeName = "ALMEVIA.AutoUpdater.exe";
        public static string Net45RuntimeExeName = "ALMEVIA.45.exe";
        public static string ClientVersion = $"{_clientVersion.Major}.{_clientVersion.Minor}.{_clientVersion.Build}";
        #endregion 客户端信息

        #region 注册及登录信息
        /// <summary>
        /// 用户Id
        /// </summary>
        public static int UserId = 0;
        /// <summary>
        /// 用户key
        /// </summary>
        public static string UserKey = "";
        /// <summary>
        /// 访问口令
        /// </summary>
        public static string AccessToken = "";
        /// <summary>
        /// 系统DB
        /// </summary>
        public static SQLiteHelp SysDB = new SQLiteHelp();
        /// <summary>
        /// 账户数据库
        /// </summary>
        public static SQLiteHelp UserDB = null;
        /// <summary>
        /// 代理数据
        /// </summary>
        public static ProxyInfo ProxyInfo = null;
        #endregion 注册及登录信息

        #region 笔记全局信息
        /// <summary>
        /// 笔记字体颜色
        /// </summary>
        public static string NoteFontColor = "#FFFDFDFD";

        /// <summary>
        /// 笔记字体点颜色
        /// </summary>
        public static string NoteFontDotDefaultColor = "#ffffff";

        /// <summary>
        /// 笔记红点提示颜色
        /// </summary>
        public static string NoteFontDotRedColor = "#ff0000";

        /// <summary>
        /// 设置新建笔记提醒信息
        /// </summary>
        public static ContentRemindInfo TempAddNoteRemindInfo = null;

        public static string NoteSearchKey = "";

        /// <summary>
        /// 用来判断是否需要刷新时间轴
        /// </summary>
        public static bool NoteTimeAxisIsReq = false;

        /// <summary>
        /// 用来判断是否刷新已完成
        /// </summary>
        public static bool NoteCompletedIsReq = false;

        /// <summary>
        /// 用来判断时间轴时间是否锁定
        /// </summary>
        public static bool IsLockTimeAxis = false;

        public static int NoteClassCount = 0;

        /// <summary>
        /// Starts as NaN, not zero. NaN compares unequal to everything, including itself, so checks
        /// for an unset width must use double.IsNaN.
        /// </summary>
        public static double NoteClassWidth = double.NaN;

        public static bool IsOpenClassAnimation = false;

        #endregion 笔记全局信息

        #region 团队全局信息
        /// <summary>
        /// A pack URI into this assembly's resources.
        /// </summary>
        public static string DefaultAvatar = "/ALMEVIA.PC;component/Themes/image/login/login_heads.png";

        public static string TeamDotBlueColor = "#5069d5";

        public static string TeamDotRedColor = "#ff0000";
        #endregion 团队全局信息

        #region 派生窗体
        public static double TempMainWindowTop = 0;//记录主窗口位置，用于拉取数据返回时主窗口可能移动
        public static double TempMainWindowLeft = 0;
        /// <summary>
        /// Lists of TeamUserInfo keyed by an int. The dictionary is created once and shared, so
        /// entries persist until removed.
        /// </summary>
        public static Dictionary<int, List<TeamUserInfo>> TempTeamUsers = new Dictionary<int, List<TeamUserInfo>>();
        public static NoteListInfo TempEditTeamNoteItemApiNoteInfo = null;
        #endregion 派生窗体

        /// <summary>
        /// Created empty at type initialization; it holds API ContentListTimeInfo items rather than
        /// the Models.Note types used above.
        /// </summary>
        public static List<APIServices.ApiModel.Note.ContentListTimeInfo> TempTeamRemindNoteList = new List<APIServices.ApiModel.Note.ContentListTimeInfo>();
    }
}
