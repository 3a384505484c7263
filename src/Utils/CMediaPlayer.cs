/*
 * Plays reminder sounds on the shared GlobalInfo.GMediaPlayer. When keepSecond is above 0, Replay
 * rewinds and restarts the sound on every MediaEnded until a timer of that length calls stop.
 */
using System;
using System.Windows.Threading;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 提醒声音播放：keepSecond大于0时循环播放该秒数，否则播放一遍
    /// </summary>
    public static class CMediaPlayer
    {
        private static readonly DispatcherTimer StopTimer = new DispatcherTimer();

        static CMediaPlayer()
        {
            // stop also halts the timer, so it ticks once per play: a 2-second sound with
            // keepSecond 5 is cut off partway through its third run.
            StopTimer.Tick += (s, e) => stop();
        }

        public static void play(string path, double volume, int keepSecond)
        {
            // Stopping first unhooks Replay and the old timer, so repeated calls never stack
            // handlers.
            stop();
            GlobalInfo.GMediaPlayer.Open(new Uri(path, UriKind.RelativeOrAbsolute));
            GlobalInfo.GMediaPlayer.Volume = volume;
            if (keepSecond > 0)
            {
                GlobalInfo.GMediaPlayer.MediaEnded += Replay;
                StopTimer.Interval = TimeSpan.FromSeconds(keepSecond);
                StopTimer.Start();
            }
            GlobalInfo.GMediaPlayer.Play();
        }

        public static void stop()
        {
            StopTimer.Stop();
            GlobalInfo.GMediaPlayer.MediaEnded -= Replay;
            GlobalInfo.GMediaPlayer.Stop();
        }

        private static void Replay(object sender, EventArgs e)
        {
            GlobalInfo.GMediaPlayer.Position = TimeSpan.Zero;
            GlobalInfo.GMediaPlayer.Play();
        }
    }
}
