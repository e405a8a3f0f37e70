/*
 * Represents the CSS border-right-width value: shared instances for the thin, medium and thick
 * keywords and for 1, 2 and 3, plus factories from a keyword or a length. Equality, both operators
 * and Equals all delegate to CssValueBase.AreEqual, so two separately built instances with the
 * same value compare equal.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

internal sealed partial class BorderRightWidth : CssValueBase, IEquatable<BorderRightWidth>
{
    public const string Name = "border-right-width";

    public static readonly BorderRightWidth ThinWidth = new BorderRightWidth(BorderWidth2.Thin);

    public static readonly BorderRightWidth MediumWidth = new BorderRightWidth(BorderWidth2.Medium);

    public static readonly BorderRightWidth ThickWidth = new BorderRightWidth(BorderWidth2.Thick);

    public static readonly BorderRightWidth ByteWidthOne = new BorderRightWidth(1);

    public static readonly BorderRightWidth ByteWidthTwo = new BorderRightWidth(2);

    public static readonly BorderRightWidth ByteWidthThree = new BorderRightWidth(3);

    /// <summary>
    /// Version reports the CSS property name rather than any version number.
    /// </summary>
    public override string Version
    {
        get
        {
            return Name;
        }
    }

    public bool Equals(BorderRightWidth other)
    {
        return CssValueBase.AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return CssValueBase.AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        // Scaling the base hash by a fixed seed keeps equal values equal in hashing and separates
        // them from other property types built on the same base.
        int seed = 222;
        return seed * base.GetHashCode();
    }

    public static bool operator ==(BorderRightWidth left, BorderRightWidth right)
    {
        return CssValueBase.AreEqual(left, right);
    }

    public static bool operator !=(BorderRightWidth left, BorderRightWidth right)
    {
        return !CssValueBase.AreEqual(left, right);
    }

    public static BorderRightWidth FromKeyword(BorderWidth2 width)
    {
        return new BorderRightWidth(width);
    }

    public static BorderRightWidth FromLength(CssLength2 length)
    {
        // Only negative lengths are rejected; zero passes through to BorderWidth2.FromLength.
        if (length.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(length));
        }

        return new BorderRightWidth(BorderWidth2.FromLength(length));
    }
}
