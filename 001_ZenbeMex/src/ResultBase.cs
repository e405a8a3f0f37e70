/*
 * Times a span from construction and, on disposal, hands a derived class's measurement to the slot
 * given at construction. The constructor forces a collection, then starts a stopwatch that
 * ElapsedMilliseconds reads at any point. Dispose runs Flush, which calls CreateMeasurement and
 * adds its result to the slot, so derived classes supply the measurement and may extend Flush.
 */
using System;
using System.Diagnostics;

internal abstract class ResultBase : IDisposable
{
    protected ResultBase(IListSlot d) : this()
    {
        slot = d;
    }

    private ResultBase()
    {
        // Run garbage collection and take timestamp.
        GC.Collect();
        stopwatch = Stopwatch.StartNew();
        startTicks = GetStopwatch().ElapsedTicks;
    }

    /// <summary>
    /// Elapsed time from object creation.
    /// </summary>
    public decimal ElapsedMilliseconds()
    {
        // Ticks become milliseconds through the stopwatch frequency: at 10,000,000 ticks per
        // second, 25,000 elapsed ticks gives 2.5.
        return (decimal)(GetStopwatch().ElapsedTicks - GetStartTicks()) * 1000m / Stopwatch.Frequency;
    }

    protected abstract IColumnSet CreateMeasurement();

    protected virtual AccessLevel CreateSnapshot()
    {
        return new AccessLevel();
    }

    protected virtual void Flush()
    {
        AttachColumns();
    }

    private void AttachColumns()
    {
        GetSlot().AddColumnSet(CreateMeasurement());
        GetSlot();
    }

    private long GetStartTicks()
    {
        return startTicks;
    }

    private Stopwatch GetStopwatch()
    {
        return stopwatch;
    }

    private IListSlot GetSlot()
    {
        return slot;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly long startTicks;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stopwatch stopwatch;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IListSlot slot;

    public void Dispose()
    {
        Dispose4(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// With d false nothing is flushed, so the measurement reaches the slot only through Dispose.
    /// </summary>
    protected virtual void Dispose4(bool d)
    {
        if (d)
            Flush();
    }
}
