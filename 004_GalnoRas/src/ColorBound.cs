/*
 * Represents a color feature bound as two bytes: a kind (0 for plain color, 1 for minimum, 2 for
 * maximum) and a number. The three factory methods fix the kind. Key joins the feature name and
 * the number into text. Equality and hashing compare both bytes.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal struct ColorBound : IKeyedValue, IKeyedBase, IEquatable<IKeyedBase>, IEquatable<ColorBound>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private ColorBound(byte kind, byte value)
	{
		this.kind = kind;
		this.value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColorBound Default = new ColorBound(0, 0);

	[SpecialName]
	public bool IsValid()
	{
		// True only for bounds made by CreateMin.
		return kind == 1;
	}

	[SpecialName]
	public bool IsEmptyValue()
	{
		// True only for bounds made by CreateMax.
		return kind == 2;
	}

	private string GetFeatureName()
	{
		if (kind == 1)
		{
			return "min-color";
		}
		if (kind == 2)
		{
			return "max-color";
		}
		return "color";
	}

	[SpecialName]
	public string Namespace()
	{
		return value.ToString();
	}

	public string Key()
	{
		// For example, CreateMin(8) gives "min-color: 8".
		return GetFeatureName() + ": " + Namespace();
	}

	public bool Equals(IKeyedBase other)
	{
		if (!(other is ColorBound colorBound))
		{
			return false;
		}
		return Equals(colorBound);
	}

	public bool Equals(ColorBound other)
	{
		if (kind != other.kind)
		{
			return false;
		}
		return value == other.value;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is ColorBound))
		{
			return false;
		}
		return Equals((ColorBound)obj);
	}

	public override int GetHashCode()
	{
		// A byte hashes to its own value, so kind 1 with value 8 gives 8 * 397 = 3176, and 3176
		// XOR 1 = 3177.
		int num = value.GetHashCode() * 397;
		byte b = kind;
		return num ^ b.GetHashCode();
	}

	public static ColorBound CreateColor(byte value)
	{
		return new ColorBound(0, value);
	}

	public static ColorBound CreateMin(byte value)
	{
		return new ColorBound(1, value);
	}

	public static ColorBound CreateMax(byte value)
	{
		return new ColorBound(2, value);
	}
}
