/*
 * Represents a value of the border-top-width property, either a length or keyword wrapped in
 * LengthOrKeyword or one of three named widths stored as a byte code in the CssValue base.
 * Instances come from the static fields and the two factory methods, and equality delegates to the
 * CssValue comparison helpers.
 */
using System;

internal sealed class BorderTopWidth : CssValue, IEquatable<BorderTopWidth>
{
    //full class name exactly like in css: border-top-width
    public const string Name = "border-top-width";

    public BorderTopWidth()
    {
        //empty
    }

    private BorderTopWidth(byte data) : base(data)
    {
        //empty
    }

    private BorderTopWidth(LengthOrKeyword value)
        : base(value)
    {
        //empty
    }

    public static readonly BorderTopWidth Inherit = new BorderTopWidth(LengthOrKeyword.Initial);
    public static readonly BorderTopWidth Initial = new BorderTopWidth(LengthOrKeyword.Inherit);
    public static readonly BorderTopWidth Unset = new BorderTopWidth(LengthOrKeyword.Unset);

    /// <summary>
    /// The named widths pass byte codes 1-3 to the base byte constructor instead of a
    /// LengthOrKeyword.
    /// </summary>
    public static readonly BorderTopWidth Thin = new BorderTopWidth((byte)1);
    public static readonly BorderTopWidth Medium = new BorderTopWidth((byte)2);
    public static readonly BorderTopWidth Thick = new BorderTopWidth((byte)3);

    /// <summary>
    /// Returns the property name, not the keyword of the stored value.
    /// </summary>
    public override string GetKeyword()
    {
        return Name;
    }

    public bool Equals(BorderTopWidth other)
    {
        return CssValue.AreEqualValues(this, other);
    }

    public override bool Equals(object obj)
    {
        return CssValue.AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Scales the base hash by a class-specific constant; unchecked lets the product wrap
            // on overflow instead of throwing.
            var hashCode = 111;

            return hashCode * base.GetHashCode();
        }
    }

    public static bool operator == (BorderTopWidth left, BorderTopWidth right)
    {
        return CssValue.AreEqualValues(left, right);
    }

    public static bool operator != (BorderTopWidth left, BorderTopWidth right)
    {
        return !CssValue.AreEqualValues(left, right);
    }

    public static BorderTopWidth FromInternal(LengthOrKeyword value)
    {
        return new BorderTopWidth(value);
    }

    /// <summary>
    /// Negative lengths throw; any other length is wrapped through LengthOrKeyword.Create, whereas
    /// FromInternal wraps its argument without a check.
    /// </summary>
    public static BorderTopWidth FromLength(CssLength2 valueOfToken)
    {
        if (valueOfToken.IsNegative())
        {
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678580117));
        }
        return new BorderTopWidth(LengthOrKeyword.Create(valueOfToken));
    }
}
