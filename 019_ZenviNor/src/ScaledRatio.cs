/*
 * Computes the entropy term -p·log2(p) for p = numerator/denominator, rejecting p above 1.
 * Instances compare by numerator, denominator and exact type.
 */
using System;

using ZenviNor.CadExceptions;

internal sealed class ScaledRatio : ValueHolder12, IEquatable<ScaledRatio>
{
	private readonly double a = Math.Log(2.0);

	private readonly int b;

	private readonly int c;

	private readonly int d;

	public override ValueType GetValue()
	{
		double num = (double)b / (double)c;
		if (num > 1.0)
		{
			throw new DataMissmatchError(string.Format(ResourceStrings2.GetString(-923679206), b, c));
		}
		// If p is 0.5, the result is 0.5. When p is zero, negative or NaN (0/0), the result is 0.
		return (num > 0.0) ? ((ValueType)(-num * (Math.Log(num) / a))) : ((ValueType)0.0);
	}

	public ScaledRatio(int numerator, int denominator)
	{
		b = numerator;
		c = denominator;
		d = (c << 12) + b;
	}

	public override int GetHashCode()
	{
		return d;
	}

	public override bool Equals(object obj)
	{
		return Equals(obj as ScaledRatio);
	}

	public bool Equals(ScaledRatio other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (GetType() != other.GetType())
		{
			return false;
		}
		return b == other.b && c == other.c;
	}
}
