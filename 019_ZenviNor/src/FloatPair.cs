/*
 * A mutable pair of floats, copied from an Offset2D and turned back into one by ToPointF. Equality
 * compares both values with float.Equals, so NaN equals NaN, and the hash mixes them with 397.
 * GetKind reports 8.
 */
using System;

internal sealed class FloatPair : RecordBase2
{
	private float horizontal;

	private float vertical;

	internal FloatPair(Offset2D offset)
	{
		horizontal = offset.GetX();
		vertical = offset.GetY();
	}

	public float GetVertical()
	{
		return vertical;
	}

	public void SetVertical(float value)
	{
		vertical = value;
	}

	public float GetHorizontal()
	{
		return horizontal;
	}

	public void SetHorizontal(float value)
	{
		horizontal = value;
	}

	public override string ToString()
	{
		return string.Format(ResourceStrings2.GetString(-923733488), horizontal, vertical);
	}

	private bool IsEqualTo(FloatPair other)
	{
		if (horizontal.Equals(other.horizontal))
		{
			return vertical.Equals(other.vertical);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj is FloatPair)
		{
			return IsEqualTo((FloatPair)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return (horizontal.GetHashCode() * 397) ^ vertical.GetHashCode();
	}

	public override Offset2D ToPointF()
	{
		return new Offset2D(horizontal, vertical);
	}

	internal override int GetKind()
	{
		return 8;
	}
}
