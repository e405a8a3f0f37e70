/*
 * Describes a line by its thickness and a dashed flag. Two styles are compared by value, and every
 * style reports the same fixed rank.
 */
using System;

internal sealed class LineStyle2 : ArrayBase
{
	private float thickness;

	private bool dashed;

	internal float GetThickness()
	{
		return this.thickness;
	}

	internal void SetThickness(float value)
	{
		this.thickness = value;
	}

	internal bool GetDashed()
	{
		return this.dashed;
	}

	internal void SetDashed(bool value)
	{
		this.dashed = value;
	}

	protected bool MatchesStyle(LineStyle2 other)
	{
		// float.Equals treats two NaN thicknesses as equal, where == would not. Equals has already
		// checked that the runtime types match exactly.
		if (this.thickness.Equals(other.thickness))
		{
			return this.dashed.Equals(other.dashed);
		}
		return false;
	}

	public override bool Equals(object value)
	{
		if (value == null)
		{
			return false;
		}
		if (this == value)
		{
			return true;
		}
		if (value.GetType() != this.GetType())
		{
			return false;
		}
		return this.MatchesStyle((LineStyle2)value);
	}

	public override int GetHashCode()
	{
		return (this.thickness.GetHashCode() * 397) ^ this.dashed.GetHashCode();
	}

	internal override int ComputeRank()
	{
		return 8;
	}
}
