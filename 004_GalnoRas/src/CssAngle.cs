/*
 * Represents a CSS angle as a unit and a number packed into a flags byte at offset 0 and a
 * four-byte slot at offset 4 that holds either an int or a float. Both operators and every Equals
 * overload go through AreEqual, and the hash mixes the flags with the raw slot bits.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal partial struct CssAngle : IEquatable<CssAngle>, IEquatableText, IEquatable<IEquatableText>
{
	internal enum Unit : byte
	{
		Unitless,
		Degree,
		Gradian,
		Radian,
		Turn
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(0)]
	private readonly byte flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(4)]
	private readonly int integerValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[FieldOffset(4)]
	private readonly float floatValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssAngle Zero = new CssAngle(Unit.Unitless, 0);

	/// <summary>
	/// floatValue is zeroed before integerValue is written, because both share offset 4 and the
	/// later write wins.
	/// </summary>
	private CssAngle(Unit unit, int value)
	{
		byte unitBits = (byte)unit;
		byte kind = (byte)(0 | unitBits);
		flags = kind;
		floatValue = 0f;
		integerValue = value;
	}

	private CssAngle(Unit unit, float value)
	{
		byte unitBits = (byte)unit;
		byte kind = (byte)(0x80 | unitBits);
		flags = kind;
		integerValue = 0;
		floatValue = value;
	}

	public override string ToString()
	{
		// When HashKey() is true the text is "0" with no unit; otherwise the float value in
		// invariant culture is followed by the unit name.
		if (HashKey())
		{
			return "0";
		}
		return GetFloatValue().ToString(CultureInfo.InvariantCulture) + GetUnitName(GetUnit());
	}

	public static bool operator ==(CssAngle left, CssAngle right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(CssAngle left, CssAngle right)
	{
		return !AreEqual(left, right);
	}

	public bool Equals(CssAngle other)
	{
		return AreEqual(this, other);
	}

	public bool Equals(IEquatableText other)
	{
		return AreEqual(this, (object)other);
	}

	public override bool Equals(object obj)
	{
		return AreEqual(this, obj);
	}

	public override int GetHashCode()
	{
		return flags.GetHashCode() ^ integerValue.GetHashCode();
	}
}
