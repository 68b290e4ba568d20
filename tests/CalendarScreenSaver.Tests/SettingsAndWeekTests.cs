/*
 * Checks that SettingsManager round-trips a Settings object through its settings.dat file and that
 * StartOfWeek lands on Monday midnight. The settings test first copies any existing file's bytes
 * and, in finally, writes them back or deletes the file it created.
 */
using System;
using System.IO;
using CalendarScreenSaver;
using Xunit;

namespace CalendarScreenSaver.Tests
{
    public class SettingsAndWeekTests
    {
        [Fact]
        public void SettingsManager_SavesAndReadsBack_AndBlankUserIsUnconfigured()
        {
            string settingsFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CalendarScreenSaver\\settings.dat");
            byte[] saved = File.Exists(settingsFilePath) ? File.ReadAllBytes(settingsFilePath) : null;
            try
            {
                SettingsManager.ReadSettings();
                SettingsManager.SaveSettings(new Settings { UserName = "ann", CalendarName = "work" });
                Settings settings = SettingsManager.ReadSettings();
                Assert.Equal("ann", settings.UserName);
                Assert.Equal("work", settings.CalendarName);

                SettingsManager.SaveSettings(new Settings { UserName = "", CalendarName = "work" });
                // A blank user name counts as unconfigured, so reading gives null rather than a
                // Settings.
                Assert.Null(SettingsManager.ReadSettings());
            }
            finally
            {
                if (saved != null)
                    File.WriteAllBytes(settingsFilePath, saved);
                else
                    File.Delete(settingsFilePath);
            }
        }

        [Fact]
        public void StartOfWeek_GoesBackToMondayMidnight()
        {
            // A Sunday afternoon goes back six days to Monday midnight, while a Monday morning
            // keeps its day and only drops the time.
            Assert.Equal(new DateTime(2026, 12, 7), new DateTime(2026, 12, 13, 15, 30, 0).StartOfWeek(DayOfWeek.Monday));
            Assert.Equal(new DateTime(2026, 12, 7), new DateTime(2026, 12, 7, 9, 0, 0).StartOfWeek(DayOfWeek.Monday));
        }
    }
}
