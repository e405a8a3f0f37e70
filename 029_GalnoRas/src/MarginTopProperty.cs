/*
 * Models the margin-top style property as a value descriptor with five shared instances and
 * factories for lengths and kinds. The Zero, Pixels, Points and Percent instances are built from
 * byte ids 0 to 3, while Auto comes from a NonFullWidth kind. Equality, both operators and hashing
 * defer to the base class, so instances compare by the state the base holds rather than by
 * reference.
 */
#pragma warning disable 659

using System;

internal sealed class MarginTopProperty : ValueDescriptorBase, IEquatable<MarginTopProperty>
{
    public const string Name = "margin-top";

    public MarginTopProperty()
    { }

    private MarginTopProperty(byte id)
        : base(id)
    { }

    private MarginTopProperty(NonFullWidth kind)
        : base(kind)
    { }

    public static readonly MarginTopProperty Zero = new MarginTopProperty(0);
    public static readonly MarginTopProperty Auto = new MarginTopProperty(NonFullWidth.FullWidth);
    public static readonly MarginTopProperty Pixels = new MarginTopProperty(1);
    public static readonly MarginTopProperty Points = new MarginTopProperty(2);
    public static readonly MarginTopProperty Percent = new MarginTopProperty(3);

    public override string GetTypeCode()
    {
        return Name;
    }

    public bool Equals(MarginTopProperty other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        // Derived only from the base hash, scaled by a fixed factor, so instances the base hashes
        // alike still hash alike here.
        return 555 * base.GetHashCode();
    }

    public static bool operator ==(MarginTopProperty left, MarginTopProperty right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(MarginTopProperty left, MarginTopProperty right)
    {
        return !AreEqual(left, right);
    }

    /// <summary>
    /// Converts the length to a NonFullWidth kind first and builds a new instance on every call
    /// instead of reusing the shared ones.
    /// </summary>
    public static MarginTopProperty FromRaw(CssLength2 value)
    {
        return new MarginTopProperty(NonFullWidth.FromLength(value));
    }

    public static MarginTopProperty FromKind(NonFullWidth kind)
    {
        return new MarginTopProperty(kind);
    }
}
