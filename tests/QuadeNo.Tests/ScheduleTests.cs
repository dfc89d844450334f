/*
 * Feeds fixed schedules and clock times into the two static checks of USActionManager that decide
 * when the worker thread may start the update check and the message check. It also checks that
 * setting objects compare by value and clone deeply. Each theory first replaces the shared static
 * settings, so these tests must not run alongside others.
 */
using System;
using Xunit;

namespace QuadeNo.Tests
{
    /// When the worker thread starts the update check and the message check.
    public class ScheduleTests
    {
        // 2026-12-07 is a Monday, 2026-12-13 a Sunday
        [Theory]
        [InlineData(false, 3, 0, "2026-12-08 10:00", true)]
        [InlineData(false, 3, 0, "2026-12-08 10:01", false)]
        [InlineData(false, 3, 1, "2026-12-07 10:00", true)]
        [InlineData(false, 3, 1, "2026-12-08 10:00", false)]
        [InlineData(false, 3, 7, "2026-12-13 10:00", true)]
        [InlineData(false, 4, 0, "2026-12-08 10:00", false)]
        [InlineData(true, 4, 1, "2026-12-08 15:33", true)]
        public void UpdateCheckRunsAtTheSetDayAndHourUnlessTurnedOffOrForced(bool bForce, int nActionMode, int nCheckDay, string strNow, bool bExpected)
        {
            // A fresh settings object keeps values from earlier cases out, and the check time is
            // fixed at 10:00. In these cases CheckDay 1 matches Monday, 7 matches Sunday and 0
            // matches a Tuesday, and only the exact minute 10:00 passes. ActionMode 4 blocks the
            // check, but force overrides it even at 15:33.
            USActionManager.usDataSettingUpdate = new USDataSettingUpdate();
            USActionManager.usDataSettingUpdate.ActionMode = nActionMode;
            USActionManager.usDataSettingUpdate.CheckDay = nCheckDay;
            USActionManager.usDataSettingUpdate.CheckTime = new USDataCommonTime(10, 0);

            Assert.Equal(bExpected, USActionManager.IsCanStartDataUpdate(bForce, DateTime.Parse(strNow)));
        }

        [Theory]
        [InlineData(false, 1, "2026-12-08 15:00", true)]
        [InlineData(false, 1, "2026-12-08 15:01", false)]
        [InlineData(false, 2, "2026-12-08 15:00", false)]
        [InlineData(true, 2, "2026-12-08 09:12", true)]
        public void MessageCheckRunsAtTheSetHourUnlessTurnedOffOrForced(bool bForce, int nDispMode, string strNow, bool bExpected)
        {
            // DispMode 1 passes only at exactly 15:00, and DispMode 2 blocks unless forced.
            USActionManager.usDataSettingMessage = new USDataSettingMessage();
            USActionManager.usDataSettingMessage.DispMode = nDispMode;
            USActionManager.usDataSettingMessage.DispTime = new USDataCommonTime(15, 0);

            Assert.Equal(bExpected, USActionManager.IsCanStartMessageCheck(bForce, DateTime.Parse(strNow)));
        }

        [Fact]
        public void ChangedSettingsCompareUnequalAndClonesAreIndependent()
        {
            USDataSettingUpdate update = new USDataSettingUpdate();
            USDataSettingUpdate clone = update.Clone();
            Assert.True(clone == update);

            // Changing the clone's hour leaves the original at its default of 10, so Clone copies
            // CheckTime as a separate object, and == compares by value.
            clone.CheckTime.Hour = 17;
            Assert.Equal(10, update.CheckTime.Hour);
            Assert.True(clone != update);

            clone = update.Clone();
            clone.CheckDay = (int)USDataSettingUpdate.USDayIdCheck.USDAY_SUNDAY;
            Assert.True(clone != update);
        }
    }
}
