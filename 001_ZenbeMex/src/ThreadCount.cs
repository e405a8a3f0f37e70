/*
 * Wraps a thread count that converts implicitly from int and into ParallelOptions, which passes
 * the count to ahrw. A stored zero is treated as all processors.
 */
using System;
using System.Diagnostics;

internal readonly struct ThreadCount
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int count;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ThreadCount AllProcessors = new ThreadCount(Environment.ProcessorCount);

	/// <summary>
	/// On a single-processor machine this is 0, which GetCount turns into 1.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ThreadCount HalfProcessors = new ThreadCount(Environment.ProcessorCount / 2);

	/// <summary>
	/// -1 passes through GetCount unchanged.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ThreadCount Unlimited = new ThreadCount(-1);

	private ThreadCount(int value)
	{
		count = value;
	}

	public static implicit operator ThreadCount(int value)
	{
		return new ThreadCount(value);
	}

	public static implicit operator ParallelOptions(ThreadCount value)
	{
		ParallelOptions options = new ParallelOptions();
		options.ahrw(value.GetCount());
		return options;
	}

	private int GetCount()
	{
		if (count == 0)
		{
			return AllProcessors.count;
		}
		return count;
	}
}
