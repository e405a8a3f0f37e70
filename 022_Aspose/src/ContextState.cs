/*
 * Keeps running statistics for one coding context: an accumulated absolute error, an error sum, a
 * correction clamped to -128..127 and a sample count. Update folds each error in, halving sums and
 * count when the count reaches the reset threshold. ComputeShift derives a shift from these
 * values.
 */
using System;

internal sealed class ContextState
{
	public ContextState() : this(0)
	{
	}

	public ContextState(int initialValue)
	{
		this.src = initialValue;
		this.value = 0;
		this.delta = 0;
		this.count = 1;
	}

	public int GetState()
	{
		return this.delta;
	}

	public int ComputeSymbol(int shift)
	{
		if (shift != 0)
		{
			return 0;
		}
		return SignMaskHelper.SignMask(2 * this.value + this.count - 1);
	}

	public void Update(int error, int near, int resetThreshold)
	{
		this.src += Math.Abs(error);
		this.value += error * (2 * near + 1);
		if (this.count == resetThreshold)
		{
			this.src = this.src >> 1;
			this.value = this.value >> 1;
			this.count = this.count >> 1;
		}
		this.count++;
		// Keeps value within -count+1..0. Each overflow past either end moves delta by one and
		// shifts value back by count, and a value still out of range is clamped.
		if (this.value <= -this.count)
		{
			this.value += this.count;
			if (this.delta > -128)
			{
				this.delta--;
			}
			if (this.value <= -this.count)
			{
				this.value = -this.count + 1;
				return;
			}
		}
		else if (this.value > 0)
		{
			this.value -= this.count;
			if (this.delta < 127)
			{
				this.delta++;
			}
			if (this.value > 0)
			{
				this.value = 0;
			}
		}
	}

	public int ComputeShift()
	{
		int shift = 0;
		// Finds the smallest k with count << k >= src. For example, count 4 and src 20 tries 4, 8,
		// 16 and 32, so k = 3.
		while (this.count << shift < this.src)
		{
			shift++;
		}
		return shift;
	}

	private int src;

	private int value;

	private int delta;

	private int count;
}
