using System;
using System.Threading;

/// <summary>
/// Process-wide singleton; each single-element array is guarded by its own lock.
/// </summary>
internal sealed class PerformanceCounters
{
    internal decimal[] decimalValues = new decimal[] { 0M };
    internal long[] longValues = new long[] { 0L };
    internal readonly object longLock = new object();
    internal readonly object decimalLock = new object();
    private long[] tickValues = new[] { 0L };
    private readonly object tickLock = new object();
    internal long[] idValues = new long[] { -1L };
    internal int[] flagValues = new int[] { 0 };
    internal readonly object idLock = new object();
    internal long[] idCache = new long[] { -1L };
    internal readonly object flagLock = new object();

    private PerformanceCounters()
    {
        this.idValues[0] = -1L;
        this.flagValues[0] = 0;
        this.idCache[0] = -1L;
    }

    private static readonly PerformanceCounters instance = new PerformanceCounters();

    public static PerformanceCounters GetInstance()
    {
        return instance;
    }

    internal long ReadTick()
    {
        long result = 0;
        var locker = this.tickLock;

        // ReSharper disable once RedundantNameQualifier
        System.Threading.Monitor.Enter(locker);
        try
        {
            result = this.tickValues[0];
        }
        finally
        {
            // ReSharper disable once RedundantNameQualifier
            System.Threading.Monitor.Exit(locker);
        }

        return result;
    }

    internal void WriteTick(long a)
    {
        var locker = this.tickLock;

        // ReSharper disable once RedundantNameQualifier
        System.Threading.Monitor.Enter(locker);
        try
        {
            this.tickValues[0] = a;
        }
        finally
        {
            // ReSharper disable once RedundantNameQualifier
            System.Threading.Monitor.Exit(locker);
        }
    }

    /// <summary>
    /// Starts the worker thread and stores the start time.
    /// </summary>
    internal void StartWorker()
    {
        // The start time is recorded after the thread has started, so the worker may briefly read
        // the previous tick.
        var thread = new System.Threading.Thread(BackgroundWorker.GetInstance().Run);
        thread.Start();
        this.WriteTick(DateTime.Now.Ticks);
    }

    /// <summary>
    /// Takes the stored decimal value and resets it.
    /// </summary>
    /// <returns>The stored value.</returns>
    internal decimal TakeDecimal()
    {
        decimal result;
        result = 0;
        var locker = this.decimalLock;

        // ReSharper disable once RedundantNameQualifier
        System.Threading.Monitor.Enter(locker);
        try
        {
            result = this.decimalValues[0];
            this.decimalValues[0] = 0;
        }
        finally
        {
            // ReSharper disable once RedundantNameQualifier
            System.Threading.Monitor.Exit(locker);
        }

        return result;
    }

    /// <summary>
    /// Takes the stored long value and resets it.
    /// </summary>
    /// <returns>The stored value.</returns>
    internal long TakeLong()
    {
        long result = 0;
        var locker = this.longLock;

        // ReSharper disable once RedundantNameQualifier
        System.Threading.Monitor.Enter(locker);
        try
        {
            result = this.longValues[0];
            this.longValues[0] = 0;
        }
        finally
        {
            // ReSharper disable once RedundantNameQualifier
            System.Threading.Monitor.Exit(locker);
        }

        return result;
    }
}
