/*
 * A single shared instance that adds up a pending count and a pending amount, each under its own
 * lock. When a value is recorded with sendNow, it starts a new thread that runs
 * ServiceHost.Refresh, if enough time has passed and the pending total is large enough, or if a
 * long time has passed. TakePendingCount and TakePendingAmount read a total and reset it to zero.
 * Recording does nothing while ServiceHost.GetDefaultContext() is false.
 */
using System;
using System.Threading;

[MarkerAttribute2]
internal sealed class UsageTracker : bzc
{
	/// <summary>
	/// When more than 5 seconds have passed since the last refresh, the pending amount must be more
	/// than this value to start a refresh.
	/// </summary>
	private const decimal AmountThreshold = 100m;

	private long[] flushTicks;

	private long[] lastSendTicks;

	private int[] pendingCounts;

	private object syncRoot;

	private object syncRootB;

	/// <summary>
	/// Each single-element array is used as a mutable cell, read and written only under its
	/// matching lock.
	/// </summary>
	private decimal[] pendingAmount = new decimal[1];

	private long[] pendingCount = new long[1];

	private readonly object countLock = new object();

	private readonly object amountLock = new object();

	private long[] lastRefreshTicks = new long[1];

	private readonly object refreshLock = new object();

	private static readonly bzc instance = new UsageTracker();

	private UsageTracker()
	{
		SetSyncRoot(new object());
		SetSyncRootB(new object());
		SetFlushTicks(new long[1]);
		SetLastSendTicks(new long[1]);
		SetPendingCounts(new int[1]);
		// FlushTicks and LastSendTicks start at -1, and PendingCounts starts at 0. These arrays
		// are exposed directly through public getters.
		FlushTicks()[0] = -1L;
		PendingCounts()[0] = 0;
		LastSendTicks()[0] = -1L;
	}

	public static bzc GetInstance()
	{
		return UsageTracker.instance;
	}

	public long[] FlushTicks()
	{
		return this.flushTicks;
	}

	private void SetFlushTicks(long[] value)
	{
		this.flushTicks = value;
	}

	public long[] LastSendTicks()
	{
		return this.lastSendTicks;
	}

	private void SetLastSendTicks(long[] value)
	{
		this.lastSendTicks = value;
	}

	public int[] PendingCounts()
	{
		return this.pendingCounts;
	}

	private void SetPendingCounts(int[] value)
	{
		this.pendingCounts = value;
	}

	public object SyncRoot()
	{
		return this.syncRoot;
	}

	private void SetSyncRoot(object value)
	{
		this.syncRoot = value;
	}

	public object SyncRootB()
	{
		return this.syncRootB;
	}

	private void SetSyncRootB(object value)
	{
		this.syncRootB = value;
	}

	private long GetLastRefreshTicks()
	{
		// lastRefreshTicks starts at 0, so on the first record with sendNow the elapsed time is
		// the whole of DateTime.Now.Ticks, which starts a refresh.
		long result = 0L;
		lock (refreshLock)
		{
			result = lastRefreshTicks[0];
		}
		return result;
	}

	private void SetLastRefreshTicks(long ticks)
	{
		lock (refreshLock)
		{
			lastRefreshTicks[0] = ticks;
		}
	}

	public void RecordAmount(decimal amount)
	{
		RecordAmount(amount, sendNow: true);
	}

	public void RecordCount(long count)
	{
		RecordCount(count, sendNow: true);
	}

	public void RecordCount(long count, bool sendNow)
	{
		// When the default context is false, the count is not even added to the pending total.
		if (ServiceHost.GetDefaultContext() == false)
		{
			return;
		}
		long total = 0L;
		lock (countLock)
		{
			pendingCount[0] += count;
			total = pendingCount[0];
		}
		// With sendNow false, the count is only added to the total, and no refresh is considered.
		if (!sendNow)
		{
			return;
		}
		bool shouldSend = false;
		long elapsed = DateTime.Now.Ticks - GetLastRefreshTicks();
		// The tick values are 100 ns units: 432000000000 is 12 hours and 50000000 is 5 seconds.
		// For example, 6 seconds with a total of 31 starts a refresh, 6 seconds with a total of 30
		// does not, and 13 hours always does.
		if (elapsed > 432000000000L || (elapsed > 50000000 && total > 30))
		{
			shouldSend = true;
		}
		if (shouldSend)
		{
			Thread thread = new Thread(ServiceHost.GetInstance().Refresh);
			thread.Start();
			SetLastRefreshTicks(DateTime.Now.Ticks);
		}
	}

	public void RecordAmount(decimal amount, bool sendNow)
	{
		if (ServiceHost.GetDefaultContext() == false)
		{
			return;
		}
		decimal total = 0m;
		lock (amountLock)
		{
			pendingAmount[0] += amount;
			total = pendingAmount[0];
		}
		if (!sendNow)
		{
			return;
		}
		bool shouldSend = false;
		long elapsed = DateTime.Now.Ticks - GetLastRefreshTicks();
		// This is the same rule as in RecordCount, but the total is compared with AmountThreshold
		// (100) instead of 30.
		if (elapsed > 432000000000L || (elapsed > 50000000 && total > UsageTracker.AmountThreshold))
		{
			shouldSend = true;
		}
		if (shouldSend)
		{
			Thread thread = new Thread(ServiceHost.GetInstance().Refresh);
			thread.Start();
			SetLastRefreshTicks(DateTime.Now.Ticks);
		}
	}

	public decimal TakePendingAmount()
	{
		decimal result = 0m;
		// The read and the reset share the lock used when recording, so an amount added by another
		// thread cannot be lost between the two.
		lock (amountLock)
		{
			result = pendingAmount[0];
			pendingAmount[0] = 0m;
		}
		return result;
	}

	public long TakePendingCount()
	{
		long result = 0L;
		lock (countLock)
		{
			result = pendingCount[0];
			pendingCount[0] = 0L;
		}
		return result;
	}
}
