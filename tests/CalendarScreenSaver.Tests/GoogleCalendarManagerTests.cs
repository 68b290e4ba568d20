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
                + Event("Next week", monday.AddDays(7), monday.AddDays(7).AddHours(1))
                + "]}, {\"id\": \"home\", \"summary\": \"Home\", \"events\": []}]");

            // The token a first consent would have stored, so that AuthorizeAsync opens no browser.
            string user = "tester-" + Guid.NewGuid().ToString("N");
            var tokenStore = new FileDataStore("MyCalendar");
            await tokenStore.StoreAsync(user, new TokenResponse
            {
                AccessToken = "access",
                RefreshToken = "refresh",
                ExpiresInSeconds = 3600,
                IssuedUtc = DateTime.UtcNow
            });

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
                var found = Assert.Single(events);
                Assert.Equal("Planning", found.Summary);
                Assert.Equal("about Planning", found.Description);
                Assert.Equal(monday.AddDays(2).AddHours(10), found.Start.DateTime);
                Assert.Equal(monday.AddDays(2).AddHours(11), found.End.DateTime);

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
