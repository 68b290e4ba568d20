// Stand-in for the data classes of Google's Google.Apis.Calendar.v3 client, which NuGet does not
// serve here: only the fields that CalendarScreenSaver reads, named as in the Calendar JSON.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarList
    {
        [JsonProperty("items")]
        public IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }
    }

    public class Events
    {
        [JsonProperty("items")]
        public IList<Event> Items { get; set; }
    }

    public class Event
    {
        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("start")]
        public EventDateTime Start { get; set; }

        [JsonProperty("end")]
        public EventDateTime End { get; set; }
    }

    public class EventDateTime
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("dateTime")]
        public System.DateTime? DateTime { get; set; }
    }
}
