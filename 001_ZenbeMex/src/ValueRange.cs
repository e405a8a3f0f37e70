/*
 * Holds an integer range used as a field argument, where an upper value of -1 means there is only
 * a lower bound. Matches compares two ranges through CompareWith and maps the result onto
 * operators 0 to 4; any other operator throws InvalidOperationException. ToString prints the lower
 * value, with the upper one appended when present.
 */
using System;

internal sealed class ValueRange : FieldArgument
{
	private readonly int lowerValue;
	private readonly int upperValue;

	/// <summary>
	/// Constructs a new instance with the given value.
	/// </summary>
	internal ValueRange(int lowerValue)
	{
		this.lowerValue = lowerValue;
		upperValue = -1;
	}

	/// <summary>
	/// Constructs a new instance with the given values.
	/// </summary>
	internal ValueRange(int lowerValue, int upperValue)
	{
		this.lowerValue = lowerValue;
		this.upperValue = upperValue;
	}

	[ZenbeMex.XAttr.xyy]
	internal bool HasUpperBound()
	{
		// Any negative upper value counts as no upper bound, including one passed to the
		// two-argument constructor.
		return this.upperValue >= 0;
	}

	/// <summary>
	/// Compares this object against another object of the same class.
	/// </summary>
	internal override bool Matches(FieldArgument argument, ComparisonOperator comparisonOperator)
	{
		ValueRange other = argument as ValueRange;
		if (other == null)
		{
			return false;
		}

		int num = CompareWith(other);

		switch (comparisonOperator)
		{
			case (ComparisonOperator)0:
				return num == 0;
			case (ComparisonOperator)1:
				return num > 0;
			case (ComparisonOperator)2:
				return num >= 0;
			case (ComparisonOperator)3:
				return num < 0;
			case (ComparisonOperator)4:
				return num <= 0;
			default:
				throw new InvalidOperationException();
		}
	}

	public override string ToString()
	{
		string str = FormatHelper.FormatIntCurrent(lowerValue);
		if (this.HasUpperBound())
		{
			str = str + StringTable.cgza(1247084107) + FormatHelper.FormatIntCurrent(upperValue);
		}
		return str;
	}

	private int CompareWith(ValueRange other)
	{
		int num = lowerValue;
		int num2 = num.CompareTo(other.lowerValue);
		// Upper values break ties only when both ranges have one. For example, 3-5 against 3-7
		// gives -1, while 3 against 3-7 gives 0.
		if (num2 == 0 && this.HasUpperBound() && other.HasUpperBound())
		{
			num = upperValue;
			num2 = num.CompareTo(other.upperValue);
		}
		return num2;
	}
}
