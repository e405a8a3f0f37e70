/*
 * Sums and counts the values that buffer.Insert fills into a shared scratch CellValue2 and akua
 * returns. Double and RK kinds are added to the total and count as matches; any other kind is
 * rejected and not counted.
 */
using System;

internal sealed class SumAccumulator : IMatchTest
{
	private double sum;

	private int count;

	private readonly CellValue2 scratch;

	public SumAccumulator()
	{
		this.scratch = new CellValue2();
	}

	public bool Matches(ValueBuffer buffer, int index)
	{
		CellValue2 value = buffer.Insert(index, this.scratch).akua();
		if (value.akts == ValueKind11.Double)
		{
			this.sum += (double)value.aktt;
			this.count++;
			return true;
		}
		if (value.akts == ValueKind11.RK)
		{
			this.sum += (int)value.aktt;
			this.count++;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears only the sum; the count keeps growing across Reset calls.
	/// </summary>
	public void Reset()
	{
		this.sum = 0.0;
	}

	public double GetSum()
	{
		return this.sum;
	}

	public int GetCount()
	{
		return this.count;
	}
}
