/*
 * Keeps the largest number added since the last Reset, with AddZero counting as a value of 0.
 * GetValue returns that maximum as a NumberValue, or NumberValue.axds when nothing has been added
 * yet.
 */
using System.Runtime.CompilerServices;

internal sealed class AverageCollector : Accumulator
{
	private bool hasValue;

	private double maxValue;

	/// <summary>
	/// Only the flag is cleared; maxValue keeps its old number until the next add overwrites it.
	/// </summary>
	public override void Reset(int start, int end)
	{
		hasValue = false;
	}

	[SpecialName]
	public override Cell2 GetValue()
	{
		if (hasValue)
		{
			return new NumberValue(maxValue);
		}
		return NumberValue.axds;
	}

	protected override bool CanCombine()
	{
		return false;
	}

	protected override bool IsMaxNonNegative()
	{
		if (hasValue)
		{
			return maxValue >= 0.0;
		}
		return false;
	}

	/// <summary>
	/// Behaves like AddValue(0): a maximum of -3 becomes 0, while a maximum of 5 stays 5.
	/// </summary>
	protected override Cell2 AddZero()
	{
		if (hasValue)
		{
			if (maxValue < 0.0)
			{
				maxValue = 0.0;
			}
		}
		else
		{
			hasValue = true;
			maxValue = 0.0;
		}
		return BoolValue.ayqy;
	}

	protected override Cell2 AddZeroAt(int index)
	{
		return AddZero();
	}

	/// <summary>
	/// The flag argument is ignored.
	/// </summary>
	protected override Cell2 AddValue(double value, bool flag)
	{
		if (hasValue)
		{
			if (value > maxValue)
			{
				maxValue = value;
			}
		}
		else
		{
			hasValue = true;
			maxValue = value;
		}
		return BoolValue.ayqy;
	}

	protected override Cell2 AddValueAt(double value, int index)
	{
		return AddValue(value, false);
	}
}
