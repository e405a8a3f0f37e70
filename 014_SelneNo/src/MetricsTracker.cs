/*
 * Process-wide singleton holding counters in one-element arrays, each guarded by its own lock
 * object. TakeAmount and TakeCount read a total and reset it to zero inside the lock, so two
 * takers on the same lock cannot read the same total twice. StartRefresh starts a background
 * thread that runs RecordUsage on SessionSettings and records the current time.
 */
using System;

internal sealed class MetricsTracker {
    internal decimal[] TotalAmount = new decimal[1];
    internal long[] TotalCount = new long[1];
    internal readonly object CountLock = new object();
    internal readonly object AmountLock = new object();
    private long[] timestamp = new long[1];
    private readonly object timestampLock = new object();
    internal long[] LastSlot = new long[1];
    internal int[] State = new int[1];
    internal readonly object StateLock = new object();
    internal long[] LastReset = new long[1];
    internal readonly object ResetLock = new object();
    private MetricsTracker() {
        // LastSlot and LastReset start at -1, and State starts at 0.
        LastSlot[0] = -1L;
        State[0] = 0;
        LastReset[0] = -1L;
    }
    private static readonly MetricsTracker instance = new MetricsTracker();
    public static MetricsTracker GetInstance() {
        return instance;
    }
    internal long GetTimestamp() {
        long value = 0L;
        lock (timestampLock) {
            value = timestamp[0];
        }
        return value;
    }
    internal void SetTimestamp(long value) {
        lock (timestampLock) {
            timestamp[0] = value;
        }
    }
    internal void StartRefresh() {
        System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(SessionSettings.GetInstance().RecordUsage));
        thread.Start();
        // The timestamp is taken right after the thread starts, without waiting for it, as
        // local-time ticks.
        SetTimestamp(System.DateTime.Now.Ticks);
    }
    internal decimal TakeAmount() {
        decimal amount;
        amount = default(decimal);
        lock (AmountLock) {
            amount = TotalAmount[0];
            TotalAmount[0] = default(decimal);
        }
        return amount;
    }
    internal long TakeCount() {
        long count = 0L;
        lock (CountLock) {
            count = TotalCount[0];
            TotalCount[0] = 0L;
        }
        return count;
    }
}
