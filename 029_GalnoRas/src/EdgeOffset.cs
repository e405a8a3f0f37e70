/*
 * Immutable value pairing a CssLength2 with a kind byte of 0, 1 or 2. Its constructor is private,
 * so values come from Unspecified, Start or End, and each of these first runs Validate on the
 * length. The kind selects the looked-up prefix that GetFamilyName puts before a separator and the
 * length text. Equality and hashing use both fields.
 */
using System;

internal struct EdgeOffset : IFontStyle, IFontReference, IEquatable<IFontReference>, IEquatable<EdgeOffset>
{
    private readonly CssLength2 length;
    /// <summary>
    /// Kind 1 is reported by IsBold and kind 2 by IsItalic; kind 0 is neither.
    /// </summary>
    private readonly byte kind;

    private EdgeOffset(CssLength2 a, byte x)
    {
        this.length = a;
        this.kind = x;
    }

    public bool IsBold() => this.kind == 1;

    public bool IsItalic() => this.kind == 2;

    private string GetPrefix()
    {
        // Kind 1 and kind 2 each have their own prefix, and any other kind falls back to a third.
        return this.kind == 1 ? StringTable.Lookup(678502576) : this.kind == 2 ? StringTable.Lookup(678502535) : StringTable.Lookup(678502550);
    }

    public string GetStyleName() => this.length.ToString();

    public string GetFamilyName() => this.GetPrefix() + StringTable.Lookup(678474366) + this.GetStyleName();

    /// <summary>
    /// Any IFontReference that is not an EdgeOffset compares unequal.
    /// </summary>
    public bool Equals(IFontReference a) => a is EdgeOffset && this.Equals((EdgeOffset)a);

    public bool Equals(EdgeOffset a) => this.length.Equals(a.length) && this.kind == a.kind;

    public override bool Equals(object a)
    {
        return a is null
            ? false
            : a is EdgeOffset && this.Equals((EdgeOffset)a);
    }

    /// <summary>
    /// With a length hash of 1 and kind 2, the hash is 397 ^ 2 = 399.
    /// </summary>
    public override int GetHashCode() => (this.length.GetHashCode() * 397) ^ this.kind.GetHashCode();

    /// <summary>
    /// Checks run in order, so an auto length fails first. Unitless and percent lengths each throw
    /// an ArgumentException with their own message and parameter name.
    /// </summary>
    private static void Validate(CssLength2 a)
    {
        if (a.IsAuto())
        {
            throw new ArgumentException(StringTable.Lookup(678502625), StringTable.Lookup(678502619));
        }

        if (a.GetUnit() == CssLength2.Unit.None)
        {
            throw new ArgumentException(StringTable.Lookup(678502608), StringTable.Lookup(678502414));
        }

        if (a.GetUnit() == CssLength2.Unit.Percent)
        {
            throw new ArgumentException(StringTable.Lookup(678502427), StringTable.Lookup(678502520));
        }
    }

    public static EdgeOffset Unspecified(CssLength2 a)
    {
        EdgeOffset.Validate(a);
        return new EdgeOffset(a, 0);
    }

    public static EdgeOffset Start(CssLength2 a)
    {
        EdgeOffset.Validate(a);
        return new EdgeOffset(a, 1);
    }

    public static EdgeOffset End(CssLength2 a)
    {
        EdgeOffset.Validate(a);
        return new EdgeOffset(a, 2);
    }
}
