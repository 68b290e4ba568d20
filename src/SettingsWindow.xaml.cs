/*
 * Lets the user enter a Google user name and calendar name for the screen saver. On load the text
 * boxes are filled from the saved settings. Saving trims and lowercases both values, writes the
 * file only when nothing was saved before or a value changed, and then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Calendar.v3;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;

using Google.Apis.Auth;
using Google.Apis.Util.Store;

namespace CalendarScreenSaver
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// Holds what ReadSettings returned on load, or null when there are no valid saved
        /// settings. Button_Click_1 compares the new input against it.
        /// </summary>
        private Settings _settings = null;

        public SettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes without writing anything.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Both values are stored lowercased, so a calendar entered as MyCal is saved as mycal,
            // and the user name saved here is what later keys the token store.
            string username = txtUsername.Text.Trim().ToLower();
            string calendarName = txtCalendarName.Text.Trim().ToLower();

            if (_settings != null)
            { 
                // The stored values are lowercased before the comparison, so input that differs
                // from an older file only in case counts as unchanged and is not written.
                if (!_settings.UserName.ToLower().Equals(username) || !_settings.CalendarName.ToLower().Equals(calendarName))
                {
                    _settings.UserName = username;
                    _settings.CalendarName = calendarName;
                    SettingsManager.SaveSettings(_settings);
                }
            }
            else
            {
                _settings = new Settings { UserName = username, CalendarName = calendarName };
                SettingsManager.SaveSettings(_settings);
            }

            // The message appears even when nothing changed and no file was written.
            MessageBox.Show("Your settings have been successfully saved.", "Alert", MessageBoxButton.OK, MessageBoxImage.Information);
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _settings = SettingsManager.ReadSettings();
            if (_settings != null)
            {
                txtUsername.Text = _settings.UserName;
                txtCalendarName.Text = _settings.CalendarName;
            }
        }
    }
}
