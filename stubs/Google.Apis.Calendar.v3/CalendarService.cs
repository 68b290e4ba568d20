// Stand-in for Google's Google.Apis.Calendar.v3 client, which NuGet does not serve here. It holds
// only the members that CalendarScreenSaver calls, and makes real GETs on the Calendar REST paths
// through Google.Apis's own service and request classes.
using System;
using System.Collections.Generic;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Calendar.v3
{
    public class CalendarService : BaseClientService
    {
        public CalendarService(Initializer initializer) : base(initializer)
        {
            CalendarList = new CalendarListResource(this);
            Events = new EventsResource(this);
        }

        /// <summary>
        /// Only the Calendar scope is defined here; the library's Scope class also lists read-only
        /// and narrower scopes such as CalendarReadonly.
        /// </summary>
        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        public CalendarListResource CalendarList { get; private set; }

        public EventsResource Events { get; private set; }

        public override string Name
        {
            get { return "calendar"; }
        }

        /// <summary>
        /// Initializer.BaseUri when given, else GOOGLE_CALENDAR_BASE_URI, else Google's address.
        /// </summary>
        public override string BaseUri
        {
            get
            {
                // The environment-variable step exists only in this stub; the library returns the
                // initializer's override or else its fixed address.
                return BaseUriOverride
                    ?? Environment.GetEnvironmentVariable("GOOGLE_CALENDAR_BASE_URI")
                    ?? "https://www.googleapis.com/calendar/v3/";
            }
        }

        public override string BasePath
        {
            get { return "calendar/v3/"; }
        }

        public override IList<string> Features
        {
            get { return new string[0]; }
        }
    }

    public class CalendarListResource
    {
        private readonly CalendarService _service;

        public CalendarListResource(CalendarService service)
        {
            _service = service;
        }

        public ListRequest List()
        {
            return new ListRequest(_service);
        }

        public class ListRequest : ClientServiceRequest<CalendarList>
        {
            public ListRequest(CalendarService service) : base(service)
            {
                // No query parameters are registered here, while the library's calendar-list
                // request accepts maxResults, pageToken, showHidden and others.
                InitParameters();
            }

            public override string MethodName
            {
                get { return "list"; }
            }

            public override string HttpMethod
            {
                get { return "GET"; }
            }

            public override string RestPath
            {
                get { return "users/me/calendarList"; }
            }
        }
    }

    public class EventsResource
    {
        private readonly CalendarService _service;

        public EventsResource(CalendarService service)
        {
            _service = service;
        }

        public ListRequest List(string calendarId)
        {
            return new ListRequest(_service, calendarId);
        }

        public class ListRequest : ClientServiceRequest<Events>
        {
            public ListRequest(CalendarService service, string calendarId) : base(service)
            {
                CalendarId = calendarId;
                InitParameters();
            }

            [RequestParameter("calendarId", RequestParameterType.Path)]
            public string CalendarId { get; private set; }

            [RequestParameter("timeMin", RequestParameterType.Query)]
            public DateTime? TimeMin { get; set; }

            [RequestParameter("timeMax", RequestParameterType.Query)]
            public DateTime? TimeMax { get; set; }

            [RequestParameter("singleEvents", RequestParameterType.Query)]
            public bool? SingleEvents { get; set; }

            public override string MethodName
            {
                get { return "list"; }
            }

            public override string HttpMethod
            {
                get { return "GET"; }
            }

            public override string RestPath
            {
                get { return "calendars/{calendarId}/events"; }
            }

            /// <summary>
            /// Only these four parameters are registered, while the library's events request also
            /// takes maxResults, pageToken, orderBy, q and others.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("calendarId", new Parameter { Name = "calendarId", IsRequired = true, ParameterType = "path" });
                RequestParameters.Add("timeMin", new Parameter { Name = "timeMin", IsRequired = false, ParameterType = "query" });
                RequestParameters.Add("timeMax", new Parameter { Name = "timeMax", IsRequired = false, ParameterType = "query" });
                RequestParameters.Add("singleEvents", new Parameter { Name = "singleEvents", IsRequired = false, ParameterType = "query" });
            }
        }
    }
}
