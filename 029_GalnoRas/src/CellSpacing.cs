/*
 * Holds two lengths, an optional third length and an optional color, with a kind byte that records
 * which optional parts are present. The four Create methods check the two main lengths with
 * ValidateDimensions, and the two that take a third length also run ValidateBlurRadius; each
 * stores its own kind from 0 to 3. Getters for an optional part throw when the kind says it is
 * absent, and ToString appends an optional part only when it is present. Equality and hashing
 * cover all five fields, including the Zero and Transparent placeholders stored for absent parts.
 */
using System;

internal struct CellSpacing : IEquatable<CellSpacing>, IIdentifier, IEquatable<IIdentifier>
{
    /// <summary>
    /// 0 means two lengths only, 1 adds the third length, 2 adds the color, and 3 adds both.
    /// HasThirdLength and HasAlignment test these codes.
    /// </summary>
    private readonly byte kind;
    private readonly CssLength2 first;
    private readonly CssLength2 second;
    private readonly CssLength2 third;
    /// <summary>
    /// Holds the color passed to the Create methods. It is Transparent when kind is 0 or 1.
    /// </summary>
    private readonly PackedColor alignment;

    private CellSpacing(byte kindCode, CssLength2 firstLength, CssLength2 secondLength, CssLength2 thirdLength, PackedColor color)
    {
        kind = kindCode;
        first = firstLength;
        second = secondLength;
        third = thirdLength;
        alignment = color;
    }

    public CssLength2 GetFirstLength()
    {
        return first;
    }

    public CssLength2 GetSecondLength()
    {
        return second;
    }

    public bool HasSimpleSizes
    {
        get
        {
            // Only the plain two-length form counts, and only when both lengths are specified;
            // kinds 1 to 3 give false.
            if (kind == 0)
                return first.IsSpecified() && second.IsSpecified();
            return false;
        }
    }

    public bool HasThirdLength()
    {
        return kind == 1 || kind == 3;
    }

    public CssLength2 GetThirdLength()
    {
        // Kinds 0 and 2 store CssLength2.Zero in this field, so the throw stops that placeholder
        // from being read as a real length.
        if (!HasThirdLength())
            throw new InvalidOperationException(StringTable.Lookup(678467396));
        return third;
    }

    public bool HasAlignment()
    {
        return kind == 2 || kind == 3;
    }

    public PackedColor GetAlignment()
    {
        if (!HasAlignment())
            throw new InvalidOperationException(StringTable.Lookup(678467124));
        return alignment;
    }

    public override string ToString()
    {
        // The third length and the color each get a prefix string only when present, so a kind 0
        // value fills both trailing format slots with empty strings.
        return string.Format(
            StringTable.Lookup(678492748),
            first,
            second,
            HasThirdLength() ? StringTable.Lookup(678437205) + GetThirdLength().ToString() : string.Empty,
            HasAlignment() ? StringTable.Lookup(678437205) + GetAlignment().ToString() : string.Empty);
    }

    public static CellSpacing CreatePair(CssLength2 horizontal, CssLength2 vertical)
    {
        ValidateDimensions(horizontal, vertical);
        // Absent parts are filled with Zero and Transparent, so two pairs with equal lengths also
        // compare equal on the unused fields.
        return new CellSpacing(0, horizontal, vertical, CssLength2.Zero, PackedColor.Transparent);
    }

    public static CellSpacing CreateWithThird(CssLength2 horizontal, CssLength2 vertical, CssLength2 blurRadius)
    {
        ValidateDimensions(horizontal, vertical);
        ValidateBlurRadius(blurRadius);
        return new CellSpacing(1, horizontal, vertical, blurRadius, PackedColor.Transparent);
    }

    public static CellSpacing CreateWithAlignment(CssLength2 horizontal, CssLength2 vertical, PackedColor color)
    {
        ValidateDimensions(horizontal, vertical);
        return new CellSpacing(2, horizontal, vertical, CssLength2.Zero, color);
    }

    public static CellSpacing CreateWithThirdAndAlignment(CssLength2 horizontal, CssLength2 vertical, CssLength2 blurRadius, PackedColor color)
    {
        ValidateDimensions(horizontal, vertical);
        ValidateBlurRadius(blurRadius);
        return new CellSpacing(3, horizontal, vertical, blurRadius, color);
    }

    private static void ValidateDimensions(CssLength2 horizontal, CssLength2 vertical)
    {
        // Negative values are checked first and percent units second, horizontal before vertical
        // each time. The first failing test decides which exception is thrown.
        if (horizontal.IsNegative())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492752), horizontal, StringTable.Lookup(678492589));
        if (vertical.IsNegative())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492575), vertical, StringTable.Lookup(678492589));
        if (horizontal.GetUnit() == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492564), horizontal, StringTable.Lookup(678492641));
        if (vertical.GetUnit() == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492634), vertical, StringTable.Lookup(678492641));
    }

    private static void ValidateBlurRadius(CssLength2 blurRadius)
    {
        if (blurRadius.IsNegative())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492631), blurRadius, StringTable.Lookup(678492589));
        if (blurRadius.GetUnit() == CssLength2.Unit.Percent)
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492460), blurRadius, StringTable.Lookup(678492641));
        // Unlike the two main lengths, the third length also may not be auto.
        if (blurRadius.IsAuto())
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678492473), blurRadius, StringTable.Lookup(678492470));
    }

    private static bool AreEqual(CellSpacing left, CellSpacing right)
    {
        return left.kind == right.kind
            && left.first == right.first
            && left.second == right.second
            && left.third == right.third
            && left.alignment == right.alignment;
    }

    /// <summary>
    /// Null or any non-CellSpacing object gives false before the unboxing cast.
    /// </summary>
    private static bool AreEqual(CellSpacing left, object right)
    {
        if (!(right is CellSpacing))
            return false;
        CellSpacing other = (CellSpacing)right;
        return left.kind == other.kind
            && left.first == other.first
            && left.second == other.second
            && left.third == other.third
            && left.alignment == other.alignment;
    }

    public bool Equals(CellSpacing other)
    {
        return AreEqual(this, other);
    }

    public bool Equals(IIdentifier other)
    {
        // Boxes through object, so an IIdentifier of another type compares unequal.
        return AreEqual(this, (object)other);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        // Starts from the kind hash, then for each later field in declaration order multiplies the
        // running value by 397 and XORs in that field's hash. These are the same five fields
        // AreEqual compares.
        return (((kind.GetHashCode() * 397 ^
            first.GetHashCode()) * 397 ^
            second.GetHashCode()) * 397 ^
            third.GetHashCode()) * 397 ^
            alignment.GetHashCode();
    }

    public static bool operator ==(CellSpacing left, CellSpacing right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CellSpacing left, CellSpacing right)
    {
        return !left.Equals(right);
    }
}
