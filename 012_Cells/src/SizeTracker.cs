/*
 * Turns a requested position into an offset snapped to whole steps from a start value.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class SizeTracker : IBufferSink
{
	private bool isFixed;

	private int start;

	private int maxSteps;

	private int step;

	private int offset;

	public void SetMaxSteps(int steps)
	{
		maxSteps = steps;
	}

	/// <summary>
	/// A negative start selects fixed mode, in which the offset stays at the start's absolute
	/// value.
	/// </summary>
	public void Configure(int startValue, int stepSize)
	{
		if (startValue < 0)
		{
			isFixed = true;
			start = -startValue;
			offset = start;
		}
		else
		{
			isFixed = false;
			start = startValue;
		}
		step = stepSize;
	}

	/// <summary>
	/// Below start, this returns false and, outside fixed mode, sets the offset to the cap start +
	/// maxSteps·step. Otherwise the offset is snapped down to whole steps; for example, start 10,
	/// step 4, max 3 and position 19 give 18.
	/// </summary>
	public bool TrySeek(int position)
	{
		if (position < start)
		{
			if (!isFixed)
			{
				offset = start + maxSteps * step;
			}
			return false;
		}
		if (!isFixed)
		{
			offset = start + Math.Min((position - start) / step, maxSteps) * step;
		}
		return true;
	}

	[SpecialName]
	public int Offset()
	{
		return offset;
	}
}
