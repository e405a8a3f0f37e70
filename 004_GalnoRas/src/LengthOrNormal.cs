/*
 * Holds either a CSS length or the keyword normal, with normal meaning the stored length reports
 * IsUndefined. Create rejects negative lengths and unitless non-zero lengths before storing.
 * Normal is never assigned, so it holds the struct's default value. Equality first requires the
 * same normal state, then compares stored lengths with ==. The hash is the stored length's hash.
 */
using System;

internal struct LengthOrNormal : IEquatable<LengthOrNormal>
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly CssLength2 length;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly LengthOrNormal Normal;

	private LengthOrNormal(CssLength2 length)
	{
		this.length = length;
	}

	static LengthOrNormal()
	{
	}

	public bool IsNormal()
	{
		return length.IsUndefined();
	}

	public CssLength2 GetLength()
	{
		// Callers must check IsNormal first, because a normal value has no length to return.
		if (IsNormal())
		{
			throw new InvalidOperationException("Current value is 'normal', but not a length-defined");
		}
		return length;
	}

	public string Describe()
	{
		if (IsNormal())
		{
			return "normal";
		}
		return length.ToString();
	}

	public override string ToString()
	{
		return Describe();
	}

	public static bool AreEqual(LengthOrNormal first, LengthOrNormal second)
	{
		// A normal value and a length are never equal. Only when both agree does the stored-length
		// comparison decide.
		if (first.IsNormal() != second.IsNormal())
		{
			return false;
		}
		return first.length == second.length;
	}

	public bool Equals(LengthOrNormal other)
	{
		return AreEqual(this, other);
	}

	public override bool Equals(object obj)
	{
		if (!(obj is LengthOrNormal))
		{
			return false;
		}
		return AreEqual(this, (LengthOrNormal)obj);
	}

	public static bool operator ==(LengthOrNormal first, LengthOrNormal second)
	{
		return AreEqual(first, second);
	}

	public static bool operator !=(LengthOrNormal first, LengthOrNormal second)
	{
		return !AreEqual(first, second);
	}

	public override int GetHashCode()
	{
		return length.GetHashCode();
	}

	public static LengthOrNormal Create(CssLength2 length)
	{
		if (length.IsNegative())
		{
			// A negative length throws, reporting its signed value as the actual value.
			throw new ArgumentOutOfRangeException("length", length.GetSignedValue(), string.Format("Negative length values are prohibited, while this Length is a '{0}'", length.ToString()));
		}
		if (length.IsUnitlessNonZero())
		{
			// A unitless length is accepted only when it is zero. Unitless 0 passes, and unitless
			// 5 throws.
			throw new ArgumentOutOfRangeException("length", length, string.Format("If unitless type, for gap only zero value is permitted, while actually is '{0}'", length.ToString()));
		}
		if (length.IsUndefined())
		{
			length = CssLength2.FromParts(length.GetValue(), length.GetUnit());
		}
		return new LengthOrNormal(length);
	}
}
