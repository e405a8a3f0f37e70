using System;

internal struct AspectRatio : ICloneable, IEquatable<AspectRatio>
{
	private readonly ushort numerator;

	private readonly ushort denominator;

	/// <summary>
	/// Has no initializer and the static constructor is empty, so this stays the zero/zero default,
	/// which IsSquare counts as square.
	/// </summary>
	public static readonly AspectRatio One;

	private AspectRatio(ushort numeratorValue, ushort denominatorValue)
	{
		numerator = numeratorValue;
		denominator = denominatorValue;
	}

	static AspectRatio()
	{
	}

	public ushort GetNumerator()
	{
		if (numerator == 0)
		{
			return 1;
		}
		return numerator;
	}

	public ushort GetDenominator()
	{
		if (denominator == 0)
		{
			return 1;
		}
		return denominator;
	}

	public bool IsSquare()
	{
		return (numerator == 0 && denominator == 0) || (numerator == 1 && denominator == 1);
	}

	public double ToDouble()
	{
		if (IsSquare())
		{
			return 1.0;
		}
		return (double)GetNumerator() / (double)GetDenominator();
	}

	public AspectRatio Inverse()
	{
		if (IsSquare())
		{
			return this;
		}
		return new AspectRatio(GetDenominator(), GetNumerator());
	}

	public override string ToString()
	{
		if (IsSquare())
		{
			return StringTable.Lookup(678603960);
		}
		return GetNumerator() + StringTable.Lookup(678603958) + GetDenominator();
	}

	public AspectRatio Copy()
	{
		return new AspectRatio(GetNumerator(), GetDenominator());
	}

	object ICloneable.Clone()
	{
		return Copy();
	}

	public bool Equals(AspectRatio other)
	{
		// Copy of One yields 1/1 while One itself holds zero/zero; checking squareness first makes
		// the two compare equal.
		bool num = IsSquare();
		bool flag = other.IsSquare();
		if (num && flag)
		{
			return true;
		}
		if (num || flag)
		{
			return false;
		}
		return numerator == other.numerator && denominator == other.denominator;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return Equals((AspectRatio)obj);
	}

	public static bool operator ==(AspectRatio left, AspectRatio right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(AspectRatio left, AspectRatio right)
	{
		return !left.Equals(right);
	}

	public override int GetHashCode()
	{
		// Uses the getters, so zero/zero and 1/1 both hash as parts 1 and 1, which agrees with
		// Equals treating them as equal.
		return GetNumerator().GetHashCode() * 397 ^ GetDenominator().GetHashCode();
	}

	public static AspectRatio Create(ushort numeratorValue, ushort denominatorValue)
	{
		if (numeratorValue < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603918), numeratorValue, StringTable.Lookup(678603931));
		}
		if (denominatorValue < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678603974), denominatorValue, StringTable.Lookup(678603987));
		}
		if (numeratorValue == denominatorValue)
		{
			return One;
		}
		// For 1920 and 1080 the divisor is 120, giving 16/9; coprime parts such as 4 and 3 are
		// stored unchanged.
		ushort num = GreatestCommonDivisor(numeratorValue, denominatorValue);
		if (num == 1)
		{
			return new AspectRatio(numeratorValue, denominatorValue);
		}
		return new AspectRatio((ushort)(numeratorValue / num), (ushort)(denominatorValue / num));
	}

	private static ushort GreatestCommonDivisor(ushort first, ushort second)
	{
		int num;
		int num2;
		if (first > second)
		{
			num = first;
			num2 = second;
		}
		else
		{
			num = second;
			num2 = first;
		}
		if (num2 == 0)
		{
			return 0;
		}
		int num3 = num2;
		// Euclid's algorithm: 1920 % 1080 = 840, 1080 % 840 = 240, 840 % 240 = 120, 240 % 120 = 0,
		// leaving 120.
		while (num3 != 0)
		{
			int num4 = num % num3;
			num = num3;
			num3 = num4;
		}
		return (ushort)num;
	}
}
