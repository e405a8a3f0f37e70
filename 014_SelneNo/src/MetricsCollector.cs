using System.Threading;
using System;

/// <summary>
/// Process-wide accumulator of a long total and a decimal total. Each total has its own lock, and
/// reading a total resets it to zero.
/// </summary>
[ub]
internal sealed class MetricsCollector : IValueAccessor
{
    private static readonly IValueAccessor instance = new MetricsCollector();

    private readonly decimal[] decimalTotal = new decimal[1];
    private readonly long[] longTotal = new long[1];
    private readonly object longLock = new object();
    private readonly object decimalLock = new object();
    private readonly long[] lastRefreshTicks = new long[1];
    private readonly object refreshLock = new object();

    private long[] longValues;
    private long[] longTable;
    private int[] intValues;
    private object rawValue;
    private object boxedValue;

    private MetricsCollector()
    {
        SetRawValue(new object());
        SetBoxedValue(new object());
        SetLongValues(new long[1]);
        SetLongTable(new long[1]);
        SetIntValues(new int[1]);
        this.LongValues()[0] = -1;
        this.__nd3aea943adbbaad34d7b00e4()[0] = 0;
        this.LongTable()[0] = -1;
    }

    public static IValueAccessor GetInstance()
    {
        return instance;
    }

    public long[] LongValues()
    {
        return longValues;
    }

    private void SetLongValues(long[] a)
    {
        longValues = a;
    }

    public long[] LongTable()
    {
        return longTable;
    }

    private void SetLongTable(long[] a)
    {
        longTable = a;
    }

    public int[] __nd3aea943adbbaad34d7b00e4()
    {
        return intValues;
    }

    private void SetIntValues(int[] a)
    {
        intValues = a;
    }

    public object RawValue()
    {
        return rawValue;
    }

    private void SetRawValue(object a)
    {
        rawValue = a;
    }

    public object BoxedValue()
    {
        return boxedValue;
    }

    private void SetBoxedValue(object a)
    {
        boxedValue = a;
    }

    private long GetLastRefreshTicks()
    {
        var val = 0L;
        lock (refreshLock)
        {
            val = lastRefreshTicks[0];
        }

        return val;
    }

    private void SetLastRefreshTicks(long a)
    {
        lock (refreshLock)
            lastRefreshTicks[0] = a;
    }

    private static readonly decimal DecimalThreshold = 100;

    public void SetDecimal(decimal a)
    {
        this.SetDecimal(a, true);
    }

    public void SetLong(long a)
    {
        this.SetLong(a, true);
    }

    /// <summary>
    /// Nothing is counted while GetPrimaryBuffer returns zero. The total is read under the same
    /// lock as the add, so the threshold test sees the value this call produced.
    /// </summary>
    public void SetLong(long a, bool b)
    {
        if ((int) DispatchProxy.GetPrimaryBuffer() == 0)
            return;
        var rowNum = 0L;
        lock (longLock)
        {
            longTotal[0] += a;
            rowNum = longTotal[0];
        }

        if (b)
        {
            var isMT = false;
            var spRendT = DateTime.Now.Ticks - GetLastRefreshTicks();
            // A tick is 100 ns, so 432000000000 ticks is 12 hours and 50000000 ticks is 5 seconds.
            // A refresh starts after 12 hours, or after 5 seconds once the total exceeds 30.
            if (spRendT > 432000000000L || spRendT > 50000000 && rowNum > 30)
                isMT = true;
            if (isMT)
            {
                // The refresh runs on a new thread, so the caller does not wait for it. The
                // timestamp is reset only after the thread has started.
                var thread = new Thread(DispatchProxy.GetInstance().Refresh);
                thread.Start();
                SetLastRefreshTicks(DateTime.Now.Ticks);
            }
        }
    }

    public void SetDecimal(decimal a, bool b)
    {
        if ((int) DispatchProxy.GetPrimaryBuffer() == 0)
            return;
        decimal rowNum;
        lock (decimalLock)
        {
            decimalTotal[0] +=
                a;
            rowNum = decimalTotal[0];
        }

        if (b)
        {
            var isMT = false;
            var spRendT = DateTime.Now.Ticks - GetLastRefreshTicks();
            // Same timing rule as in SetLong, but the decimal total is compared against
            // DecimalThreshold (100).
            if (spRendT > 432000000000L || spRendT > 50000000 && rowNum > DecimalThreshold)
                isMT = true;
            if (isMT)
            {
                var thread = new Thread(DispatchProxy.GetInstance().Refresh);
                thread.Start();
                SetLastRefreshTicks(DateTime.Now.Ticks);
            }
        }
    }

    /// <summary>
    /// Returns the decimal total and zeroes it in one locked step, so an add from another thread
    /// cannot land between the read and the reset.
    /// </summary>
    public decimal __n61cc7bbfed2b8b468d4c4ba9()
    {
        decimal val;
        lock (decimalLock)
        {
            val = decimalTotal[0];
            decimalTotal[0] = 0;
        }

        return val;
    }

    /// <summary>
    /// Returns the long total and zeroes it in one locked step, the same way as the decimal reader.
    /// </summary>
    public long GetLong()
    {
        var val = 0L;
        lock (longLock)
        {
            val = longTotal[0];
            longTotal[0] = 0;
        }

        return val;
    }
}
