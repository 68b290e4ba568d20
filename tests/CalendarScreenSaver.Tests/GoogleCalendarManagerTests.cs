/*
 * Runs GetMyEventsAsync end to end against a local Python server that serves Calendar JSON from a
 * temporary file. The test stores an unexpired token under a fresh user key and points the client
 * at the server's printed address through GOOGLE_CALENDAR_BASE_URI. It expects a padded lower-case
 * name to find the Work calendar and an unknown name to give null; the finally block stops the
 * server and removes the token and file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Util.Store;
using Xunit;

namespace CalendarScreenSaver.Tests
{
    public class GoogleCalendarManagerTests
    {
        /// <summary>
        /// Builds one event object in Calendar JSON; the K specifier writes the local offset,
        /// because the times come from DateTime.Now, so each value names an exact instant.
        /// </summary>
        private static string Event(string summary, DateTime start, DateTime end)
        {
            return String.Format("{{\"summary\": \"{0}\", \"description\": \"about {0}\", \"start\": {{\"dateTime\": \"{1:yyyy-MM-dd'T'HH:mm:ssK}\"}}, \"end\": {{\"dateTime\": \"{2:yyyy-MM-dd'T'HH:mm:ssK}\"}}}}", summary, start, end);
        }

        [Fact]
        public async Task GetMyEventsAsync_ReturnsThisWeeksEventsOfTheNamedCalendar_OrNull()
        {
            DateTime monday = DateTime.Now.StartOfWeek(DayOfWeek.Monday);
            string dataFile = Path.GetTempFileName();
            File.WriteAllText(dataFile, "[{\"id\": \"work@group\", \"summary\": \"Work\", \"events\": ["
                + Event("Planning", monday.AddDays(2).AddHours(10), monday.AddDays(2).AddHours(11)) + ", "
                + Event("Last week", monday.AddDays(-1).AddHours(10), monday.AddDays(-1).AddHours(11)) + ", "
                + Event("Next week", monday.AddDays(7), monday.AddDays(7).AddHours(1)) + ", "
                + "{\"summary\": \"Holiday\", \"start\": {\"date\": \"" + monday.AddDays(3).ToString("yyyy-MM-dd") + "\"}, \"end\": {\"date\": \"" + monday.AddDays(4).ToString("yyyy-MM-dd") + "\"}}, "
                + "{\"recurrence\": [\"RRULE:FREQ=WEEKLY\"], " + Event("Swim", monday.AddDays(-13).AddHours(7), monday.AddDays(-13).AddHours(8)).Substring(1)
                + "]}, {\"id\": \"home\", \"summary\": \"Home\", \"events\": []}]");

            // The token a first consent would have stored, so that AuthorizeAsync opens no browser.
            string user = "tester-" + Guid.NewGuid().ToString("N");
            var tokenStore = new FileDataStore("MyCalendar");
            // Issued now with an hour to live, the token is not stale, so the client has no
            // refresh to make during the test.
            await tokenStore.StoreAsync(user, new TokenResponse
            {
                AccessToken = "access",
                RefreshToken = "refresh",
                ExpiresInSeconds = 3600,
                IssuedUtc = DateTime.UtcNow
            });

            // Standard output is redirected so its first line can be read as the base address, and
            // the data file path is quoted in case it holds spaces.
            var server = Process.Start(new ProcessStartInfo("python3", "calendar_server.py 0 \"" + dataFile + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
            });
            try
            {
                Environment.SetEnvironmentVariable("GOOGLE_CALENDAR_BASE_URI", server.StandardOutput.ReadLine());
                var manager = new GoogleCalendarManager();

                var events = await manager.GetMyEventsAsync(new Settings { UserName = user, CalendarName = " work " });
                // Last week (the Sunday before) and Next week (starting exactly at next Monday
                // midnight) must be left out, leaving Planning, Holiday and Swim in that order.
                Assert.Equal(3, events.Count);
                var found = events[0];
                Assert.Equal("Planning", found.Summary);
                Assert.Equal("about Planning", found.Description);
                Assert.Equal(monday.AddDays(2).AddHours(10), found.Start.DateTime);
                Assert.Equal(monday.AddDays(2).AddHours(11), found.End.DateTime);
                // An all-day event has only dates, and a weekly one comes as this week's occurrence.
                Assert.Null(events[1].Start.DateTime);
                Assert.Equal(monday.AddDays(3).ToString("yyyy-MM-dd"), events[1].Start.Date);
                Assert.Equal(monday.AddDays(1).AddHours(7), events[2].Start.DateTime);

                Assert.Null(await manager.GetMyEventsAsync(new Settings { UserName = user, CalendarName = "Gym" }));
            }
            finally
            {
                server.Kill();
                await tokenStore.DeleteAsync<TokenResponse>(user);
                File.Delete(dataFile);
            }
        }
    }
}
