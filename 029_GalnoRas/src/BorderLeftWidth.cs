/*
 * Holds a border-left-width value on top of CssValue, which carries either a byte code or a
 * LengthOrKeyword and supplies the equality helpers used here. Presets cover three keyword kinds
 * and the byte codes 1 to 3, and FromValue admits only non-negative lengths.
 */
using System;

internal sealed class BorderLeftWidth : CssValue, IEquatable<BorderLeftWidth>
{
    public const string Name = "border-left-width";

    public BorderLeftWidth()
    { }

    BorderLeftWidth(byte data) : base(data)
    { }

    BorderLeftWidth(LengthOrKeyword keyword) : base(keyword)
    { }

    /// <summary>
    /// Thin, Medium and Thick wrap the Initial, Inherit and Unset keyword kinds, while Fine, Normal
    /// and Bold use the raw byte codes 1, 2 and 3.
    /// </summary>
    public static readonly BorderLeftWidth Thin = new BorderLeftWidth(LengthOrKeyword.Initial);
    public static readonly BorderLeftWidth Medium = new BorderLeftWidth(LengthOrKeyword.Inherit);
    public static readonly BorderLeftWidth Thick = new BorderLeftWidth(LengthOrKeyword.Unset);
    public static readonly BorderLeftWidth Fine = new BorderLeftWidth((byte)1);
    public static readonly BorderLeftWidth Normal = new BorderLeftWidth((byte)2);
    public static readonly BorderLeftWidth Bold = new BorderLeftWidth((byte)3);

    public override string GetKeyword() => StringTable.Lookup(678574270);
    public bool Equals(BorderLeftWidth other) => CssValue.AreEqualValues(this, other);
    public override bool Equals(object obj) => CssValue.AreEqual(this, obj);
    /// <summary>
    /// Scales the base hash by 333, so values that are equal under the base comparison still hash
    /// equally.
    /// </summary>
    public override int GetHashCode() => 333 * base.GetHashCode();
    public static bool operator ==(BorderLeftWidth left, BorderLeftWidth right) => CssValue.AreEqualValues(left, right);
    public static bool operator !=(BorderLeftWidth left, BorderLeftWidth right) => !CssValue.AreEqualValues(left, right);
    public static BorderLeftWidth FromKind(LengthOrKeyword keyword) => new BorderLeftWidth(keyword);

    public static BorderLeftWidth FromValue(CssLength2 value)
    {
        // Negative lengths are rejected before wrapping, while zero is allowed.
        if (value.IsNegative())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678578457));
        }

        return new BorderLeftWidth(LengthOrKeyword.Create(value));
    }
}
