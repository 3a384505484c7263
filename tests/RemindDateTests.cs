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
    }
}
