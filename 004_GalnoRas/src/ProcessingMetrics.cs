/*
 * Collects figures for one processing run: counters, a ratio, a size, start and finish times, tags
 * and three lists of item names. Values are set internally and read publicly.
 */
using System;
using System.Collections.Generic;

internal sealed class ProcessingMetrics
{
    private readonly List<string> allowedItems = new List<string>();
    private readonly List<string> blockedItems = new List<string>();
    private readonly List<string> pendingItems = new List<string>();
    private int count;
    private int offset;
    private double ratio;
    private int priority;
    private long size;
    private DateTime started;
    private DateTime finished;
    private string[] tags;

    /// <summary>
    /// The start time is stamped at construction, so GetElapsed() is negative until Finished is
    /// set, because finished begins at DateTime's default.
    /// </summary>
    public ProcessingMetrics() => this.Started(DateTime.Now);

    public int Count() => this.count;

    internal void Count(int value) => this.count = value;

    public int Offset() => this.offset;

    internal void Offset(int value) => this.offset = value;

    public double Ratio() => this.ratio;

    internal void Ratio(double value) => this.ratio = value;

    public int Priority() => this.priority;

    internal void Priority(int value) => this.priority = value;

    public long Size() => this.size;

    internal void Size(long value) => this.size = value;

    public DateTime Started() => this.started;

    internal void Started(DateTime value) => this.started = value;

    public DateTime Finished() => this.finished;

    internal void Finished(DateTime value) => this.finished = value;

    public TimeSpan GetElapsed() => this.Finished() - this.Started();

    public string[] Tags() => this.tags;

    internal void Tags(string[] value) => this.tags = value;

    /// <summary>
    /// Each call returns a fresh array copy, so callers cannot alter the lists; Tags(), by
    /// contrast, returns the stored array itself.
    /// </summary>
    public string[] GetAllowedItems() => this.allowedItems.ToArray();

    public string[] GetBlockedItems() => this.blockedItems.ToArray();

    public string[] GetPendingItems() => this.pendingItems.ToArray();

    internal void AddAllowed(string item)
    {
        // An item that is already blocked is not recorded as allowed. Blocking an item later does
        // not remove it from the allowed list, and duplicates are kept in all three lists.
        if (this.blockedItems.Contains(item))
            return;
        this.allowedItems.Add(item);
    }

    internal void AddBlocked(string item) => this.blockedItems.Add(item);

    internal void AddPending(string item) => this.pendingItems.Add(item);
}
