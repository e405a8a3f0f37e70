using System;
using System.Threading;

/// <summary>
/// Process-wide usage totals. Now and then a report runs on a new thread, gated by elapsed time and
/// the running total.
/// </summary>
internal sealed class PerfCounters : INumericValue
{
    private const decimal DecimalFlushThreshold = 100m;

    private long[] countsA;

    private long[] countsB;

    private int[] countsInts;

    private object slotA;

    private object slotB;

    private long[] countsC;

    private object slotC;

    private long[] countsD;

    private object slotD;

    private decimal[] decimalTotal = new decimal[1];

    private long[] longTotal = new long[1];

    private readonly object longLock = new object();

    private readonly object decimalLock = new object();

    private long[] lastFlushTicks = new long[1];

    private readonly object flushLock = new object();

    /// <summary>
    /// Every long counter starts at -1; the int counter starts at 0.
    /// </summary>
    private PerfCounters()
    {
        this.SetSlotA(new object());
        this.SetSlotB(new object());
        this.SetSlotD(new object());
        this.SetCountsA(new long[1]);
        this.SetCountsB(new long[1]);
        this.SetCountsC(new long[1]);
        this.SetCountsInts(new int[1]);
        this.SetCountsD(new long[1]);
        GetCountsA()[0] = -1L;
        GetCountsInts()[0] = 0;
        GetCountsB()[0] = -1L;
        GetCountsC()[0] = -1L;
        GetCountsD()[0] = -1L;
    }

    private static readonly INumericValue instance = new PerfCounters();

    public static INumericValue GetInstance()
    {
        return PerfCounters.instance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long[] GetCountsA()
    {
        return countsA;
    }

    private void SetCountsA(long[] value)
    {
        countsA = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long[] GetCountsB()
    {
        return countsB;
    }

    private void SetCountsB(long[] value)
    {
        countsB = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int[] GetCountsInts()
    {
        return countsInts;
    }

    private void SetCountsInts(int[] value)
    {
        countsInts = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetSlotA()
    {
        return slotA;
    }

    private void SetSlotA(object value)
    {
        slotA = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetSlotB()
    {
        return slotB;
    }

    private void SetSlotB(object value)
    {
        slotB = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long[] GetCountsC()
    {
        return countsC;
    }

    private void SetCountsC(long[] value)
    {
        countsC = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetSlotC()
    {
        return slotC;
    }

    private void SetSlotC(object value)
    {
        slotC = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long[] GetCountsD()
    {
        return countsD;
    }

    private void SetCountsD(long[] value)
    {
        countsD = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetSlotD()
    {
        return slotD;
    }

    private void SetSlotD(object value)
    {
        slotD = value;
    }

    /// <summary>
    /// Access to the last flush time is locked because reports can be started from any thread.
    /// </summary>
    private long GetLastFlushTicks()
    {
        long result = 0L;
        lock (flushLock)
        {
            result = lastFlushTicks[0];
        }
        return result;
    }

    private void SetLastFlushTicks(long ticks)
    {
        lock (flushLock)
        {
            lastFlushTicks[0] = ticks;
        }
    }

    public void AddDecimal(decimal value)
    {
        AddDecimalAndMaybeFlush(value, true);
    }

    public void AddLong(long value)
    {
        AddLongAndMaybeFlush(value, true);
    }

    public void AddLongAndMaybeFlush(long value, bool flush)
    {
        // Calls into mnm before the first count when mnm.cxda() returns 0.
        if (mnm.cxda() == 0)
        {
            mnm.cxcy().cxcz();
        }
        long total = 0L;
        lock (longLock)
        {
            longTotal[0] += value;
            total = longTotal[0];
        }
        if (flush)
        {
            bool shouldFlush = false;
            long elapsed = DateTime.Now.Ticks - GetLastFlushTicks();
            // Ticks are 100 ns. 432000000000 is 12 hours and 50000000 is 5 s. A report starts
            // after 12 hours, or after 5 s once the total exceeds 30. The last flush time starts
            // at 0, so the first call reports.
            if (elapsed > 432000000000L || (elapsed > 50000000L && total > 30L))
            {
                shouldFlush = true;
            }
            if (shouldFlush)
            {
                Thread reportThread = new Thread(new ThreadStart(mnm.cxcy().cxdf));
                reportThread.Start();
                // The timestamp is set only after the thread starts, so a start failure leaves the
                // old time in place.
                SetLastFlushTicks(DateTime.Now.Ticks);
            }
        }
    }

    public void AddDecimalAndMaybeFlush(decimal value, bool flush)
    {
        if (mnm.cxda() == 0)
        {
            mnm.cxcy().cxcz();
        }
        decimal total = default(decimal);
        lock (decimalLock)
        {
            decimalTotal[0] = decimalTotal[0] + value;
            total = decimalTotal[0];
        }
        if (flush)
        {
            bool shouldFlush = false;
            long elapsed = DateTime.Now.Ticks - GetLastFlushTicks();
            // Same timing rule as the long total, but the threshold is 100.
            if (elapsed > 432000000000L || (elapsed > 50000000L && total > DecimalFlushThreshold))
            {
                shouldFlush = true;
            }
            if (shouldFlush)
            {
                Thread reportThread = new Thread(new ThreadStart(mnm.cxcy().cxdf));
                reportThread.Start();
                SetLastFlushTicks(DateTime.Now.Ticks);
            }
        }
    }

    /// <summary>
    /// Reads and resets under one lock, so no concurrent add is lost between the read and the
    /// reset.
    /// </summary>
    public decimal TakeDecimal()
    {
        decimal result = default(decimal);
        lock (decimalLock)
        {
            result = decimalTotal[0];
            decimalTotal[0] = default(decimal);
        }
        return result;
    }

    public long TakeLong()
    {
        long result = 0L;
        lock (longLock)
        {
            result = longTotal[0];
            longTotal[0] = 0L;
        }
        return result;
    }
}
