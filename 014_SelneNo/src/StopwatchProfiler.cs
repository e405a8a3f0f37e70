/*
 * Times a sequence of named segments with one Stopwatch and reports each segment's share of their
 * combined time. StartSegment closes the running segment before starting the next. A final
 * RecordSegment is needed to close the last segment before ToString.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class StopwatchProfiler
{
    private readonly Stopwatch stopwatch;
    private readonly List<ProfileEntry> entries;
    private string scope;

    public StopwatchProfiler()
    {
        stopwatch = new Stopwatch();
        entries = new List<ProfileEntry>();
    }

    public void StartSegment(string name)
    {
        // Records the previous segment while the stopwatch still holds its time; the Reset inside
        // then starts the new segment from zero.
        RecordSegment();
        scope = name;
        stopwatch.Start();
    }

    public void RecordSegment()
    {
        // Before the first StartSegment the scope is null and nothing is recorded. The scope is
        // cleared after recording, so a second call records nothing.
        if (!string.IsNullOrEmpty(scope))
        {
            var entry = new ProfileEntry();
            entry.SetName(scope);
            entry.SetElapsed(stopwatch.Elapsed);
            entries.Add(entry);
            scope = null;
        }

        stopwatch.Reset();
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        var timeSpan = TimeSpan.Zero;
        foreach (var item in entries)
        {
            timeSpan += item.Elapsed();
        }

        foreach (var item in entries)
        {
            // Example: segments of 30 ms and 10 ms print 75.00% and 25.00%; if every entry is
            // zero, the division yields NaN.
            var percent = (item.Elapsed().TotalMilliseconds / timeSpan.TotalMilliseconds) * 100.0;
            builder.AppendLine(string.Format("{0} -- {1:F2}% ({2})", item.Name(), percent, item.Elapsed()));
        }

        // With no entries only this line is written, showing a zero total.
        builder.AppendLine(string.Format("Total -- {0}", timeSpan));
        return builder.ToString();
    }

    private sealed class ProfileEntry
    {
        private string name;
        private TimeSpan elapsed;

        public string Name()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public TimeSpan Elapsed()
        {
            return elapsed;
        }

        public void SetElapsed(TimeSpan value)
        {
            elapsed = value;
        }
    }
}
