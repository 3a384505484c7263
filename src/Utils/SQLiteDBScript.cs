/*
 * Builds the SQL that creates the application's two kinds of SQLite database. One is the system
 * database, with login records and a single proxy-settings row. The other is a per-user database
 * with profile, settings, note, reminder, log and team tables. Each method returns one string of
 * semicolon-separated CREATE TABLE and INSERT statements that must run in order, so each table
 * exists before its seed INSERT. Fragments are joined without line breaks and rely on their own
 * leading or trailing spaces to stay apart. Column types follow SQLite affinity rules, so VARCHAR,
 * DOUBLE and DATETIME give TEXT, REAL and NUMERIC storage rather than enforced types.
 */
using System;
using System.Data.SQLite;
using System.Text;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 数据库表结构说明： 
    /// </summary>
    public class SQLiteDBScript
    {

        /// <summary>
        /// 获到系统数据库初始化的脚本
        /// </summary>
        /// <returns></returns>
        public static string GetSysDBInitTableScript()
        {
            // System database script: LoginInfo first, then ProxyInfo with its one default row.
            StringBuilder sb = new StringBuilder();
            //登录信息表
            sb.Append("CREATE TABLE LoginInfo (");
            // AUTOINCREMENT on this INTEGER PRIMARY KEY makes SQLite hand out ever-increasing Ids
            // that are not reused after deletes. The next two fragments continue the same column
            // definition.
            sb.Append("    Id            INTEGER  PRIMARY KEY AUTOINCREMENT");
            sb.Append("                           UNIQUE");
            sb.Append("                           NOT NULL,");
            sb.Append("    UserId        INTEGER,");
            sb.Append("    UserAccount   VARCHAR,");
            sb.Append("    UserName      VARCHAR,");
            sb.Append("    AccessToken   VARCHAR,");
            sb.Append("    IsAutoLogin   INTEGER  DEFAULT (0),");
            sb.Append("    IsRememberPwd INTEGER  DEFAULT (0),");
            // When an insert leaves CreateTime out, SQLite stores the local time as text shaped
            // like "YYYY-MM-DD HH:MM:SS".
            sb.Append("    CreateTime    DATETIME DEFAULT (datetime(CURRENT_TIMESTAMP, 'localtime') ), ");
            sb.Append("    UserAvatar    VARCHAR, ");
            // The last column has no trailing comma, so adding a column after it means adding a
            // comma here.
            sb.Append("    UserPassword    VARCHAR ");
            sb.Append(");");
            //代理配置表
            sb.Append("CREATE TABLE ProxyInfo (");
            sb.Append("    ProxyType INT,");
            sb.Append("    Host      VARCHAR,");
            sb.Append("    Port      VARCHAR,");
            sb.Append("    UserName  VARCHAR,");
            sb.Append("    Password  VARCHAR ");
            sb.Append(");");
            sb.Append("INSERT INTO ProxyInfo ");
            sb.Append("(ProxyType,Host,Port,UserName,Password ) ");
            sb.Append("VALUES");
            sb.Append("(0,'','','',''); ");
            return sb.ToString();
        }

        /// <summary>
        /// 获到用户数据库初始化的脚本
        /// </summary>
        /// <returns></returns>
        public static string GetUserDBInitTableScript()
        {
            // Per-user database script. InitDB runs it only for a newly created user file, so
            // tables added here reach only users whose file is created afterwards.
            StringBuilder sb = new StringBuilder();

            #region 创建当前登陆者的个人信息表

            sb.Append("CREATE TABLE UserInfo (");
            sb.Append("    Account              VARCHAR,");
            sb.Append("    Nick                 VARCHAR,");
            sb.Append("    Avatar               VARCHAR,");
            sb.Append("    Mobile               VARCHAR,");
            sb.Append("    MobileBindStatus     INTEGER DEFAULT (0),");
            sb.Append("    Email                VARCHAR,");
            sb.Append("    EmailBindStatus      INTEGER DEFAULT (0),");
            sb.Append("    WeChat               VARCHAR,");
            sb.Append("    WeChatBindStatus     INTEGER DEFAULT (0),");
            sb.Append("    IsOpenWeChatReminder INTEGER DEFAULT (0),");
            sb.Append("    LockScreenPassword   VARCHAR,");
            sb.Append("    IsDefaultLockScreen  INTEGER DEFAULT (0),");
            sb.Append("    IsOAuthQQ            INTEGER DEFAULT (0),");
            sb.Append("    IsOAuthWeChat        INTEGER,");
            sb.Append("    SyncSettings         VARCHAR,");
            // Version is VARCHAR with a numeric default, so under TEXT affinity a row inserted
            // without it stores the text "0".
            sb.Append("    Version              VARCHAR DEFAULT (0),");
            sb.Append("    CloseWarningBoxTime  VARCHAR,");
            sb.Append("    IsEmptyPassword      INTEGER DEFAULT (0),");
            // Last column of UserInfo, so it carries no comma.
            sb.Append("    LockScreenType       INTEGER DEFAULT (0) ");
            sb.Append(");");
            #endregion

            #region 创建当前登陆者的系统设置表
            sb.Append("CREATE TABLE UserSetInfo (");
            sb.Append("    WindowTop                 INTEGER DEFAULT (0),");
            sb.Append("    AutoStart                 INTEGER DEFAULT (0),");
            sb.Append("    RemindTop                 INTEGER DEFAULT (0),");
            sb.Append("    DesktopKeep               INTEGER DEFAULT (0),");
            sb.Append("    HyperlinkDistinguish      INTEGER DEFAULT (0),");
            sb.Append("    ShortcutOperation         INTEGER DEFAULT (0),");
            sb.Append("    RemindTypes               VARCHAR,");
            sb.Append("    RemindKeepSecond          INTEGER DEFAULT (0),");
            sb.Append("    RemindTextColor           VARCHAR,");
            sb.Append("    RemindSoundKeepSecond     INTEGER,");
            sb.Append("    RemindSoundVolume         INTEGER,");
            sb.Append("    RemindSoundName           VARCHAR,");
            sb.Append("    RemindSoundPath           VARCHAR,");
            sb.Append("    NewSkinColor              VARCHAR,");
            sb.Append("    ContentFontSize           INTEGER,");
            sb.Append("    TimerPushCTypes           VARCHAR,");
            sb.Append("    TimerPushEmail            VARCHAR,");
            sb.Append("    TimerPushCycle            INTEGER,");
            sb.Append("    TimerPushCycleTime        VARCHAR,");
            sb.Append("    ImportantRemindInterval   INTEGER,");
            sb.Append("    WifiSilenceRemindInterval INTEGER,");
            sb.Append("    NoteAddPositionType       INTEGER,");
            sb.Append("    NoteCompleteActionType    INTEGER ");
            sb.Append(");");
            #endregion

            #region 创建用户的本地配置表

            // Holds one row of per-user window and layout settings, seeded by the INSERT that
            // follows.
            sb.Append("CREATE TABLE UserLocalConfigInfo (");
            sb.Append("     LastSelectClassId VARCHAR, ");
            sb.Append("     IsShortcutOpen    INT, ");
            sb.Append("     IsShowTwoHalf     INT, ");
            sb.Append("     IsOpenClassAnimation     INT, ");
            sb.Append("     ClassWidthType     INT, ");
            sb.Append("     CloseWinBtnActionType     INT, ");
            sb.Append("     ScreenScale     DOUBLE, ");
            sb.Append("     SkinOpacity     DOUBLE, ");
            sb.Append("     LastSyncDate     VARCHAR, ");
            sb.Append("     ShowInTaskbar     INT, ");
            sb.Append("     MainWindowLeft    DOUBLE, ");
            sb.Append("     MainWindowTop     DOUBLE, ");
            sb.Append("     MainWindowHeight     DOUBLE, ");
            sb.Append("     MainWindowWidth     DOUBLE ");
            sb.Append(");");
            sb.Append("INSERT INTO UserLocalConfigInfo ");
            // This column list must stay in step with the VALUES list below, at fourteen entries
            // each.
            sb.Append("(LastSelectClassId,IsShortcutOpen,IsShowTwoHalf,IsOpenClassAnimation,ClassWidthType,CloseWinBtnActionType,ScreenScale,SkinOpacity,LastSyncDate,ShowInTaskbar,MainWindowLeft,MainWindowTop,MainWindowHeight,MainWindowWidth ) ");
            sb.Append("VALUES");
            // The quoted '0' and '1' go into INT columns, where integer affinity stores them as 0
            // and 1. LastSyncDate gets the creation moment from DateTime.ToString() in the current
            // culture, so its text layout depends on machine settings. ScreenScale starts at 1 and
            // SkinOpacity at 0.5.
            sb.Append("('0','0','0','1','1','0',1,0.5 ,'" + DateTime.Now.ToString() + "',0,0,0,0,0 ); ");
            #endregion

            #region 创建便签类别表
            sb.Append("CREATE TABLE NoteClassInfo (");
            // ClassId is the key, so inserting a second category with the same id fails with a
            // constraint error.
            sb.Append("    ClassId   VARCHAR PRIMARY KEY,");
            sb.Append("    Name      VARCHAR,");
            sb.Append("    BackColor VARCHAR,");
            sb.Append("    Sort      INT,");
            sb.Append("    IsError      INT");
            sb.Append(");");
            #endregion

            #region 创建便签内容表
            // There is no primary key, so the schema allows two rows with the same CId. ClassId
            // has no foreign key, so SQLite does not check it against NoteClassInfo.
            sb.Append("CREATE TABLE NoteContentInfo (");
            sb.Append("    CId         VARCHAR,");
            sb.Append("    ClassId     VARCHAR,");
            sb.Append("    Content     TEXT,");
            sb.Append("    IsRemind    INT,");
            sb.Append("    LineFeed    INT,");
            sb.Append("    NextId      VARCHAR,");
            sb.Append("    IsCompleted INT,");
            sb.Append("    FontColor   VARCHAR,");
            sb.Append("    Sort   INT,");
            sb.Append("    IsSync      INT,");
            sb.Append("    IsError     INT");
            sb.Append(");");
            #endregion

            #region 创建便签提醒表
            // Reminder rows repeat a note's CId and ClassId. The DATETIME columns have NUMERIC
            // affinity, so date text that does not read as a number is stored as given.
            sb.Append("CREATE TABLE NoteContentRemindInfo (");
            sb.Append("    CId                 VARCHAR,");
            sb.Append("    ClassId             VARCHAR,");
            sb.Append("    RemindDateType      INT,");
            sb.Append("    RemindDateTime      DATETIME,");
            sb.Append("    RemindRealDateTime  DATETIME,");
            sb.Append("    RemindCycleType     INT,");
            sb.Append("    RemindCycleInterval INT,");
            sb.Append("    RemindCycleSpecific VARCHAR,");
            sb.Append("    RemindEndTime       DATETIME,");
            sb.Append("    ConnectWifiIds      VARCHAR,");
            sb.Append("    ConnectWifiType     INT,");
            sb.Append("    RemindRType         INT,");
            sb.Append("    RemindWifiStatus    INT,");
            sb.Append("    RemindWifiDateTime  DATETIME,");
            sb.Append("    RemindDelayTime     DATETIME");
            sb.Append(");");
            #endregion

            #region 创建变更历史记录表
            sb.Append("CREATE TABLE LogTimeAxisInfo (");
            // INTEGER PRIMARY KEY without AUTOINCREMENT is the rowid itself. An insert that leaves
            // Id out gets the largest current Id plus one, so an Id can come back after the
            // highest row is deleted.
            sb.Append("    Id         INTEGER PRIMARY KEY,");
            sb.Append("    TId        VARCHAR,");
            sb.Append("    CId        VARCHAR,");
            sb.Append("    TerminalId INT,");
            sb.Append("    Terminal   VARCHAR,");
            sb.Append("    ClassId    VARCHAR,");
            sb.Append("    ClassName  VARCHAR,");
            sb.Append("    ActionType INT,");
            sb.Append("    Content    VARCHAR,");
            sb.Append("    Difference VARCHAR,");
            sb.Append("    CreateTime VARCHAR");
            sb.Append(");");
            #endregion

            #region 创建已完成记录表
            // Same columns as LogTimeAxisInfo, except that ActionType and Difference are replaced
            // by CompletedTime and FontColor.
            sb.Append("CREATE TABLE LogCompletedInfo (");
            sb.Append("    Id         INTEGER PRIMARY KEY,");
            sb.Append("    TId        VARCHAR,");
            sb.Append("    CId        VARCHAR,");
            sb.Append("    TerminalId INT,");
            sb.Append("    Terminal   VARCHAR,");
            sb.Append("    ClassId    VARCHAR,");
            sb.Append("    ClassName  VARCHAR,");
            sb.Append("    Content    VARCHAR,");
            sb.Append("    CompletedTime VARCHAR,");
            sb.Append("    FontColor VARCHAR");
            sb.Append(");");
            #endregion

            #region 团队表
            // TeamId is the key, giving one row per team. NoteAddPositionType and
            // NoteCompleteActionType reuse the column names of UserSetInfo and are stored here per
            // team.
            sb.Append("CREATE TABLE TeamDetailInfo (");
            sb.Append("    TeamId                 VARCHAR  PRIMARY KEY,");
            sb.Append("    VipLevel               INT,");
            sb.Append("    ShortName              VARCHAR,");
            sb.Append("    Name                   VARCHAR,");
            sb.Append("    Describe               VARCHAR,");
            sb.Append("    Logo                   VARCHAR,");
            sb.Append("    UserCountLimit         INT,");
            sb.Append("    UserFreeCount          INT,");
            sb.Append("    UserCount              INT,");
            sb.Append("    UserOnLineCount        INT,");
            sb.Append("    UserJoinType           INT,");
            sb.Append("    IsShowClass            INT,");
            sb.Append("    MyUserRealName            VARCHAR,");
            sb.Append("    MyUserJob                VARCHAR,");
            sb.Append("    MyRoleType             INT,");
            sb.Append("    MyRoleName            VARCHAR,");
            sb.Append("    MyUserState            INT,");
            sb.Append("    Status                 INT,");
            sb.Append("    Version                VARCHAR,");
            sb.Append("    CreateTime             DATETIME,");
            sb.Append("    CreateUserId           INT,");
            sb.Append("    CreateUserName         VARCHAR,");
            sb.Append("    CreateUserMobile       VARCHAR,");
            sb.Append("    QRCodeUrl              VARCHAR,");
            sb.Append("    MyPermissionsStr          VARCHAR,");
            sb.Append("    NoteStatus          INT,");
            sb.Append("    NoteAddPositionType    INT,");
            sb.Append("    NoteCompleteActionType INT,");
            sb.Append("    UserConsumeCount       INT,");
            sb.Append("    TeamPoint              INT,");
            sb.Append("    SMSPoint               INT,");
            sb.Append("    PointInvoiceMoney      DOUBLE,");
            sb.Append("    SMSInvoiceMoney        DOUBLE,");
            sb.Append("    IsOpenQRJoin           INT,");
            sb.Append("    TeamSort           INT");
            sb.Append(");");
            #endregion
            // Only returns the script; nothing runs until a caller passes it to Execute.
            return sb.ToString();
        }


    }
}
