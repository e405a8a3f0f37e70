using System;

/// <summary>
/// Holds a CSS length where a zero length means "empty". A zero length passed to FromReference
/// therefore yields a value that reports IsEmpty.
/// </summary>
internal struct OptionalReference : IEquatable<OptionalReference>
{
    private readonly CssLength2 _size;

    public static readonly OptionalReference Empty;

    private OptionalReference(CssLength2 size)
    {
        _size = size;
    }

    static OptionalReference()
    {
    }

    /// <summary>
    /// Gets a value indicating whether the value is empty.
    /// </summary>
    public bool IsEmpty()
    {
        return _size.IsZero();
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public CssLength2 GetReference()
    {
        // Also throws for a value built from a zero length, since that value counts as empty.
        if (IsEmpty()) throw new InvalidOperationException(StringTable.Lookup(678581694));

        return _size;
    }

    public string GetText()
    {
        return IsEmpty() ? StringTable.Lookup(678474472) : _size.ToString();
    }

    /// <summary>
    /// Gets a string representation of the current value.
    /// </summary>
    public override string ToString()
    {
        return GetText();
    }

    /// <summary>
    /// Checks wether two values are equal.
    /// </summary>
    /// <param name="x">First value.</param>
    /// <param name="y">Second value.</param>
    public static bool AreEqual(OptionalReference x, OptionalReference y)
    {
        // An empty and a non-empty value are never equal, whatever their lengths.
        if (x.IsEmpty() != y.IsEmpty()) return false;
        return x._size == y._size;
    }

    public bool Equals(OptionalReference other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return obj is OptionalReference && AreEqual(this, (OptionalReference)obj);
    }

    /// <summary>
    /// Checks wether two values are equal.
    /// </summary>
    /// <param name="x">First value.</param>
    /// <param name="y">Second value.</param>
    public static bool operator ==(OptionalReference x, OptionalReference y)
    {
        return AreEqual(x, y);
    }

    /// <summary>
    /// Checks wether two values are not equal.
    /// </summary>
    /// <param name="x">First value.</param>
    /// <param name="y">Second value.</param>
    public static bool operator !=(OptionalReference x, OptionalReference y)
    {
        return !AreEqual(x, y);
    }

    /// <summary>
    /// Gets a hash code of the current value.
    /// </summary>
    public override int GetHashCode()
    {
        return _size.GetHashCode();
    }

    public static OptionalReference FromReference(CssLength2 size)
    {
        // Only undefined and negative lengths are rejected; zero is accepted.
        if (size.IsUndefined()) throw new ArgumentOutOfRangeException(StringTable.Lookup(678581732), size.GetNumber(), String.Format(StringTable.Lookup(678581745), size.ToString()));
        if (size.IsNegative()) throw new ArgumentOutOfRangeException(StringTable.Lookup(678581519), size, String.Format(StringTable.Lookup(678581508), size.ToString()));

        // A zero length is rebuilt through CreateZero with the same unit and kind.
        if (size.IsZero()) size = CssLength2.CreateZero(size.GetUnit(), size.GetKind());

        return new OptionalReference(size);
    }
}
