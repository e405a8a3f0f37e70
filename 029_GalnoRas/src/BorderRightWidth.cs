/*
 * BorderRightWidth is a CSS value type for the border-right-width property, built on CssValue.
 * Callers use its shared static instances or the FromKeyword and FromLength factories, since the
 * value constructors are private. Equality and ==/!= go through the CssValue comparison helpers.
 * The hash is the base hash scaled by 222.
 */
using System;

internal sealed class BorderRightWidth : CssValue, IEquatable<BorderRightWidth>
{
	public const string Name = "border-right-width";

	public static readonly BorderRightWidth Thin = new BorderRightWidth(LengthOrKeyword.Initial);

	public static readonly BorderRightWidth Medium = new BorderRightWidth(LengthOrKeyword.Inherit);

	public static readonly BorderRightWidth Thick = new BorderRightWidth(LengthOrKeyword.Unset);

	/// <summary>
	/// The byte instances pass a raw number to the base constructor, while Thin, Medium and Thick
	/// wrap a LengthOrKeyword.
	/// </summary>
	public static readonly BorderRightWidth OneUnit = new BorderRightWidth((byte)1);

	public static readonly BorderRightWidth TwoUnits = new BorderRightWidth((byte)2);

	public static readonly BorderRightWidth ThreeUnits = new BorderRightWidth((byte)3);

	/// <summary>
	/// Public so an empty instance can be built; it sets no value of its own.
	/// </summary>
	public BorderRightWidth()
	{
	}

	private BorderRightWidth(byte value)
		: base(value)
	{
	}

	private BorderRightWidth(LengthOrKeyword value)
		: base(value)
	{
	}

	public override string GetKeyword()
	{
		return StringTable.Lookup(678575800);
	}

	public bool Equals(BorderRightWidth other)
	{
		return CssValue.AreEqualValues(this, other);
	}

	public override bool Equals(object obj)
	{
		return CssValue.AreEqual(this, obj);
	}

	public override int GetHashCode()
	{
		// The base hash times 222: a base hash of 3 gives 666.
		return 222 * base.GetHashCode();
	}

	public static bool operator ==(BorderRightWidth left, BorderRightWidth right)
	{
		return CssValue.AreEqualValues(left, right);
	}

	public static bool operator !=(BorderRightWidth left, BorderRightWidth right)
	{
		return !CssValue.AreEqualValues(left, right);
	}

	/// <summary>
	/// Any keyword is accepted unchecked, unlike FromLength.
	/// </summary>
	public static BorderRightWidth FromKeyword(LengthOrKeyword value)
	{
		return new BorderRightWidth(value);
	}

	public static BorderRightWidth FromLength(CssLength2 length)
	{
		// Negative lengths are rejected before wrapping; zero and positive lengths pass through
		// LengthOrKeyword.Create.
		if (length.IsNegative())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678578549));
		}
		return new BorderRightWidth(LengthOrKeyword.Create(length));
	}
}
