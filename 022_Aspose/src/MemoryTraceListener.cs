using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

/// <summary>
/// Tracer with in memory fixed length buffer.
/// </summary>
internal sealed class MemoryTraceListener : ILogger
{
    /// <summary>
    /// Trace output buffer.
    /// </summary>
    private readonly Queue<string> traceOutput;

    /// <summary>
    /// Synchronization handle is reserved for internal use.
    /// </summary>
    private readonly object syncHandle;

    /// <summary>
    /// Trace level.
    /// </summary>
    private TraceLevel traceLevel;

    /// <summary>
    /// Initializes a new instance of the <see cref="MemoryTraceListener"/> class.
    /// </summary>
    public MemoryTraceListener()
    {
        // Verbose by default, so records of every level are kept.
        this.SetLevel(TraceLevel.Verbose);
        this.traceOutput = new Queue<string>();
        this.syncHandle = new object();
    }

    /// <summary>
    /// Gets the trace level.
    /// </summary>
    /// <returns>The trace level.</returns>
    public TraceLevel GetTraceLevel()
    {
        return this.traceLevel;
    }

    /// <summary>
    /// Sets the trace level.
    /// </summary>
    /// <param name="level">The trace level.</param>
    public void SetLevel(TraceLevel level)
    {
        this.traceLevel = level;
    }

    /// <summary>
    /// Traces the specified level.
    /// </summary>
    /// <param name="level">Level of trace.</param>
    /// <param name="message">The message.</param>
    /// <param name="exception">The exception.</param>
    public void Trace(TraceLevel level, string message, Exception exception)
    {
        var strBuilder = new System.Text.StringBuilder();

        // Local time with seven fractional digits, in the invariant culture, so the layout does
        // not change with the thread culture.
        var now = DateTime.Now;
        strBuilder.Append(now.ToString(
            "yyyy-MM-dd HH:mm:ss.fffffff",
            CultureInfo.InvariantCulture));
        strBuilder.Append(' ');
        // "F" writes the enum name rather than its number.
        strBuilder.Append(level.ToString("F"));
        strBuilder.Append(' ');
        strBuilder.Append(message);
        string traceMessage = strBuilder.ToString();

        // Only the queue update is locked; the message is built outside the lock.
        lock (this.syncHandle)
        {
            // Caps the buffer at 1000 records: the oldest is dropped before the new one is added.
            if (this.traceOutput.Count >= 1000)
                this.traceOutput.Dequeue();
            this.traceOutput.Enqueue(traceMessage);
        }
    }

    /// <summary>
    /// Gets the output.
    /// </summary>
    /// <returns>Output strings.</returns>
    public IEnumerable<string> GetEntries()
    {
        lock (this.syncHandle)
        {
            return this.traceOutput.ToArray();
        }
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
        System.Text.StringBuilder builder;
        // Locked so the joined text is a consistent snapshot. Records are separated by line
        // breaks, with none after the last.
        lock (this.syncHandle)
        {
            builder = new System.Text.StringBuilder();
            foreach (string traceRecord in this.traceOutput)
            {
                if (builder.Length > 0)
                    builder.AppendLine();
                builder.Append(traceRecord);
            }

            return builder.ToString();
        }
    }
}
