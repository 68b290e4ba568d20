#!/usr/bin/env python3
# Stand-in for Google's Calendar server (Python 3 standard library only), for the tests.
# Usage: calendar_server.py PORT DATA.json; it binds 127.0.0.1:PORT (0 takes a free port) and
# prints its base URL first. DATA.json is a list of calendars:
# {"id", "summary", "events": [{"summary", "description", "start": {"dateTime"} or {"date"}, "end": ...,
# "recurrence": ["RRULE:FREQ=DAILY or WEEKLY;INTERVAL=n;COUNT=n"] (optional)}]}
import json
import sys
from datetime import datetime, timedelta
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit, parse_qs, unquote

BASE = '/calendar/v3/'


def parse_time(text):
    # A date alone, as an all-day event has, is local midnight.
    return datetime.fromisoformat(text.replace('Z', '+00:00')).astimezone()


def occurrences(event, time_max):
    """Start and end of each occurrence that starts before time_max, at the same local time."""
    start, end = (parse_time(event[k].get('dateTime') or event[k]['date']) for k in ('start', 'end'))
    rule = dict(p.split('=') for p in event['recurrence'][0][len('RRULE:'):].split(';')) if 'recurrence' in event else {'FREQ': 'DAILY', 'COUNT': '1'}
    step = timedelta(days=int(rule.get('INTERVAL', 1)) * {'DAILY': 1, 'WEEKLY': 7}[rule['FREQ']])
    count, n = int(rule.get('COUNT', 0)) or None, 0
    while start < time_max and n != count:
        yield start, end
        n += 1
        start, end = ((t.replace(tzinfo=None) + step).astimezone() for t in (start, end))


def instance(event, start, end):
    when = lambda like, t: {'dateTime': t.isoformat()} if 'dateTime' in like else {'date': t.date().isoformat()}
    return dict({k: v for k, v in event.items() if k != 'recurrence'}, start=when(event['start'], start), end=when(event['end'], end))


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        if not self.headers.get('Authorization', '').startswith('Bearer '):
            return self.answer(401, {'error': 'no bearer token'})
        url = urlsplit(self.path)
        path = url.path[len(BASE):] if url.path.startswith(BASE) else None
        if path == 'users/me/calendarList':
            return self.answer(200, {'items': [{'id': c['id'], 'summary': c['summary']} for c in CALENDARS]})
        parts = path.split('/') if path else []
        if len(parts) == 3 and parts[0] == 'calendars' and parts[2] == 'events':
            calendar = next((c for c in CALENDARS if c['id'] == unquote(parts[1])), None)
            if calendar is not None:
                query = parse_qs(url.query)
                time_min = parse_time(query['timeMin'][0])
                time_max = parse_time(query['timeMax'][0])
                # Without singleEvents=true a recurring event comes once, as written, with its first start.
                single = query.get('singleEvents', ['false'])[0] == 'true'
                items = []
                for e in calendar['events']:
                    found = [instance(e, s, t) for s, t in occurrences(e, time_max) if t > time_min]
                    items += found if single else [e] if found else []
                return self.answer(200, {'items': items})
        self.answer(404, {'error': 'not found'})

    def answer(self, status, body):
        data = json.dumps(body).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'application/json; charset=UTF-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == '__main__':
    with open(sys.argv[2], encoding='utf-8') as f:
        CALENDARS = json.load(f)
    server = HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler)
    print('http://127.0.0.1:%d%s' % (server.server_address[1], BASE), flush=True)
    server.serve_forever()
