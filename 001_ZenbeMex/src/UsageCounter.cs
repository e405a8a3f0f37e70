/*
 * Keeps a process-wide running count and a running decimal amount, each behind its own lock,
 * through the single instance returned by GetInstance. Each add first calls
 * LicenseState.GetInstance().Save() when LicenseState.CreateReader() converts to zero. It then
 * updates the total and, when asked to and enough time has passed, starts LicenseState's Flush on
 * a new thread. TakeCount and TakeAmount return a total and reset it to zero. The remaining
 * holders and one-element buffers are only created and exposed here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class UsageCounter : CounterBase
{
	private static readonly CounterBase Instance = new UsageCounter();

	private decimal[] amountTotal = new decimal[1];

	private const decimal AmountThreshold = 100m;

	private long[] countTotal = new long[1];

	private readonly object countLock = new object();

	private long[] tickBuffer;

	private long[] lastTickBuffer;

	private int[] flagBuffer;

	private object firstHolder;

	private object secondHolder;

	private readonly object amountLock = new object();

	private long[] primaryCounter;

	private object secondaryHolder;

	private long[] secondaryCounter;

	private object thirdHolder;

	/// <summary>
	/// Starts at 0, so the first add with flushing enabled sees all of DateTime.Now.Ticks as
	/// elapsed time and starts a flush.
	/// </summary>
	private long[] lastFlushTicks = new long[1];

	private readonly object flushLock = new object();

	private UsageCounter()
	{
		SetFirstHolder(new object());
		SetSecondHolder(new object());
		SetThirdHolder(new object());
		SetTickBuffer(new long[1]);
		SetLastTickBuffer(new long[1]);
		SetPrimaryCounter(new long[1]);
		SetFlagBuffer(new int[1]);
		SetSecondaryCounter(new long[1]);
		// The tick and counter buffers are set to -1 and the flag buffer to 0; nothing else in
		// this class reads them.
		TickBuffer()[0] = -1L;
		FlagBuffer()[0] = 0;
		LastTickBuffer()[0] = -1L;
		PrimaryCounter()[0] = -1L;
		SecondaryCounter()[0] = -1L;
	}

	public static CounterBase GetInstance()
	{
		return Instance;
	}

	[SpecialName]
	public long[] TickBuffer()
	{
		return tickBuffer;
	}

	private void SetTickBuffer(long[] value)
	{
		tickBuffer = value;
	}

	[SpecialName]
	public long[] LastTickBuffer()
	{
		return lastTickBuffer;
	}

	private void SetLastTickBuffer(long[] value)
	{
		lastTickBuffer = value;
	}

	[SpecialName]
	public int[] FlagBuffer()
	{
		return flagBuffer;
	}

	private void SetFlagBuffer(int[] value)
	{
		flagBuffer = value;
	}

	[SpecialName]
	public object FirstHolder()
	{
		return firstHolder;
	}

	private void SetFirstHolder(object value)
	{
		firstHolder = value;
	}

	[SpecialName]
	public object SecondHolder()
	{
		return secondHolder;
	}

	private void SetSecondHolder(object value)
	{
		secondHolder = value;
	}

	[SpecialName]
	public long[] PrimaryCounter()
	{
		return primaryCounter;
	}

	private void SetPrimaryCounter(long[] value)
	{
		primaryCounter = value;
	}

	[SpecialName]
	public object SecondaryHolder()
	{
		return secondaryHolder;
	}

	private void SetSecondaryHolder(object value)
	{
		secondaryHolder = value;
	}

	[SpecialName]
	public long[] SecondaryCounter()
	{
		return secondaryCounter;
	}

	private void SetSecondaryCounter(long[] value)
	{
		secondaryCounter = value;
	}

	[SpecialName]
	public object ThirdHolder()
	{
		return thirdHolder;
	}

	private void SetThirdHolder(object value)
	{
		thirdHolder = value;
	}

	private long GetLastFlushTicks()
	{
		long result = 0L;
		lock (flushLock)
		{
			result = lastFlushTicks[0];
		}
		return result;
	}

	private void SetLastFlushTicks(long value)
	{
		lock (flushLock)
		{
			lastFlushTicks[0] = value;
		}
	}

	public void AddAmount(decimal amount)
	{
		AddAmountChecked(amount, true);
	}

	public void AddCount(long count)
	{
		AddCountChecked(count, true);
	}

	public void AddCountChecked(long count, bool flushIfDue)
	{
		// The result of LicenseState.CreateReader() is cast to int, and zero triggers a Save
		// before anything is added.
		if ((int)LicenseState.CreateReader() == 0)
		{
			LicenseState.GetInstance().Save();
		}
		long num = 0L;
		lock (countLock)
		{
			countTotal[0] += count;
			// The total is read inside the lock, so the flush test uses the value that includes
			// this addition.
			num = countTotal[0];
		}
		if (flushIfDue)
		{
			bool flag = false;
			long num2 = DateTime.Now.Ticks - GetLastFlushTicks();
			// At 100 ns per tick, 432000000000 ticks is 12 hours and 50000000 ticks is 5 seconds.
			// A flush starts after 12 hours regardless, or after 5 seconds once the count exceeds
			// 30. Example: a count of 31 with 6 seconds since the last flush starts one, while a
			// count of 30 waits for 12 hours.
			if (num2 > 432000000000L || (num2 > 50000000L && num > 30))
			{
				flag = true;
			}
			if (flag)
			{
				new Thread(LicenseState.GetInstance().Flush).Start();
				// The time is recorded after the thread starts. Totals are not reset here; only
				// TakeCount and TakeAmount reset them.
				SetLastFlushTicks(DateTime.Now.Ticks);
			}
		}
	}

	public void AddAmountChecked(decimal amount, bool flushIfDue)
	{
		if ((int)LicenseState.CreateReader() == 0)
		{
			LicenseState.GetInstance().Save();
		}
		decimal value = default(decimal);
		lock (amountLock)
		{
			amountTotal[0] += amount;
			value = amountTotal[0];
		}
		if (!flushIfDue)
		{
			return;
		}
		bool flag = false;
		long num = DateTime.Now.Ticks - GetLastFlushTicks();
		// Uses the same timing as the count path, but the 5-second trigger needs the amount above
		// AmountThreshold. An amount of exactly 100 does not trigger it.
		if (num > 432000000000L || (num > 50000000L && value > AmountThreshold))
		{
			flag = true;
		}
		if (flag)
		{
			new Thread(LicenseState.GetInstance().Flush).Start();
			SetLastFlushTicks(DateTime.Now.Ticks);
		}
	}

	public decimal TakeAmount()
	{
		decimal result;
		lock (amountLock)
		{
			// Reading and resetting under amountLock keeps a concurrent add from landing between
			// the two steps and being lost.
			result = amountTotal[0];
			amountTotal[0] = 0m;
		}
		return result;
	}

	public long TakeCount()
	{
		long result = 0L;
		lock (countLock)
		{
			result = countTotal[0];
			countTotal[0] = 0L;
		}
		return result;
	}
}
