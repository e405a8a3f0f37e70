/*
 * Represents a border-top-color value as a CssValueBase that holds either a keyword byte or a
 * CssColor. Common values are shared static instances, and FromColor wraps any other color.
 * Equality, inequality and hashing all defer to CssValueBase helpers, so two instances built
 * separately with the same content compare equal.
 */
#nullable disable
using System;

internal sealed class BorderTopColor : CssValueBase, IEquatable<BorderTopColor>
{
    public const string Name = "border-top-color";

    public BorderTopColor()
    {
    }

    private BorderTopColor(byte keyword) : base(keyword)
    {
    }

    private BorderTopColor(CssColor color) : base(color)
    {
    }

    /// <summary>
    /// Initial and Inherit wrap colors, while ValueOne to ValueThree wrap keyword bytes 1 to 3.
    /// These instances are shared, so compare other values to them with == or Equals and not by
    /// reference.
    /// </summary>
    public static readonly BorderTopColor Initial = new BorderTopColor(CssColor.CurrentColor2);
    public static readonly BorderTopColor Inherit = new BorderTopColor(CssColor.Transparent2);
    public static readonly BorderTopColor ValueOne = new BorderTopColor((byte)1);
    public static readonly BorderTopColor ValueTwo = new BorderTopColor((byte)2);
    public static readonly BorderTopColor ValueThree = new BorderTopColor((byte)3);

    public override string ValueCategory
    {
        get { return StringTable.Lookup(678574663); }
    }

    public bool Equals(BorderTopColor other)
    {
        return CssValueBase.AreEqualValues(this, other);
    }

    public override bool Equals(object obj)
    {
        return CssValueBase.AreEqualObject(this, obj);
    }

    public override int GetHashCode()
    {
        // Equal values give equal base hashes, so multiplying by 111 keeps the hash consistent
        // with Equals.
        return 111 * base.GetHashCode();
    }

    public static bool operator ==(BorderTopColor left, BorderTopColor right)
    {
        return CssValueBase.AreEqualValues(left, right);
    }

    public static bool operator !=(BorderTopColor left, BorderTopColor right)
    {
        return !CssValueBase.AreEqualValues(left, right);
    }

    /// <summary>
    /// Each call allocates a new instance even for the same color.
    /// </summary>
    public static BorderTopColor FromColor(CssColor color)
    {
        return new BorderTopColor(color);
    }
}
