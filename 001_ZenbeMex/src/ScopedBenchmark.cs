/*
 * Times a using scope. Construction forces a garbage collection, then starts a stopwatch and
 * records its starting ticks. Dispose calls Finish, which by default stores the subclass's
 * CreateAction batch into the record set. GetElapsedTime converts the ticks since the start to
 * milliseconds.
 */
using System;
using System.Diagnostics;

internal abstract class ScopedBenchmark : IDisposable
{
    protected abstract RecordBatch CreateAction();

    protected ScopedBenchmark(IRecordSet records) : this()
    {
        Records = records;
    }

    private ScopedBenchmark()
    {
        // The collection runs before the stopwatch starts, so its cost stays out of the measured
        // time.
        GC.Collect();
        Watch = Stopwatch.StartNew();
        StartTicks = Watch.ElapsedTicks;
    }

    private long StartTicks { get; }

    private Stopwatch Watch { get; }

    private IRecordSet Records { get; }

    public decimal GetElapsedTime()
    {
        return TickConverter.ToMilliseconds(Watch.ElapsedTicks - StartTicks);
    }

    protected virtual Snapshot CreateSnapshot()
    {
        return new Snapshot();
    }

    protected virtual void Finish()
    {
        StoreResult();
    }

    private void StoreResult()
    {
        Records.SetBatch(CreateAction());
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void ReleaseResources(bool disposing)
    {
        if (disposing)
            Finish();
    }
}
