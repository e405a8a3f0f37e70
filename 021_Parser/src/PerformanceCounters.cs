/*
 * Process-wide accumulator for a count total and a decimal amount total, each guarded by its own
 * lock. AddCount and AddRatio add to a total and, when the time rules allow, start a new thread
 * running RuntimeBridge's Notify. TakeCount and TakeAmount return a total and reset it to zero in
 * one locked step. Both add methods return early, adding nothing, when RuntimeBridge.LoadConfig()
 * returns 0.
 */
using System;
using System.Threading;

internal sealed class PerformanceCounters
{
	/// <summary>
	/// Each value is held in a one-element array that is only updated inside its lock.
	/// </summary>
	private decimal[] amounts = new decimal[1];
	private long[] counts = new long[1];
	private readonly object countLock = new object();
	private readonly object amountLock = new object();
	private long[] lastNotifyTicks = new long[1];
	private readonly object notifyLock = new object();
	internal long[] lastTicks = new long[1];
	internal int[] stateFlags = new int[1];
	internal readonly object stateLock = new object();
	internal long[] lastFlushTicks = new long[1];
	internal readonly object flushLock = new object();
	private PerformanceCounters()
	{
		lastTicks[0] = -1;
		stateFlags[0] = 0;
		lastFlushTicks[0] = -1;
	}
	private static readonly PerformanceCounters instance = new PerformanceCounters();
	private const decimal AmountThreshold = 100m;
	public static PerformanceCounters GetInstance()
	{
		return instance;
	}
	private long GetLastNotifyTicks()
	{
		long ticks = 0;
		lock (notifyLock)
		{
			ticks = lastNotifyTicks[0];
		}
		return ticks;
	}
	private void SetLastNotifyTicks(long ticks)
	{
		lock (notifyLock)
		{
			lastNotifyTicks[0] = ticks;
		}
	}
	internal void AddRatio(double value)
	{
		this.AddAmount((decimal) value, true);
	}
	internal void AddCount(long value)
	{
		this.AddCountSample(value, true);
	}
	internal void AddCountSample(long value, bool notify)
	{
		if (RuntimeBridge.LoadConfig() == 0)
		{
			return;
		}
		long total = 0;
		lock (countLock)
		{
			counts[0] += value;
			total = counts[0];
		}
		if (notify)
		{
			bool shouldNotify = false;
			// The last notification time starts at 0, so the first sample with notify set always
			// triggers a notification.
			long elapsed = System.DateTime.Now.Ticks - GetLastNotifyTicks();
			// Ticks are 100 ns each. This notifies after 12 hours (432,000,000,000 ticks)
			// regardless of the total, or after 5 seconds (50,000,000 ticks) once the count total
			// exceeds 30.
			if (elapsed > 432000000000 || (elapsed > 50000000 && total > 30))
			{
				shouldNotify = true;
			}
			if (shouldNotify)
			{
				System.Threading.Thread worker = new System.Threading.Thread(new System.Threading.ThreadStart(RuntimeBridge.GetInstance().Notify));
				worker.Start();
				// The timestamp is recorded right after the worker starts, so it marks when the
				// notification was issued, not when it finished.
				this.SetLastNotifyTicks(System.DateTime.Now.Ticks);
			}
		}
	}
	internal void AddAmount(decimal value, bool notify)
	{
		if (RuntimeBridge.LoadConfig() == 0)
		{
			return;
		}
		decimal total;
		total = default(decimal);
		lock (amountLock)
		{
			amounts[0] += value;
			total = amounts[0];
		}
		if (notify)
		{
			bool shouldNotify = false;
			long elapsed = System.DateTime.Now.Ticks - GetLastNotifyTicks();
			// The same two time windows as for counts apply, with the amount threshold of 100 in
			// place of 30.
			if (elapsed > 432000000000 || (elapsed > 50000000 && total > AmountThreshold))
			{
				shouldNotify = true;
			}
			if (shouldNotify)
			{
				System.Threading.Thread worker = new System.Threading.Thread(new System.Threading.ThreadStart(RuntimeBridge.GetInstance().Notify));
				worker.Start();
				this.SetLastNotifyTicks(System.DateTime.Now.Ticks);
			}
		}
	}
	internal decimal TakeAmount()
	{
		decimal total;
		total = default(decimal);
		lock (amountLock)
		{
			total = amounts[0];
			// Reading and clearing under one lock means each concurrent addition lands either in
			// this total or in the next one, never in neither.
			amounts[0] = default(decimal);
		}
		return total;
	}
	internal long TakeCount()
	{
		long total = 0;
		lock (countLock)
		{
			total = counts[0];
			counts[0] = 0;
		}
		return total;
	}
}
