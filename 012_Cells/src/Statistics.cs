/*
 * Keeps one process-wide running count and one running decimal amount, each guarded by its own
 * lock. Adding to either can start a background thread that runs the session's Refresh, based on
 * the time since the last start and the size of the total. TakeCount and TakeAmount read a total
 * and reset it to zero under its lock, so no addition is lost between the two steps.
 */
using System;
using System.Threading;

[izf]
internal sealed class Statistics : its
{
	/// <summary>
	/// Above this amount, 5 seconds since the last start is enough to start another.
	/// </summary>
	private const decimal AmountThreshold = 100m;

	private static readonly its instance;

	private readonly object countLock = new object();

	private readonly object amountLock = new object();

	private readonly object sendLock = new object();

	private decimal[] amounts = new decimal[1];

	private long[] counts = new long[1];

	/// <summary>
	/// Starts at 0, so the elapsed time on the first checked add is the whole of
	/// DateTime.Now.Ticks. The first checked add after startup therefore always starts the thread.
	/// </summary>
	private long[] lastSendTicks = new long[1];

	private long[] stateLongs;

	private long[] altStateLongs;

	private int[] stateInts;

	private object stateObjA;

	private object stateObjB;

	public long[] GetStateLongs()
	{
		return stateLongs;
	}

	private void SetStateLongs(long[] value)
	{
		stateLongs = value;
	}

	public long[] GetAltStateLongs()
	{
		return altStateLongs;
	}

	private void SetAltStateLongs(long[] value)
	{
		altStateLongs = value;
	}

	public int[] GetStateInts()
	{
		return stateInts;
	}

	private void SetStateInts(int[] value)
	{
		stateInts = value;
	}

	public object GetStateObjA()
	{
		return stateObjA;
	}

	private void SetStateObjA(object value)
	{
		stateObjA = value;
	}

	public object GetStateObjB()
	{
		return stateObjB;
	}

	private void SetStateObjB(object value)
	{
		stateObjB = value;
	}

	static Statistics()
	{
		// Created once in the static constructor, so every caller of GetInstance shares the same
		// totals.
		instance = new Statistics();
	}

	private Statistics()
	{
		SetStateObjA(new object());
		SetStateObjB(new object());
		SetStateLongs(new long[1]);
		SetAltStateLongs(new long[1]);
		SetStateInts(new int[1]);
		// The two long states start at -1 and the int state at 0.
		GetStateLongs()[0] = -1L;
		GetStateInts()[0] = 0;
		GetAltStateLongs()[0] = -1L;
	}

	public static its GetInstance()
	{
		return instance;
	}

	private long GetLastSendTicks()
	{
		long result = 0L;
		lock (sendLock)
		{
			result = lastSendTicks[0];
		}
		return result;
	}

	private void SetLastSendTicks(long value)
	{
		object obj = sendLock;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			lastSendTicks[0] = value;
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public void AddAmount(decimal value)
	{
		AddAmountAndCheck(value, true);
	}

	public void AddCount(long value)
	{
		AddCountAndCheck(value, true);
	}

	public void AddCountAndCheck(long value, bool check)
	{
		// When this returns 0, nothing is recorded and no thread is started.
		if (SessionState2.LoadDefaultProfile() == 0)
		{
			return;
		}
		long total = 0L;
		lock (countLock)
		{
			counts[0] += value;
			total = counts[0];
		}
		if (!check)
		{
			return;
		}
		bool shouldSend = false;
		long elapsed = DateTime.Now.Ticks - GetLastSendTicks();
		// Ticks are 100 ns each: 432000000000 is 12 hours and 50000000 is 5 seconds. The thread
		// starts after 12 hours, or after 5 seconds once the count total passes 30.
		if (elapsed > 432000000000L || (elapsed > 50000000 && total > 30))
		{
			shouldSend = true;
		}
		if (shouldSend)
		{
			// The start time is recorded after the thread starts, so any later check measures from
			// this moment.
			Thread senderThread = new Thread(SessionState2.GetInstance().Refresh);
			senderThread.Start();
			SetLastSendTicks(DateTime.Now.Ticks);
		}
	}

	public void AddAmountAndCheck(decimal value, bool check)
	{
		if (SessionState2.LoadDefaultProfile() == 0)
		{
			return;
		}
		decimal total = default(decimal);
		lock (amountLock)
		{
			amounts[0] += value;
			total = amounts[0];
		}
		if (!check)
		{
			return;
		}
		bool shouldSend = false;
		long elapsed = DateTime.Now.Ticks - GetLastSendTicks();
		// Same rule as the count, with the amount threshold of 100 in place of 30.
		if (elapsed > 432000000000L || (elapsed > 50000000 && total > AmountThreshold))
		{
			shouldSend = true;
		}
		if (shouldSend)
		{
			Thread senderThread = new Thread(SessionState2.GetInstance().Refresh);
			senderThread.Start();
			SetLastSendTicks(DateTime.Now.Ticks);
		}
	}

	public decimal TakeAmount()
	{
		decimal result = default(decimal);
		object obj = amountLock;
		bool lockTaken = false;
		try
		{
			Monitor.Enter(obj, ref lockTaken);
			result = amounts[0];
			amounts[0] = default(decimal);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(obj);
			}
		}
		return result;
	}

	public long TakeCount()
	{
		long result = 0L;
		lock (countLock)
		{
			result = counts[0];
			counts[0] = 0L;
		}
		return result;
	}
}
