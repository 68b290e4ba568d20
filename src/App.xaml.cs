/*
 * Chooses which window to open from the switch Windows passes to the screen saver, and keeps the
 * user name and calendar name as a two-line text file, settings.dat, in a CalendarScreenSaver
 * folder under the user's Personal folder. SettingsWindow writes that file through SaveSettings,
 * and both windows read it through ReadSettings. ReadSettings is also what creates the folder, so
 * a read has to come before the first save. ReadSettings returns null when the file is missing or
 * either line is empty, and MainWindow takes that to mean the screen saver is not configured.
 */
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Calendar.v3;
using Google.Apis.Services;
using System;
using System.Windows.Controls;
using System.Windows;
using System.IO;
using Google.Apis.Auth.OAuth2;

namespace CalendarScreenSaver
{
    /// <summary>
    /// Windows starts a screen saver with /c (or /c:1234) to configure it, /p to preview it in a
    /// small window and /s, or nothing, to show it.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // With no arguments the mode falls back to /s. Lowercasing lets /C or /S match as
            // well, and StartsWith accepts a suffixed form such as /c:1234.
            string mode = e.Args.Length > 0 ? e.Args[0].ToLower() : "/s";
            if (mode.StartsWith("/c"))
            {
                new SettingsWindow().Show();
            }
            else if (mode.StartsWith("/p"))
            {
                // Preview mode shuts the application down at once, so nothing is drawn in the
                // preview.
                this.Shutdown();
            }
            else
            {
                // Any other switch, /s included, shows the event window.
                new MainWindow().Show();
            }
        }
    }

    public static class SettingsManager
    {
        public static void  SaveSettings(Settings settings)
        {
            string userDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string settingsFilePath = Path.Combine(userDirectory, "CalendarScreenSaver\\settings.dat");

            // CreateText replaces any earlier file. The two lines must stay in the order
            // ReadSettings reads them back.
            using (TextWriter tw = File.CreateText(settingsFilePath))
            {
                tw.WriteLine(settings.UserName);
                tw.WriteLine(settings.CalendarName);
                tw.Flush();
                tw.Close();
            }
        }

        public static Settings ReadSettings()
        {
            string userDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string settingsFilePath = Path.Combine(userDirectory, "CalendarScreenSaver\\settings.dat");
            // Stays null when no file exists, so the caller gets null for never-saved settings as
            // well as incomplete ones.
            Settings settings = null;

            if (!Directory.Exists(Path.Combine(userDirectory, "CalendarScreenSaver")))
            {
                Directory.CreateDirectory(Path.Combine(userDirectory, "CalendarScreenSaver"));
            }

            if (File.Exists(settingsFilePath))
            {
                try
                {
                    using (TextReader txtReader = new StreamReader(settingsFilePath))
                    {
                        string currentUserName = txtReader.ReadLine();
                        string calendarName = txtReader.ReadLine();
                        settings = new Settings { UserName = currentUserName, CalendarName = calendarName };
                        txtReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                // ReadLine returns null past the end of the file, so a file with fewer than two
                // lines also ends up here and yields null.
                if (string.IsNullOrEmpty(settings.UserName) || string.IsNullOrEmpty(settings.CalendarName))
                {
                    return null;
                }
            }

            return settings;
        }
    }
}
