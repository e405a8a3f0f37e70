/*
 * Stores a value with a None, Dpi, Dpcm or Dppx unit in a packed layout: a flags byte whose 0x80
 * bit marks a float, and an int or a float sharing offset 4. SerializeDefault turns a valid
 * instance into text, and equality and hashing compare the flags and the shared four bytes.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

[StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode, Pack = 4)]
internal partial struct CssLength3 : IEquatable<CssLength3>, ICssDataType, IEquatable<ICssDataType>
{
	internal enum Unit
	{
		None,
		Dpi,
		Dpcm,
		Dppx
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(0)]
	private readonly byte flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(4)]
	private readonly uint integerValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(4)]
	private readonly float floatValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssLength3 Zero = new CssLength3(Unit.None, 0u);

	private CssLength3(Unit unit, uint value)
	{
		byte unitBits = (byte)unit;
		flags = (byte)(0 | unitBits);
		floatValue = 0f;
		integerValue = value;
	}

	private CssLength3(Unit unit, float value)
	{
		byte unitBits = (byte)unit;
		flags = (byte)(0x80 | unitBits);
		integerValue = 0u;
		floatValue = value;
	}

	public string SerializeDefault()
	{
		if (!IsValid())
		{
			throw new InvalidOperationException("Current instance is invalid and thus cannot be processed");
		}
		uint num;
		string text;
		if (IsInteger())
		{
			num = GetIntegerValue();
			text = num.ToString();
		}
		else
		{
			// Invariant culture keeps the dot as the decimal separator, so 1.5 prints as "1.5" in
			// every locale, followed by the unit name.
			text = GetFloatValue().ToString(CultureInfo.InvariantCulture);
		}
		return text + GetUnitName(GetUnit());
	}

	public bool Equals(CssLength3 other)
	{
		// Both fields read the same four bytes. float.Equals counts NaN as equal to NaN, but 0f
		// and -0f are unequal because their integer bits already differ.
		if (flags == other.flags && integerValue == other.integerValue)
		{
			return floatValue.Equals(other.floatValue);
		}
		return false;
	}

	public bool Equals(ICssDataType other)
	{
		if (other == null)
		{
			return false;
		}
		if (!(other is CssLength3))
		{
			return false;
		}
		return Equals((CssLength3)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is CssLength3))
		{
			return false;
		}
		return Equals((CssLength3)obj);
	}

	public static bool operator ==(CssLength3 left, CssLength3 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssLength3 left, CssLength3 right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Equal instances share both flags and bits, so they always produce the same hash.
	/// </summary>
	public override int GetHashCode()
	{
		return (flags.GetHashCode() * 397) ^ floatValue.GetHashCode();
	}
}
