using ALMEVIA.PC.Utils;
using System;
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
            var info = Daily(real, interval: 2);
            info.RemindEndTime = real.AddDays(3);
            Assert.Equal(real.AddDays(2), RemindDate.GetContentRemindRealDateTime(info));
        }
    }
}
