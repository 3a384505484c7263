/*
 * Each call appends one line, holding the time, the bracketed title and the message, to the file
 * named by the current local yyyy-MM-dd, and creates the folder when it is missing.
 */
using System;
using System.IO;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 错误日志：按天写入程序目录下的Log文件夹
    /// </summary>
    public static class LogHelp
    {
        public static void Error(string title, string msg)
        {
            // Any failure while writing is swallowed, so logging never throws into its caller.
            try
            {
                var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), string.Format("{0:HH:mm:ss} [{1}] {2}{3}", DateTime.Now, title, msg, Environment.NewLine));
            }
            catch
            {
            }
        }
    }
}
