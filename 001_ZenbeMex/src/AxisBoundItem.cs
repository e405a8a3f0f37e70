/*
 * A numeric data point that returns a value and a flag, both fixed at construction; its name is
 * always the empty string.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class AxisBoundItem : DataPoint
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly double value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool flagged;

	/// <summary>
	/// The two-argument form sets the flag to true.
	/// </summary>
	internal AxisBoundItem(int index, double value)
		: this(index, value, true)
	{
	}

	/// <summary>
	/// The base is given the index with EntryKind2.Numeric.
	/// </summary>
	internal AxisBoundItem(int index, double value, bool flagged)
		: base(index, EntryKind2.Numeric)
	{
		this.value = value;
		this.flagged = flagged;
	}

	[SpecialName]
	internal override string GetName()
	{
		return string.Empty;
	}

	[SpecialName]
	internal override double GetValue()
	{
		return value;
	}

	[SpecialName]
	internal override bool IsFlagged()
	{
		return flagged;
	}
}
