/*
 * Holds the user and calendar names that SettingsManager saves and reads back.
 */
namespace CalendarScreenSaver
{
    public class Settings
    {
        public string UserName { get; set; }
        public string CalendarName { get; set; }
    }
}
