/*
 * Formats each logged message as a timestamp, the level and the text, then appends it to a queue
 * capped at 1000 entries that drops the oldest entry first. One lock object guards the queue for
 * Log, GetEntries and ToString, so changes from logging threads and reads by readers never
 * interleave. The level defaults to Verbose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

/// <summary>
/// Keeps the latest log messages in memory.
/// </summary>
internal sealed class InMemoryTraceListener : ILogger2
{
    private readonly Queue<string> entries;

    private readonly object syncRoot;

    private TraceLevel level;

    /// <summary>
    /// Initializes a new instance of the <see cref="InMemoryTraceListener"/> class.
    /// </summary>
    public InMemoryTraceListener()
    {
        this.SetLevel(TraceLevel.Verbose);
        this.entries = new Queue<string>();
        this.syncRoot = new object();
    }

    public TraceLevel GetLevel()
    {
        return this.level;
    }

    public void SetLevel(TraceLevel value)
    {
        this.level = value;
    }

    public void Log(TraceLevel traceLevel, string message, Exception exception)
    {
        // The entry text is built before the lock is taken, so the lock covers only the queue
        // update.
        StringBuilder builder = new StringBuilder();
        DateTime now = DateTime.Now;
        builder.Append(now.ToString(StringTable.GetString(1523574558), CultureInfo.InvariantCulture));
        builder.Append(' ');
        builder.Append(traceLevel.ToString(StringTable.GetString(1523046918)));
        builder.Append(' ');
        builder.Append(message);
        string entry = builder.ToString();
        lock (this.syncRoot)
        {
            // At 1000 entries the oldest is removed first, so the count never exceeds 1000; the
            // 1001st call leaves entries 2 to 1001.
            if (this.entries.Count >= 1000)
            {
                this.entries.Dequeue();
            }

            this.entries.Enqueue(entry);
        }
    }

    public IEnumerable<string> GetEntries()
    {
        lock (this.syncRoot)
        {
            // Returns a copy, so callers can enumerate it while later Log calls change the queue.
            return this.entries.ToArray();
        }
    }

    public override string ToString()
    {
        lock (this.syncRoot)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string entry in this.entries)
            {
                // Newlines go only between entries, with none at the end; an empty queue gives an
                // empty string.
                if (builder.Length > 0)
                {
                    builder.AppendLine();
                }

                builder.Append(entry);
            }

            return builder.ToString();
        }
    }
}
