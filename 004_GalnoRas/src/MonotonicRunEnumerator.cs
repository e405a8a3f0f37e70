/*
 * Splits a RecordEncryptor's entries into runs by the sign of Offset minus GetId, and yields each
 * run's indexes. FindMonotonicRuns scans from index 1 and looks only at entries whose IsValid is
 * false. A new run starts whenever a nonzero sign differs from the current one. Each run object is
 * its own enumerator, counting down for positive runs and up for negative ones.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

internal sealed class MonotonicRunEnumerator : IEnumerable<int>, IEnumerable, IEnumerator<int>, IDisposable, IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int step;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int end;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int current;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int origin;

	public int Current => current;

	object IEnumerator.Current => Current;

	private MonotonicRunEnumerator(int direction, int lead, int trail)
	{
		int start;
		if (direction == 1)
		{
			start = trail;
			end = lead;
		}
		else
		{
			if (direction != -1)
			{
				throw new ArgumentOutOfRangeException("direction");
			}
			start = lead;
			end = trail;
		}
		step = -direction;
		// Backing off one step lets the first MoveNext land on start; origin keeps that value for
		// Reset.
		current = start - step;
		origin = current;
	}

	public static List<MonotonicRunEnumerator> FindMonotonicRuns(RecordEncryptor source)
	{
		List<AlignedSegment2> segments = source.GetEntries();
		List<MonotonicRunEnumerator> runs = new List<MonotonicRunEnumerator>();
		int direction = 0;
		int runStart = 1;
		for (int i = 1; i < segments.Count; i++)
		{
			AlignedSegment2 segment = segments[i];
			if (!segment.IsValid())
			{
				int sign = Math.Sign((long)segment.Offset() - (long)segment.GetId());
				if (sign != 0 && direction != sign)
				{
					if (direction == 0)
					{
						direction = sign;
						continue;
					}
					// Example: signs +,+,-,0,- at indexes 1 to 5 give run(+1,1,2), which yields
					// 2,1, then run(-1,3,5), which yields 3,4,5; zero-sign and valid entries stay
					// inside the surrounding run.
					runs.Add(new MonotonicRunEnumerator(direction, runStart, i - 1));
					direction = sign;
					runStart = i;
				}
			}
		}
		if (direction != 0)
		{
			runs.Add(new MonotonicRunEnumerator(direction, runStart, segments.Count - 1));
		}
		return runs;
	}

	/// <summary>
	/// Returns this same instance, so a second enumeration yields nothing unless Reset is called
	/// first.
	/// </summary>
	public IEnumerator<int> GetEnumerator()
	{
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public bool MoveNext()
	{
		current += step;
		return (step > 0 && current <= end) || (step < 0 && current >= end);
	}

	public void Reset()
	{
		current = origin;
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
	}
}
