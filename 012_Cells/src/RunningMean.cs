/*
 * Keeps a count and a running mean, which each Add call updates in place. Estimate returns
 * DivByZero while the count is below 1.
 */
using System.Runtime.CompilerServices;
sealed class RunningMean : Accumulator
{
	private int count;

	private double mean;

	public override void Reset(int targetRow, int targetColumn)
	{
		count = 0;
		mean = 0.0;
	}

	[SpecialName]
	public override Cell2 Estimate()
	{
		if (count < 1)
		{
			return ErrorValue.DivByZero;
		}
		return new NumberValue(mean);
	}

	protected override bool CanMerge()
	{
		return false;
	}

	protected override bool CanRemove()
	{
		return false;
	}

	/// <summary>
	/// Counts one zero value; for example, mean 4 with count 1 becomes 4 × 1/2 = 2 with count 2.
	/// </summary>
	protected override Cell2 Add()
	{
		if (count > 0 && mean != 0.0)
		{
			mean *= (double)count / (double)(count + 1);
		}
		count++;
		return null;
	}

	protected override Cell2 AddCount(int rows)
	{
		if (count > 0 && mean != 0.0)
		{
			mean *= (double)count / (double)(count + rows);
		}
		count += rows;
		return null;
	}

	/// <summary>
	/// Incremental update; for example, mean 2 with count 2 plus the value 8 gives 2 + 6/3 = 4 with
	/// count 3.
	/// </summary>
	protected override Cell2 AddValue(double value, bool stopped)
	{
		count++;
		mean = mean + (value - mean) / (double)count;
		return null;
	}

	protected override Cell2 AddWeighted(double value, int newRowCount)
	{
		mean = mean * ((double)count / ((double)count + (double)newRowCount)) + value * ((double)newRowCount / ((double)count + (double)newRowCount));
		count += newRowCount;
		return null;
	}
}
