/*
 * Shows the current week's events from the configured Google calendar in a borderless, maximized
 * window that closes on Escape. On load it reads the settings and closes with a message if there
 * are none. Otherwise it waits for GetMyEventsAsync and copies each returned event into the
 * wkScheduler control. F1 opens the settings dialog on top of it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using System.Security.Cryptography.X509Certificates;

using Google.Apis.Auth.OAuth2;

using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;

using Google.Apis.Auth.OAuth2.Flows;

using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using WpfScheduler;

namespace CalendarScreenSaver
{
    public partial class MainWindow : Window
    {
        private GoogleCalendarManager _manager;

        public MainWindow()
        {
            InitializeComponent();
            _manager = new GoogleCalendarManager();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With no border and a maximized state, the window fills the screen as a screen saver
            // needs.
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.WindowState = System.Windows.WindowState.Maximized;

            Settings settings = SettingsManager.ReadSettings();
            if (settings == null)
            {
                MessageBox.Show("Please configure the screen saver before using it.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
                // Returning here keeps the event fetch from running for a window that is already
                // closing.
                this.Close();
                return;
            }
            
            tbUsername.Text = "Username: " + settings.UserName;
            tbCalendarName.Text = "Calendar: " + settings.CalendarName;

            Task<List<Google.Apis.Calendar.v3.Data.Event>> task = _manager.GetMyEventsAsync(settings);
            // Result blocks the UI thread, through any browser consent, until the week's events
            // arrive.
            List<Google.Apis.Calendar.v3.Data.Event> myEvents = task.Result;
            // Null means no calendar in the user's list matched the configured name. An empty list
            // simply leaves the scheduler with no events.
            if (myEvents != null)
            {
                foreach (Google.Apis.Calendar.v3.Data.Event myEvent in myEvents)
                {
                    WpfScheduler.Event event2Add = new WpfScheduler.Event
                    {
                        // An all-day event has only a date.
                        Start = myEvent.Start.DateTime ?? DateTime.Parse(myEvent.Start.Date, CultureInfo.InvariantCulture),
                        End = myEvent.End.DateTime ?? DateTime.Parse(myEvent.End.Date, CultureInfo.InvariantCulture),
                        Subject = myEvent.Summary,
                        Description = myEvent.Description,
                        Color = System.Windows.Media.Brushes.CornflowerBlue
                    };

                    wkScheduler.AddEvent(event2Add);
                }
            }
            else
            {
                MessageBox.Show(String.Format("There is no calendar named {0} in your list of calendars", settings.CalendarName), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }
        }

        private void Window_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                this.Close();
            else if (e.Key == System.Windows.Input.Key.F1)
            {
                SettingsWindow settingsWindow = new SettingsWindow();
                // ShowDialog blocks this window until the dialog closes. New settings do not
                // reload the events shown here, because events load only in Window_Loaded.
                settingsWindow.ShowDialog();
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {

        }
    }
}
