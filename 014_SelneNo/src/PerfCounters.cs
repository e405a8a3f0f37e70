/*
 * Process-wide singleton holding counters in one-element arrays, each read or written under its
 * own lock object. TakeDecimal and TakeLong return the stored value and reset it to zero in one
 * locked step, so a value is handed out to one caller only. StartTicking launches a thread running
 * Settings' Submit and then records the current local time in ticks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class PerfCounters
{
	private static readonly PerfCounters instance = new PerfCounters();

	internal decimal[] decimalValues = new decimal[1];

	private const decimal Hundred = 100m;

	internal long[] longValues = new long[1];

	internal readonly object longLock = new object();

	internal readonly object decimalLock = new object();

	private long[] ticks = new long[1];

	private readonly object ticksLock = new object();

	internal long[] startTicks = new long[1];

	internal int[] flags = new int[1];

	internal readonly object flagsLock = new object();

	internal long[] endTicks = new long[1];

	internal readonly object endLock = new object();

	private PerfCounters()
	{
		// -1 cannot be a DateTime tick count, which is never negative.
		startTicks[0] = -1L;
		flags[0] = 0;
		endTicks[0] = -1L;
	}

	public static PerfCounters GetInstance()
	{
		return instance;
	}

	internal long GetTicks()
	{
		long result = 0L;
		lock (ticksLock)
		{
			result = ticks[0];
		}
		return result;
	}

	internal void SetTicks(long value)
	{
		Monitor.Enter(ticksLock);
		try
		{
			ticks[0] = value;
		}
		finally
		{
			Monitor.Exit(ticksLock);
		}
	}

	internal void StartTicking()
	{
		Thread thread = new Thread(Settings.GetInstance().Submit);
		thread.Start();
		DateTime now = DateTime.Now;
		long nowTicks = now.Ticks;
		// Stored after thread.Start, so the new thread can run before this timestamp is set.
		SetTicks(nowTicks);
	}

	internal decimal TakeDecimal()
	{
		decimal result = default(decimal);
		Monitor.Enter(decimalLock);
		try
		{
			result = decimalValues[0];
			decimalValues[0] = 0m;
		}
		finally
		{
			Monitor.Exit(decimalLock);
		}
		return result;
	}

	internal long TakeLong()
	{
		long result = 0L;
		lock (longLock)
		{
			result = longValues[0];
			longValues[0] = 0L;
		}
		return result;
	}
}
