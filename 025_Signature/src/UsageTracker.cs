/*
 * Keeps a process-wide running total of usage under a lock. When submission is due, it starts a
 * background thread running the license manager's ConsumeCredit. TakeTotal reads and zeroes the
 * total in one locked step, so no concurrent addition is lost between the two. Nothing is recorded
 * while the license state is 0.
 */
using System;
using System.Threading;

/// <summary>
/// Accumulates usage amounts and hands them to the license manager.
/// </summary>
internal sealed class UsageTracker
{
    private static readonly UsageTracker Instance = new UsageTracker();
    private const decimal CreditThreshold = 100m;

    private decimal[] total = new decimal[1];
    private readonly object totalLock = new object();
    private long[] lastSubmitTicks = new long[1];
    private readonly object ticksLock = new object();

    private UsageTracker()
    {
    }

    public static UsageTracker GetInstance()
    {
        return Instance;
    }

    private long GetLastSubmitTicks()
    {
        lock (ticksLock)
        {
            return lastSubmitTicks[0];
        }
    }

    private void SetLastSubmitTicks(long ticks)
    {
        lock (ticksLock)
        {
            lastSubmitTicks[0] = ticks;
        }
    }

    internal void Record(double amount)
    {
        RecordAmount((decimal)amount, true);
    }

    internal void RecordAmount(decimal amount, bool submitIfDue)
    {
        if (LicenseManager.GetLicenseState() == 0)
        {
            return;
        }
        decimal current;
        lock (totalLock)
        {
            total[0] = total[0] + amount;
            current = total[0];
        }
        if (submitIfDue)
        {
            bool submit = false;
            // The last-submit time starts at 0, so the first call due for submission submits at
            // once. With 6 seconds elapsed and a total of 150, the threshold branch fires; with a
            // total of 80, it waits for the twelve-hour limit.
            long elapsed = DateTime.Now.Ticks - GetLastSubmitTicks();
            // Submit after twelve hours, or after five seconds once the threshold is passed
            if (elapsed > 432000000000L || elapsed > 50000000L && current > CreditThreshold)
            {
                submit = true;
            }
            if (submit)
            {
                Thread thread = new Thread(new ThreadStart(LicenseManager.GetInstance().ConsumeCredit));
                thread.Start();
                SetLastSubmitTicks(DateTime.Now.Ticks);
            }
        }
    }

    internal decimal TakeTotal()
    {
        decimal amount;
        lock (totalLock)
        {
            amount = total[0];
            total[0] = 0m;
        }
        return amount;
    }
}
