// Stand-in for the third-party WpfScheduler control, which NuGet does not serve. It has no week
// grid: each added event is shown as one line (start, end, subject) of a list inside the control.
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfScheduler
{
    public class Event
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public Brush Color { get; set; }
    }

    public class Scheduler : UserControl
    {
        private readonly ListBox _events = new ListBox();

        public Scheduler()
        {
            Content = _events;
        }

        public void AddEvent(Event e)
        {
            _events.Items.Add(new TextBlock
            {
                Text = String.Format("{0:g} - {1:g}  {2}", e.Start, e.End, e.Subject),
                Foreground = e.Color
            });
        }
    }
}
