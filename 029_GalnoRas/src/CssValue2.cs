/*
 * Pairs a CssColor with an optional CssLength2, using kind 0 for a colour alone and kind 1 for a
 * colour with a unit. The two factories are the only callers of the private constructor.
 * FromPrimary stores CssLength2.Zero as the unit, and FromPrimaryWithUnit rejects any unit for
 * which dti is true. Equality compares kind, colour and unit, and ToString appends a separator and
 * the unit only for kind 1.
 */
using System;

internal struct CssValue2 : IIdentifier, IEquatable<IIdentifier>, IEquatable<CssValue2>
{
	private readonly byte kind;

	private readonly CssColor primary;

	private readonly CssLength2 unit;

	private CssValue2(byte kind, CssColor primary, CssLength2 unit)
	{
		this.kind = kind;
		this.primary = primary;
		this.unit = unit;
	}

	public bool IsEmpty()
	{
		// A value with a unit never counts as empty, whatever its colour.
		return this.kind == 0 && this.primary.jms();
	}

	public CssColor GetPrimary()
	{
		return this.primary;
	}

	internal bool HasUnit()
	{
		return this.kind == 1;
	}

	internal CssLength2 GetUnit()
	{
		if (!this.HasUnit())
		{
			// Callers must check HasUnit first, because a colour-only value throws here.
			throw new InvalidOperationException(StringTable.Lookup(678492346));
		}
		return this.unit;
	}

	public override string ToString()
	{
		CssColor primary = this.primary;
		string text = primary.ToString();
		if (this.HasUnit())
		{
			text = text + StringTable.Lookup(678437205) + this.unit.ToString();
		}
		return text;
	}

	private static bool AreEqual(CssValue2 first, CssValue2 second)
	{
		// Values from FromPrimary all carry CssLength2.Zero, so the unit comparison never tells
		// two of them apart.
		return first.kind == second.kind && first.primary == second.primary && first.unit == second.unit;
	}

	private static bool AreEqual(CssValue2 value, object obj)
	{
		return obj is CssValue2 && CssValue2.AreEqual(value, (CssValue2)obj);
	}

	public static bool operator ==(CssValue2 first, CssValue2 second)
	{
		return CssValue2.AreEqual(first, second);
	}

	public static bool operator !=(CssValue2 first, CssValue2 second)
	{
		return !CssValue2.AreEqual(first, second);
	}

	public bool Equals(CssValue2 other)
	{
		return CssValue2.AreEqual(this, other);
	}

	bool IEquatable<IIdentifier>.Equals(IIdentifier other)
	{
		return CssValue2.AreEqual(this, (object)other);
	}

	public override bool Equals(object obj)
	{
		return CssValue2.AreEqual(this, obj);
	}

	public override int GetHashCode()
	{
		byte b = this.kind;
		int num = b.GetHashCode();
		num = num * 397 ^ this.primary.GetHashCode();
		// The unit is mixed in only for kind 1. Example for kind 1: ((kind hash * 397) ^ colour
		// hash) * 397 ^ unit hash.
		if (this.HasUnit())
		{
			num = num * 397 ^ this.unit.GetHashCode();
		}
		return num;
	}

	public static CssValue2 FromPrimary(CssColor color)
	{
		return new CssValue2(0, color, CssLength2.Zero);
	}

	public static CssValue2 FromPrimaryWithUnit(CssColor color, CssLength2 unit)
	{
		if (unit.dti())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678492396), unit.ltl(), StringTable.Lookup(678492409));
		}
		return new CssValue2(1, color, unit);
	}
}
