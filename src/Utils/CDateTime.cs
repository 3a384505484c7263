/*
 * Writes dates as Chinese lunar calendar text through ChineseLunisolarCalendar and moves dates by
 * lunar months, years and days. The format helpers map numbers to characters from two fixed
 * arrays. LunarMonthName shifts month numbers after a leap month down by one, so a 13-month year
 * prints as twelve names plus one leap name.
 */
using System;
using System.Globalization;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// 农历日期
    /// </summary>
    public static class CDateTime
    {
        private static readonly string[] MonthNames = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        private static readonly string[] Numbers = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二" };
        private static readonly ChineseLunisolarCalendar Lunar = new ChineseLunisolarCalendar();

        /// <summary>
        /// 农历日：初一…三十
        /// </summary>
        public static string formatDay(int day)
        {
            // Multiples of ten are caught first because day % 10 - 1 would be -1 for them.
            if (day == 10) return "初十";
            if (day == 20) return "二十";
            if (day == 30) return "三十";
            // The tens digit picks the prefix: 5 gives 初五, 15 gives 十五, 21 gives 廿一; a day outside
            // 1 to 30 runs off the arrays and throws.
            return new[] { "初", "十", "廿" }[day / 10] + Numbers[day % 10 - 1];
        }

        /// <summary>
        /// 农历月：正月…腊月
        /// </summary>
        public static string formatMonth(int month)
        {
            return MonthNames[month - 1] + "月";
        }

        /// <summary>
        /// 公历月：一月…十二月
        /// </summary>
        public static string formatSolarMonth(int month)
        {
            return Numbers[month - 1] + "月";
        }

        /// <summary>
        /// 农历月名，闰月前加“闰”
        /// </summary>
        private static string LunarMonthName(DateTime date)
        {
            int month = Lunar.GetMonth(date);
            // GetLeapMonth gives the position the leap month takes in that year, or 0 when the
            // year has none.
            int leapMonth = Lunar.GetLeapMonth(Lunar.GetYear(date));
            // With leapMonth 5, month 5 prints 闰四月 and month 6 prints 五月, while months 1 to 4 keep
            // their numbers.
            if (leapMonth > 0 && month >= leapMonth)
            {
                return (month == leapMonth ? "闰" : "") + formatMonth(month - 1);
            }
            return formatMonth(month);
        }

        /// <summary>
        /// 公历转农历文字，如“2020年正月初五 09:07”
        /// </summary>
        public static string SolarToChineseLunisolarDate(DateTime date, bool showYear)
        {
            string str = LunarMonthName(date) + formatDay(Lunar.GetDayOfMonth(date)) + date.ToString(" HH:mm");
            // This is the lunar year, so a date before the lunar new year shows the previous
            // year's number.
            return showYear ? Lunar.GetYear(date) + "年" + str : str;
        }

        /// <summary>
        /// 日历格子的农历文字：初一显示月名，其余显示日
        /// </summary>
        public static string getMonOrDay(DateTime date)
        {
            int day = Lunar.GetDayOfMonth(date);
            return day == 1 ? LunarMonthName(date) : formatDay(day);
        }

        /// <summary>
        /// 同月的第几日，月份不够长时顺延到下月
        /// </summary>
        public static DateTime getSpecificDay(DateTime date, int day)
        {
            // Plain day arithmetic: asking for day 31 from the 10th of a 28-day month lands on the
            // 3rd of the next month.
            return date.AddDays(day - date.Day);
        }

        public static DateTime lunisolarAddMonths(DateTime date, int months, ChineseLunisolarCalendar calendar)
        {
            return calendar.AddMonths(date, months);
        }

        /// <summary>
        /// 加年；month大于0时移到该农历月（不计闰月）
        /// </summary>
        public static DateTime lunisolarAddYears(DateTime date, int years, ChineseLunisolarCalendar calendar, int month = 0)
        {
            DateTime result = calendar.AddYears(date, years);
            if (month <= 0) return result;
            int year = calendar.GetYear(result);
            int leapMonth = calendar.GetLeapMonth(year);
            // The requested month ignores leap months, and from the leap month on the calendar
            // index is one higher: with leapMonth 7, month 8 becomes index 9.
            int monthIndex = leapMonth > 0 && month >= leapMonth ? month + 1 : month;
            // Keeps the day of month but caps it at the target month's length, so day 30 moved
            // into a 29-day month becomes 29.
            int day = Math.Min(calendar.GetDayOfMonth(result), calendar.GetDaysInMonth(year, monthIndex));
            return calendar.ToDateTime(year, monthIndex, day, result.Hour, result.Minute, result.Second, 0);
        }

        /// <summary>
        /// 同一农历月的第几日
        /// </summary>
        public static DateTime lunisolarGetSpecificDay(DateTime date, int day, ChineseLunisolarCalendar calendar)
        {
            // Counts from the lunar day of the month, so a day past the lunar month's end runs on
            // into the next month.
            return date.AddDays(day - calendar.GetDayOfMonth(date));
        }
    }
}
