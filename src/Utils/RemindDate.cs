/*
 * Computes when a note or team reminder fires next, and turns a reminder into a short Chinese
 * display string. GetContentRemindRealDateTime works on a copy of the reminder and calls
 * GetContentRemindNextDateTime again and again. Each call moves one occurrence on by day, week,
 * month, season or year, on the solar or the Chinese lunisolar calendar, until the result reaches
 * the current time or passes the end time. GetRemindStr formats the stored real time, swaps in
 * yesterday, today or tomorrow where they fit, and appends the cycle rule or a Wi-Fi trigger. The
 * Team* methods map API models onto the note model before calling these two.
 */
using ALMEVIA;
using ALMEVIA.PC;
using ALMEVIA.PC.APIServices;
using ApiModel = ALMEVIA.PC.APIServices.ApiModel;
using static ALMEVIA.PC.Models.Note;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALMEVIA.PC.Utils
{
    /// <summary>
    /// Static helpers only; nothing is kept between calls, and the current time is read from
    /// DateTime.Now each time.
    /// </summary>
    public class RemindDate
    {
        /// <summary>
        /// Copies the cycle fields of an API team reminder into a note reminder, converting its
        /// time fields with ToDateOrNull, and computes the real time from that copy; ClassId and
        /// ConnectWifiIds are left unset.
        /// </summary>
        public static DateTime? GetTeamNoteRemindRealDateTime(ApiModel.Team.ContentRemindInfo remindInfo)
        {
            return RemindDate.GetContentRemindRealDateTime(new Models.Note.ContentRemindInfo()
            {
                CId = remindInfo.cId,
                RemindDateType = remindInfo.remindDateType,
                RemindDateTime = remindInfo.remindDateTime.ToDateOrNull(),
                RemindEndTime = remindInfo.remindEndTime.ToDateOrNull(),
                RemindRealDateTime = remindInfo.remindRealDateTime.ToDateOrNull(),
                RemindCycleType = remindInfo.remindCycleType,
                RemindCycleInterval = remindInfo.remindCycleInterval,
                RemindCycleSpecific = remindInfo.remindCycleSpecific,
            });
        }
        /// <summary>
        /// Returns the stored real time if it is still ahead; otherwise it steps forward one
        /// occurrence at a time until one lands at or after now. Returns null for a null reminder
        /// or for one with no stored real time. With an end time, an occurrence beyond it stops the
        /// search and the last occurrence before it is returned, which may lie in the past.
        /// </summary>
        public static DateTime? GetContentRemindRealDateTime(ContentRemindInfo remindInfo)
        {
            if (remindInfo == null)
                return null;
            // Caps catch-up at 1000 steps so that a short interval and an old start cannot loop
            // without end; once the cap is reached, the latest step is returned even if it lies in
            // the past.
            int count = 1000;
            // The loop below overwrites RemindRealDateTime on each step, so it works on this
            // field-by-field copy and the caller's object keeps its stored value.
            ALMEVIA.PC.Models.Note.ContentRemindInfo remindInfo2 = new ALMEVIA.PC.Models.Note.ContentRemindInfo();
            remindInfo2.ClassId = remindInfo.ClassId;
            remindInfo2.CId = remindInfo.CId;
            remindInfo2.RemindDateType = remindInfo.RemindDateType;
            remindInfo2.RemindDateTime = remindInfo.RemindDateTime;
            remindInfo2.RemindEndTime = remindInfo.RemindEndTime;
            remindInfo2.ConnectWifiIds = remindInfo.ConnectWifiIds;
            remindInfo2.RemindRealDateTime = remindInfo.RemindRealDateTime;
            remindInfo2.RemindCycleType = remindInfo.RemindCycleType;
            remindInfo2.RemindCycleInterval = remindInfo.RemindCycleInterval;
            remindInfo2.RemindCycleSpecific = remindInfo.RemindCycleSpecific;
            //周期提醒为0之外的周期 需要重新计算
            if (remindInfo2.RemindRealDateTime > DateTime.Now)
            {
                // A future occurrence is already current, so no cycle step is applied.
                return remindInfo2.RemindRealDateTime;
            }
            // Cycle type 0 gets one call and no catch-up loop, so its result can lie in the past.
            if (remindInfo2.RemindCycleType == 0)
            {
                var first = RemindDate.GetContentRemindNextDateTime(remindInfo2, -1);
                return first;
            }
            else
            {
                while (true)
                {
                    // Each pass moves on by one cycle step from the copy's current
                    // RemindRealDateTime.
                    var first = RemindDate.GetContentRemindNextDateTime(remindInfo2, -1);
                    if (!first.HasValue)
                    {
                        return null;
                    }
                    else if (first <= remindInfo2.RemindRealDateTime)
                    {
                        // A step that does not move forward would repeat forever, so it ends the
                        // search with that value.
                        return first;
                    }
                    if (count <= 0)
                    {
                        return first;
                    }
                    // Example: a daily reminder stored at Mar 1 09:00, with end Mar 3 10:00 and
                    // now Mar 10, steps to Mar 2 and then Mar 3; Mar 4 is past the end, so Mar 3
                    // 09:00 is returned.
                    if (remindInfo2.RemindEndTime.HasValue)
                    {
                        if (remindInfo2.RemindEndTime.Value < first.Value)
                        {
                            //超过结束时间
                            return remindInfo2.RemindRealDateTime;
                        }
                        else if (first >= DateTime.Now)
                        {
                            return first;
                        }
                    }
                    else if (first >= DateTime.Now)
                    {
                        return first;
                    }
                    // Advances the copy so the next pass starts from this occurrence.
                    remindInfo2.RemindRealDateTime = first;
                    count--;
                }
            }
        }
        /// <summary>
        /// Returns the occurrence after RemindRealDateTime, or null when that is missing.
        /// RemindCycleSpecific is a comma list, read as weekdays 1–7 for weeks, days of the month
        /// for months and months for years. Several branches take its first entry larger than the
        /// current value, so they rely on the list being ascending. When no cycle branch matches,
        /// the stored time is returned unchanged.
        /// </summary>
        public static DateTime? GetContentRemindNextDateTime(ContentRemindInfo remindInfo, int dayRealIn = -1)
        {
            // One calendar instance serves every lunar lookup and CDateTime helper call below.
            var currentLunar = new System.Globalization.ChineseLunisolarCalendar();
            if (!remindInfo.RemindRealDateTime.HasValue)
            {
                return null;
            }
            // realNextRT keeps this value when no branch below assigns it.
            DateTime remindRealTime = remindInfo.RemindRealDateTime.Value;
            // Example: "1,3,5" becomes [1,3,5]. A null or empty string, or one whose first entry
            // is empty, leaves the list empty; an entry that is not a number makes int.Parse
            // throw.
            List<int> remindCycleSpecifics = new List<int>();
            if (!string.IsNullOrEmpty(remindInfo.RemindCycleSpecific))
            {
                var array = remindInfo.RemindCycleSpecific.Split(',').ToList();
                if (array.Count() > 0 && !string.IsNullOrEmpty(array[0]))
                {
                    remindCycleSpecifics = array.ConvertAll(m => int.Parse(m));
                }
            }
            DateTime realNextRT = remindRealTime;
            // Records the target day of the month, solar or lunar, in the branches that must
            // detect a date that landed on another day.
            int day = 0;
            //天
            if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeDay)
            {
                // Example: interval 3 from Mar 30 09:00 gives Apr 2 09:00; AddDays keeps the time
                // of day.
                realNextRT = remindRealTime.AddDays(remindInfo.RemindCycleInterval);
            }
            //周
            else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeWeek)
            {
                // Sunday is moved from 0 to 7 so that weekdays run from 1 (Monday) to 7 (Sunday),
                // the numbering GetRemindStr also uses for RemindCycleSpecific.
                int nDayOfWeek = (int)remindRealTime.DayOfWeek;
                nDayOfWeek = nDayOfWeek == 0 ? 7 : nDayOfWeek;
                if (remindCycleSpecifics.Count() == 0)
                {
                    // With no weekdays selected, it repeats on the same weekday every interval
                    // weeks.
                    realNextRT = remindRealTime.AddDays(7 * remindInfo.RemindCycleInterval);
                }
                else
                {
                    // Example with selected [1,5] and interval 2: from a Wednesday (3) the next is
                    // Friday, 2 days on; from that Friday (5) nothing is later, so it adds 1 + 14
                    // − 5 = 10 days and reaches Monday of the week after next.
                    int findIndex = remindCycleSpecifics.FindIndex(m => m > nDayOfWeek);
                    if (findIndex == -1)
                    {
                        realNextRT = remindRealTime.AddDays(remindCycleSpecifics[0] + 7 * remindInfo.RemindCycleInterval - nDayOfWeek);
                    }
                    else
                    {
                        realNextRT = remindRealTime.AddDays(remindCycleSpecifics[findIndex] - nDayOfWeek);
                    }
                }
            }
            //月
            else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeMonth)
            {
                // Solar dates step with DateTime month arithmetic; lunar dates step through
                // ChineseLunisolarCalendar via the CDateTime helpers.
                if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeSolar)
                {
                    if (remindCycleSpecifics.Count() == 0)
                    {
                        // AddMonths clamps to the month's last day. Example: Jan 31 plus 1 month
                        // gives Feb 28 (or 29), so the loop below moves on by the interval to the
                        // next month that has the original day number (Mar 31).
                        realNextRT = remindRealTime.AddMonths(remindInfo.RemindCycleInterval);
                        day = remindRealTime.Day;
                        // Each retry starts again from the stored time with one more interval.
                        // AddDays then moves a clamped date to the wanted day, which spills into
                        // the next month when the month is too short and keeps the loop going.
                        // After 12 tries the last candidate stands.
                        for (int loop = 0; realNextRT.Day != day && loop < 12; loop++)
                        {
                            realNextRT = remindRealTime.AddMonths(remindInfo.RemindCycleInterval * (loop + 2));
                            realNextRT = realNextRT.AddDays(day - realNextRT.Day);
                        }
                    }
                    else
                    {
                        // Looks for a selected day that comes later in the same month than the
                        // stored day.
                        int findIndex = remindCycleSpecifics.FindIndex(m => m > remindRealTime.Day);
                        if (findIndex == -1)
                        {
                            // No selected day is left this month, so it moves on by the interval
                            // and takes the first selected day.
                            realNextRT = remindRealTime.AddMonths(remindInfo.RemindCycleInterval);
                            realNextRT = CDateTime.getSpecificDay(realNextRT, remindCycleSpecifics[0]);
                            day = remindCycleSpecifics[0];
                        }
                        else
                        {
                            // realNextRT still equals the stored time here, so this picks the
                            // later selected day within the same month.
                            realNextRT = CDateTime.getSpecificDay(realNextRT, remindCycleSpecifics[findIndex]);
                            day = remindCycleSpecifics[findIndex];
                        }
                        // Retries when the target month is too short for the selected day, so that
                        // getSpecificDay landed on some other day: each try moves on by the
                        // interval to the first selected day.
                        for (int loop = 0; realNextRT.Day != day && loop < 12; loop++)
                        {
                            realNextRT = remindRealTime.AddMonths(remindInfo.RemindCycleInterval * (loop + 1));
                            realNextRT = CDateTime.getSpecificDay(realNextRT, remindCycleSpecifics[0]);
                            day = remindCycleSpecifics[0];
                        }
                    }
                }
                else
                {
                    // Lunar reminders keep the lunar day number of the stored date as their
                    // target.
                    int remindDayN = currentLunar.GetDayOfMonth(remindRealTime);
                    int remindYear = currentLunar.GetYear(remindRealTime);
                    int remindMonth = currentLunar.GetMonth(remindRealTime);
                    int leapMonth = currentLunar.GetLeapMonth(remindYear);
                    day = remindDayN;
                    if (remindCycleSpecifics.Count() == 0)
                    {
                        DateTime dtCurT = remindRealTime;
                        // Tries at most 12 times, and stops as soon as the lunar day lands on the
                        // target; otherwise it retries from the date it landed on.
                        for (var loop = 0; loop < 12; loop++)
                        {
                            int monthRealT = currentLunar.GetMonth(dtCurT);
                            int dayRealT = currentLunar.GetDayOfMonth(dtCurT);
                            int leapMonthT = currentLunar.GetLeapMonth(currentLunar.GetYear(dtCurT));

                            // GetLeapMonth gives the index of the leap month, or 0 in a year
                            // without one. Example: a leap month after the fourth month makes it
                            // return 5, so month index 4 takes a single-month step, and the leap
                            // month gets its own occurrence instead of being skipped by the
                            // interval.
                            if (monthRealT == leapMonthT - 1)
                            {
                                realNextRT = CDateTime.lunisolarAddMonths(dtCurT, 1, currentLunar);
                                realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                            }
                            else
                            {
                                realNextRT = CDateTime.lunisolarAddMonths(dtCurT, remindInfo.RemindCycleInterval, currentLunar);
                                realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                            }
                            if (currentLunar.GetDayOfMonth(realNextRT) == day || loop >= 12) break;
                            dtCurT = realNextRT;
                        }
                    }
                    else
                    {
                        // Selected entries here are lunar days, compared with the stored lunar
                        // day.
                        int findIndex = remindCycleSpecifics.FindIndex(m => m > remindDayN);
                        if (findIndex == -1)
                        {
                            // No later lunar day is left this month, so it moves on by the
                            // interval and then shifts by plain days from the landed lunar day to
                            // the first selected one. Example: landing on lunar day 10 with first
                            // selected day 3 subtracts 7 days.
                            realNextRT = CDateTime.lunisolarAddMonths(remindRealTime, remindInfo.RemindCycleInterval, currentLunar);
                            int cDiffDay = currentLunar.GetDayOfMonth(realNextRT);
                            realNextRT = realNextRT.AddDays(remindCycleSpecifics[0] - cDiffDay);
                            day = remindCycleSpecifics[0];
                        }
                        else
                        {
                            // A later selected lunar day exists within the current lunar month.
                            realNextRT = CDateTime.lunisolarGetSpecificDay(remindRealTime, remindCycleSpecifics[findIndex], currentLunar);
                            day = remindCycleSpecifics[findIndex];
                        }
                        for (int loop = 0; currentLunar.GetDayOfMonth(realNextRT) != day && loop < 12; loop++)
                        {
                            realNextRT = CDateTime.lunisolarAddMonths(remindRealTime, remindInfo.RemindCycleInterval, currentLunar);
                            int cDiffDay = currentLunar.GetDayOfMonth(realNextRT);
                            realNextRT = realNextRT.AddDays(remindCycleSpecifics[0] - cDiffDay);
                        }
                    }
                }
            }
            //季
            else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeSeason)
            {
                if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeSolar)
                {
                    // Solar seasons are three calendar months per interval; AddMonths clamps, so
                    // Nov 30 plus one season gives the last day of February.
                    realNextRT = remindRealTime.AddMonths(remindInfo.RemindCycleInterval * 3);
                }
                else
                {
                    // Lunar seasons add three lunar months per interval and then return to the
                    // stored lunar day.
                    var nLunar = currentLunar.GetDayOfMonth(remindRealTime);
                    day = nLunar;
                    realNextRT = CDateTime.lunisolarAddMonths(remindRealTime, remindInfo.RemindCycleInterval * 3, currentLunar);
                    realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                }
            }
            //年
            else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeYear)
            {
                if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeSolar)//公历处理
                {
                    //普通年周期，固定几月几日
                    if (remindCycleSpecifics.Count() == 0)
                    {
                        // AddYears clamps Feb 29 to Feb 28 when the target year is not a leap
                        // year.
                        realNextRT = remindRealTime.AddYears(remindInfo.RemindCycleInterval);
                    }
                    else//特定年 单个月
                    {
                        // Selected entries are months, and the target day is the stored day of the
                        // month. A date clamped in a short month is retried from where it landed,
                        // at most 12 times.
                        day = remindRealTime.Day;
                        DateTime dtCurT = remindRealTime;
                        for (int loop = 0; loop < 12; loop++)
                        {
                            // Example with selected [3,9] and interval 1: from Aug 15 the next is
                            // Sep 15; from Sep 15 nothing is later, so it adds one year and moves
                            // back six months to Mar 15 of the following year.
                            int findIndex = remindCycleSpecifics.FindIndex(m => m > dtCurT.Month);
                            if (findIndex == -1)
                            {
                                realNextRT = dtCurT.AddYears(remindInfo.RemindCycleInterval);
                                realNextRT = realNextRT.AddMonths(remindCycleSpecifics[0] - realNextRT.Month);
                            }
                            else
                            {
                                realNextRT = dtCurT.AddMonths(remindCycleSpecifics[findIndex] - dtCurT.Month);
                            }
                            if (realNextRT.Day == day || loop >= 12) break;
                            dtCurT = realNextRT;
                        }
                    }
                }
                else//农历处理
                {
                    int remindDayN = currentLunar.GetDayOfMonth(remindRealTime);
                    int remindYear = currentLunar.GetYear(remindRealTime);
                    int remindMonth = currentLunar.GetMonth(remindRealTime);
                    int leapMonth = currentLunar.GetLeapMonth(remindYear);
                    day = remindDayN;
                    DateTime dtCurT = remindRealTime;
                    for (int loop = 0; loop < 12; loop++)
                    {
                        int monthRealT = currentLunar.GetMonth(dtCurT);
                        int dayRealT = currentLunar.GetDayOfMonth(dtCurT);
                        int leapMonthT = currentLunar.GetLeapMonth(currentLunar.GetYear(dtCurT));
                        // monthRealT is the calendar's month index, which counts the leap month;
                        // monthReal turns it into the ordinary month number, with the leap month
                        // sharing the number of the month before it. Example: with the leap month
                        // at index 5, indices 5 and 6 give 4 and 5.
                        int monthReal = 0;
                        if (leapMonthT > 0 && leapMonthT <= monthRealT)
                        {
                            monthReal = monthRealT - 1;
                        }
                        else
                        {
                            monthReal = monthRealT;
                        }
                        // No months selected: it steps into the leap month when that comes next,
                        // otherwise it adds the interval in lunar years; either way it returns to
                        // the stored lunar day.
                        if (remindCycleSpecifics.Count() == 0)
                        {
                            if (monthRealT == leapMonthT - 1)
                            {
                                realNextRT = CDateTime.lunisolarAddMonths(dtCurT, 1, currentLunar);
                                realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                            }
                            else
                            {
                                realNextRT = CDateTime.lunisolarAddYears(dtCurT, remindInfo.RemindCycleInterval, currentLunar);
                                realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                            }
                        }
                        else
                        {
                            // Selected entries are compared with the ordinary lunar month number,
                            // not with the leap-aware index.
                            int findIndex = remindCycleSpecifics.FindIndex(m => m > monthReal);
                            if (findIndex == -1)
                            {
                                if (monthRealT == leapMonthT - 1)
                                {
                                    realNextRT = CDateTime.lunisolarAddMonths(dtCurT, 1, currentLunar);
                                    realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                                }
                                else
                                {
                                    // No later selected month is left this year, so it adds the
                                    // interval in lunar years, passing the first selected month to
                                    // lunisolarAddYears, and then returns to the stored lunar day.
                                    realNextRT = CDateTime.lunisolarAddYears(dtCurT, remindInfo.RemindCycleInterval, currentLunar, remindCycleSpecifics[0]);
                                    realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                                }
                            }
                            else
                            {
                                // Moves to the selected lunar month of the same year.
                                realNextRT = CDateTime.lunisolarAddYears(dtCurT, 0, currentLunar, remindCycleSpecifics[findIndex]);
                                realNextRT = CDateTime.lunisolarGetSpecificDay(realNextRT, day, currentLunar);
                            }
                        }
                        // Stops once the lunar day matches; otherwise the landed date becomes the
                        // new start, at most 12 times.
                        if (currentLunar.GetDayOfMonth(realNextRT) == day || loop >= 12) break;
                        dtCurT = realNextRT;
                    }
                }
            }
            return realNextRT;
        }
        /// <summary>
        /// Builds a display string: the real time in full or short form, or as yesterday, today or
        /// tomorrow, followed by the cycle rule; without a real time it describes a Wi-Fi trigger.
        /// A null reminder gives an empty string, while a reminder that yields no text gives null.
        /// </summary>
        public static string GetRemindStr(ContentRemindInfo remindInfo)
        {
            string remindStr = "";
            if (remindInfo == null)
            {
                return remindStr;
            }
            if (remindInfo.RemindRealDateTime != null)
            {
                // The default is the full solar form with the year; lunar reminders use
                // CDateTime's lunar text instead, passing true here and false in the short case
                // below.
                remindStr = remindInfo.RemindRealDateTime.Value.ToString("yyyy年MM月dd日 HH:mm");
                if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeLunar)
                {
                    remindStr = CDateTime.SolarToChineseLunisolarDate(remindInfo.RemindRealDateTime.Value, true);
                }
                // Dates in the current year drop the year only when their month is March through
                // October; January, February, November and December keep it.
                if (remindInfo.RemindRealDateTime.Value.Year == DateTime.Now.Year && remindInfo.RemindRealDateTime.Value.Month > 2 && remindInfo.RemindRealDateTime.Value.Month < 11)
                {
                    remindStr = remindInfo.RemindRealDateTime.Value.ToString("MM月dd日 HH:mm");
                    if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeLunar)
                    {
                        remindStr = CDateTime.SolarToChineseLunisolarDate(remindInfo.RemindRealDateTime.Value, false);
                    }
                }

                // The relative day names override both forms above, show only the time, and are
                // checked against the local current date.
                if (remindInfo.RemindRealDateTime.Value.Date == DateTime.Now.AddDays(-1).Date)
                {
                    remindStr = "昨天 " + remindInfo.RemindRealDateTime.Value.ToString("HH:mm");
                }
                else if (remindInfo.RemindRealDateTime.Value.Date == DateTime.Now.Date)
                {
                    remindStr = "今天 " + remindInfo.RemindRealDateTime.Value.ToString("HH:mm");
                }
                else if (remindInfo.RemindRealDateTime.Value.Date == (DateTime.Now.AddDays(1).Date))
                {
                    remindStr = "明天 " + remindInfo.RemindRealDateTime.Value.ToString("HH:mm");
                }

                // A cycle is described only when both the type and the interval are positive.
                if (remindInfo.RemindCycleType > 0 && remindInfo.RemindCycleInterval > 0)
                {
                    remindStr += " ";
                    if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeDay)
                    {
                        remindStr += string.Format("每{0}天", remindInfo.RemindCycleInterval);
                    }
                    else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeWeek)
                    {
                        remindStr += string.Format("每{0}周", remindInfo.RemindCycleInterval);
                        if (!remindInfo.RemindCycleSpecific.IsEmpty())
                        {
                            var array = remindInfo.RemindCycleSpecific.Split(',');
                            List<string> weekStr = new List<string>() { };
                            foreach (var item in array)
                            {
                                int loopI = 0;
                                if (int.TryParse(item, out loopI))
                                {
                                    // Weekday 1 maps to the first character (Monday) and 7 to the
                                    // last (Sunday). An entry outside 1–7 throws
                                    // IndexOutOfRangeException, while entries that are not numbers
                                    // are skipped. Example: "1,5" gives "周一,周五".
                                    weekStr.Add("周" + "一二三四五六日"[loopI - 1]);
                                }
                            }
                            remindStr += " " + string.Join(",", weekStr);
                        }
                    }
                    else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeMonth)
                    {
                        remindStr += string.Format("每{0}月", remindInfo.RemindCycleInterval);
                        if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeLunar)
                        {
                            if (!remindInfo.RemindCycleSpecific.IsEmpty())
                            {
                                var array = remindInfo.RemindCycleSpecific.Split(',');
                                List<string> weekStr = new List<string>() { };
                                foreach (var item in array)
                                {
                                    int loopI = 0;
                                    if (int.TryParse(item, out loopI))
                                    {
                                        // Lunar days are rendered by CDateTime.formatDay; entries
                                        // that are not numbers are skipped.
                                        weekStr.Add(CDateTime.formatDay(loopI));
                                    }
                                }
                                remindStr += " " + string.Join(",", weekStr);
                            }
                        }
                        else
                        {
                            if (!remindInfo.RemindCycleSpecific.IsEmpty())
                            {
                                // Example: "1,15" appends " 1日,15日".
                                remindStr += " " + remindInfo.RemindCycleSpecific.Replace(",", "日,");
                                remindStr += "日";
                            }
                        }
                    }
                    else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeSeason)
                    {
                        remindStr += string.Format("每{0}季度", remindInfo.RemindCycleInterval);
                    }
                    else if (remindInfo.RemindCycleType == ContentRemindInfo.RemindCycleTypeYear)
                    {
                        remindStr += string.Format("每{0}年", remindInfo.RemindCycleInterval);
                        if (remindInfo.RemindDateType == ContentRemindInfo.RemindDateTypeLunar)
                        {
                            if (!remindInfo.RemindCycleSpecific.IsEmpty())
                            {
                                var array = remindInfo.RemindCycleSpecific.Split(',');
                                List<string> weekStr = new List<string>() { };
                                foreach (var item in array)
                                {
                                    int loopI = 0;
                                    if (int.TryParse(item, out loopI))
                                    {
                                        // Lunar months are rendered by CDateTime.formatMonth;
                                        // entries that are not numbers are skipped.
                                        weekStr.Add(CDateTime.formatMonth(loopI));
                                    }
                                }
                                remindStr += " " + string.Join(",", weekStr);
                            }
                        }
                        else
                        {
                            if (!remindInfo.RemindCycleSpecific.IsEmpty())
                            {
                                // Example: "3,9" appends " 3月,9月".
                                remindStr += " " + remindInfo.RemindCycleSpecific.Replace(",", "月,");
                                remindStr += "月";
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a real time, a Wi-Fi trigger is described; ConnectWifiIds of "0" puts
                // "任意" before "Wi-Fi", and other ids put nothing between them.
                if (!remindInfo.ConnectWifiIds.IsEmpty())
                {
                    remindStr += remindInfo.ConnectWifiType == ContentRemindInfo.ConnectWifiTypeConnect ? "连接：" : "离开：";
                    if (remindInfo.ConnectWifiIds == "0")
                    {
                        remindStr += "任意";
                    }
                    remindStr += "Wi-Fi ";
                }
            }
            // Trimming removes the space added after "Wi-Fi", and an empty result becomes null
            // rather than an empty string.
            if (!remindStr.Trim().IsEmpty())
            {
                return remindStr.Trim();
            }
            return null;
        }

        /// <summary>
        /// Maps an API team log reminder, converting times with ToDate rather than ToDateOrNull,
        /// and formats it; ConnectWifiIds and ConnectWifiType stay unset.
        /// </summary>
        public static string TeamLogGetRemindStr(ApiModel.Team.ContentRemindInfo teamRemindInfo)
        {
            return RemindDate.GetRemindStr(new ContentRemindInfo() {
                RemindDateTime = teamRemindInfo.remindDateTime.ToDate(),
                RemindDateType = teamRemindInfo.remindDateType,
                RemindRealDateTime = teamRemindInfo.remindRealDateTime.ToDate(),
                RemindRType = teamRemindInfo.remindRType,
                RemindEndTime = teamRemindInfo.remindEndTime.ToDate(),
                RemindDelayTime = teamRemindInfo.remindDelayTime.ToDate(),
                RemindCycleType = teamRemindInfo.remindCycleType,
                RemindCycleSpecific = teamRemindInfo.remindCycleSpecific,
                RemindCycleInterval = teamRemindInfo.remindCycleInterval,
            });
        }
        /// <summary>
        /// Formats a search-result reminder, using its real time for both RemindDateTime and
        /// RemindRealDateTime; RemindDelayTime is set to that same time only when isRemindDelay is
        /// true.
        /// </summary>
        public static string TeamSearchGetRemindStr(ApiModel.Team.SearchRemindInfo teamRemindInfo)
        {
            DateTime? remindDelayTime = null;
            if(teamRemindInfo.isRemindDelay)
            {
                remindDelayTime = teamRemindInfo.remindRealDateTime.ToDate();
            }
            return RemindDate.GetRemindStr(new ContentRemindInfo()
            {
                RemindDateTime = teamRemindInfo.remindRealDateTime.ToDate(),
                RemindDateType = teamRemindInfo.remindDateType,
                RemindRealDateTime = teamRemindInfo.remindRealDateTime.ToDate(),
                RemindRType = teamRemindInfo.remindRType,
                RemindEndTime = teamRemindInfo.remindEndTime.ToDate(),
                RemindDelayTime = remindDelayTime,
                RemindCycleType = teamRemindInfo.remindCycleType,
                RemindCycleSpecific = teamRemindInfo.remindCycleSpecific,
                RemindCycleInterval = teamRemindInfo.remindCycleInterval,
            });
        }
    }
}
