using Google.Apis.Auth.OAuth2;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.Calendar.v3;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth;
using Google.Apis.Calendar.v3.Data;
using System.Threading;
using Google.Apis.Util.Store;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Windows;
using System.Windows.Controls;


namespace CalendarScreenSaver
{
    /// <summary>
    /// Loads the current Monday-to-Sunday events from the calendar whose name matches the stored
    /// settings.
    /// </summary>
    public class GoogleCalendarManager
    {
        const string _clientId = "YOUR_CLIENT_ID.apps.googleusercontent.com";
        const string _clientSecret = "YOUR_CLIENT_SECRET";

        public GoogleCalendarManager()
        {
            
        }

        public async Task<List<Google.Apis.Calendar.v3.Data.Event>> GetMyEventsAsync(Settings settings)
        {
            var clientSecrets = new ClientSecrets
            {
                ClientId = _clientId,
                ClientSecret = _clientSecret
            };

            // Tokens are cached in the "MyCalendar" file data store, keyed by settings.UserName.
            // The first run for a user opens a browser for consent, and later runs reuse the
            // stored token. The rest does not wait for the UI thread, which MainWindow holds in
            // task.Result while it waits.
            UserCredential credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                clientSecrets,
                new[] { Uri.EscapeUriString(CalendarService.Scope.Calendar) },
                settings.UserName,
                CancellationToken.None,
                new FileDataStore("MyCalendar")
                ).ConfigureAwait(false);

            // Create the service.
            CalendarService service = new CalendarService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = "Screensaver Calendar v1"
            });

            var calendarsResult = service.CalendarList.List().Execute();
            // The match ignores case and surrounding spaces in the stored name. If several
            // calendars share the name, the first one is used.
            var cal = calendarsResult.Items.Where(c => c.Summary.ToLower() == settings.CalendarName.Trim().ToLower()).FirstOrDefault();

            if (cal != null)
            {
                // Fetch the list events.
                Google.Apis.Calendar.v3.EventsResource.ListRequest request = service.Events.List(cal.Id);

                // The range runs from Monday 00:00 local time up to the next Monday 00:00. For
                // example, a Wednesday gives the Monday two days earlier through seven days after
                // it.
                request.TimeMin = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
                request.TimeMax = DateTime.Now.StartOfWeek(DayOfWeek.Monday).AddDays(7);
                // Recurring events come as their single occurrences in the range.
                request.SingleEvents = true;
                var events = request.Execute().Items;

                return new List<Google.Apis.Calendar.v3.Data.Event>(events);
            }
            else
            {
                // Null means only that no calendar matched, which keeps it distinct from an empty
                // week.
                return null;
            }
        }
    }
}
