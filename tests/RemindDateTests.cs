/*
 * Checks reminder date arithmetic in RemindDate directly, with no server or store. Daily builds a
 * solar reminder that repeats every interval days from a given real time. Next builds a reminder
 * with an interval of 1 and returns its next date for a chosen cycle type, date type and specific
 * value. The cases cover catching up on missed daily reminders, stopping at an end time, monthly
 * dates that skip short months, and lunar monthly and yearly choices.
 */
using ALMEVIA.PC.Utils;
using System;
using System.Globalization;
using Xunit;
using static ALMEVIA.PC.Models.Note;

namespace ALMEVIA.PC.Tests
{
    public class RemindDateTests
    {
        static ContentRemindInfo Daily(DateTime real, int interval = 1) => new ContentRemindInfo
        {
            RemindDateType = ContentRemindInfo.RemindDateTypeSolar,
            RemindDateTime = real,
            RemindRealDateTime = real,
            RemindCycleType = ContentRemindInfo.RemindCycleTypeDay,
            RemindCycleInterval = interval,
        };

        [Fact]
        public void MissedDailyReminderCatchesUpToNextFutureDay()
        {
            // At 14:20, for example, real is 15:00 three days ago. Steps of one day reach 15:00
            // today, which is the first time still ahead, so three days are added. The input's
            // real time must stay unchanged.
            var real = DateTime.Today.AddDays(-3).AddHours(DateTime.Now.Hour + 1);
            var info = Daily(real);
            var next = RemindDate.GetContentRemindRealDateTime(info);
            Assert.Equal(real.AddDays(3), next);
            Assert.Equal(real, info.RemindRealDateTime);
        }

        [Fact]
        public void CatchUpStopsAtLastOccurrenceBeforeEndTime()
        {
            var real = DateTime.Today.AddDays(-5).AddHours(9);
            // With an interval of 2, the times are real, real+2 and real+4. Since real+4 is past
            // the end time of real+3, the answer is real+2 even though that day has passed.
            var info = Daily(real, interval: 2);
            info.RemindEndTime = real.AddDays(3);
            Assert.Equal(real.AddDays(2), RemindDate.GetContentRemindRealDateTime(info));
        }

        static DateTime? Next(DateTime real, int cycleType, int dateType, string specific = null) => RemindDate.GetContentRemindNextDateTime(new ContentRemindInfo
        {
            RemindDateType = dateType,
            RemindRealDateTime = real,
            RemindCycleType = cycleType,
            RemindCycleInterval = 1,
            RemindCycleSpecific = specific,
        });

        [Fact]
        public void MonthlyOnThe31stSkipsShorterMonths()
        {
            // February 2027 has no 31st, so the next date after 31 January is 31 March, both
            // without a specific day and with "31".
            var next = Next(new DateTime(2027, 1, 31, 9, 0, 0), ContentRemindInfo.RemindCycleTypeMonth, ContentRemindInfo.RemindDateTypeSolar);
            Assert.Equal(new DateTime(2027, 3, 31, 9, 0, 0), next);
            next = Next(new DateTime(2027, 1, 31, 9, 0, 0), ContentRemindInfo.RemindCycleTypeMonth, ContentRemindInfo.RemindDateTypeSolar, "31");
            Assert.Equal(new DateTime(2027, 3, 31, 9, 0, 0), next);
        }

        [Fact]
        public void LunarCyclesReachTheNextSelectedDayAndMonthOfTheYear()
        {
            var cal = new ChineseLunisolarCalendar();
            var real = cal.ToDateTime(2026, 3, 5, 9, 0, 0, 0);
            // Starting on lunar month 3, day 5, the monthly choice "5,20" gives day 20 of the same
            // month. The yearly choice "3,8" gives month 8 on the same day 5.
            Assert.Equal(cal.ToDateTime(2026, 3, 20, 9, 0, 0, 0), Next(real, ContentRemindInfo.RemindCycleTypeMonth, ContentRemindInfo.RemindDateTypeLunar, "5,20"));
            Assert.Equal(cal.ToDateTime(2026, 8, 5, 9, 0, 0, 0), Next(real, ContentRemindInfo.RemindCycleTypeYear, ContentRemindInfo.RemindDateTypeLunar, "3,8"));
        }
    }
}
