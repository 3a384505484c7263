/*
 * Maps a reminder sound's display name to its file name with extension, and to a relative path
 * under sound/sys.
 */
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.Utils
{
    public class RemindHelp
    {
        /// <summary>
        /// Example: "门铃声音1" gives "sound/sys/门铃声音1.mp3"; the path is relative and uses forward
        /// slashes.
        /// </summary>
        public static string RemindSoundLocalPath(string soundName)
        {
            var soundNameExt = RemindHelp.RemindSoundNameFull(soundName);
            return string.Format("sound/sys/{0}", soundNameExt);
        }

        /// <summary>
        /// Each listed name gets its own extension, .wav or .mp3; any other name, null included,
        /// falls back to 标准铃声1.wav.
        /// </summary>
        public static string RemindSoundNameFull(string soundName)
        {
            string soundNameExt = "标准铃声1.wav";
            if (soundName == "标准铃声1")
                soundNameExt = "标准铃声1.wav";
            else if (soundName == "标准铃声2")
                soundNameExt = "标准铃声2.wav";
            else if (soundName == "机场提示音")
                soundNameExt = "机场提示音.wav";
            else if (soundName == "门铃声音1")
                soundNameExt = "门铃声音1.mp3";
            else if (soundName == "门铃声音2")
                soundNameExt = "门铃声音2.mp3";
            else if (soundName == "门铃声音3")
                soundNameExt = "门铃声音3.wav";
            else if (soundName == "人声提示1")
                soundNameExt = "人声提示1.mp3";
            else if (soundName == "人声提示2")
                soundNameExt = "人声提示2.wav";
            else if (soundName == "音乐铃声1")
                soundNameExt = "音乐铃声1.mp3";
            else if (soundName == "音乐铃声2")
                soundNameExt = "音乐铃声2.wav";
            else if (soundName == "音乐铃声3")
                soundNameExt = "音乐铃声3.mp3";
            else
                soundNameExt = "标准铃声1.wav";
            return soundNameExt;
        }
    }
}
