/*
 * Converts a DateTime to whole Unix seconds; an Unspecified kind is taken as local time, and
 * fractional seconds are truncated toward zero.
 */
using System;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 时间戳
    /// </summary>
    public static class Date
    {
        /// <summary>
        /// 距1970-01-01 UTC的秒数
        /// </summary>
        public static long ToSecondsSinceEpoch(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
