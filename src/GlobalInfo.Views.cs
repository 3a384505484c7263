/*
 * Holds application-wide state: the sync timer, the media player shared by reminder sounds, and
 * references to the main and secondary windows and pages, each null until some code assigns it.
 * TeamBigWindowShow keeps at most one big window per team id in a dictionary, reusing an existing
 * one, and then sends it a message to show team info.
 */
using ALMEVIA.PC.Views.Feedback;
using ALMEVIA.PC.Views.Main;
using ALMEVIA.PC.Views.Settings;
using ALMEVIA.PC.Views.Team;
using System.Windows.Media;
using System.Windows.Threading;
using System.Collections.Generic;

namespace ALMEVIA.PC
{
    public static partial class GlobalInfo
    {
        /// <summary>
        /// 同步数据定时器
        /// </summary>
        public static DispatcherTimer SyncGetTimer = null;

        /// <summary>
        /// Shared with CMediaPlayer, whose play stops this player first, so a new reminder sound
        /// cuts off the one before.
        /// </summary>
        public static MediaPlayer GMediaPlayer = new MediaPlayer();

        #region 全局窗体和页面求情

        public static MainWindow MainWindow = null;

        public static SettingsWindow SettingsWindow = null;

        public static SkinWindow SkinWindow = null;

        public static MainPage MainPage = null;

        public static LockPage LockPage = null;
        #endregion 全局窗体和页面求情

        #region 派生窗体
        /// <summary>
        /// 问题  建议窗体
        /// </summary>
        public static FeedbackWindow FeedbackWindow = null;
        /// <summary>
        /// 我的团队
        /// </summary>
        public static MyTeamsWindow MyTeamsWindow = null;

        public static TeamSingleLogWindow TeamSingleLogWindow = null;

        /// <summary>
        /// 团队大窗口
        /// </summary>
        public static Dictionary<int, TeamBigWindow> TeamBigWindowDic = new Dictionary<int, TeamBigWindow>();

        /// <summary>
        /// 打开团队窗口
        /// </summary>
        /// <param name="teamId"></param>
        public static void TeamBigWindowShow(int teamId)
        {
            // An id that maps to null is handled like a missing id and gets a new window; entries
            // are only added or replaced here.
            if (TeamBigWindowDic.ContainsKey(teamId) && TeamBigWindowDic[teamId]!= null)
            {
                TeamBigWindowDic[teamId].Activate();
            }
            else
            {
                TeamBigWindowDic[teamId] = new TeamBigWindow(teamId);
                TeamBigWindowDic[teamId].Show();
            }
            // Sent on both paths, so a reused window also receives the "TeamInfo" page request;
            // the token is built from the team id.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send("TeamInfo", Utils.VMMessageToken.Team_TeamBigPageChange(teamId));
        }
        #endregion 派生窗体
    }
}
