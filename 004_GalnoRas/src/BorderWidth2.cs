/*
 * Holds a CSS border-width value, either one of the keywords medium, thin and thick or an explicit
 * length. A byte kind tells the cases apart, and length is meaningful only for kind 3. Values can
 * be made only through the three static keyword instances or through FromLength, which rejects
 * negative, unitless non-zero and percentage lengths. Equality, hashing and Describe all depend on
 * kind first.
 */
using System;
using System.Diagnostics;

internal struct BorderWidth2 : IEquatable<BorderWidth2>
{
    /// <summary>
    /// 0 = medium, 1 = thin, 2 = thick, 3 = explicit length.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly byte kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly CssLength2 length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly BorderWidth2 Medium = new BorderWidth2(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly BorderWidth2 Thin = new BorderWidth2(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public static readonly BorderWidth2 Thick = new BorderWidth2(2);

    private BorderWidth2(byte value)
    {
        kind = value;
        // Keyword values keep the default length, so two equal keywords also compare equal on
        // length.
        length = default;
    }

    private BorderWidth2(CssLength2 value)
    {
        kind = 3;
        length = value;
    }

    public bool IsMedium()
    {
        return this.kind == 0;
    }

    public bool IsLength()
    {
        return this.kind == 3;
    }

    /// <summary>
    /// Throws for the three keyword values, so callers should test IsLength first.
    /// </summary>
    public CssLength2 GetLength()
    {
        if (this.IsLength())
        {
            return this.length;
        }

        throw new InvalidOperationException("Current value is not a length-defined");
    }

    public bool Equals(BorderWidth2 other)
    {
        // Comparing length as well as kind is safe for keywords because their length is always
        // default.
        return this.kind == other.kind && this.length == other.length;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        return obj is BorderWidth2 && this.Equals((BorderWidth2)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Multiplying by the prime 397 mixes kind into the hash. unchecked lets the product
            // wrap instead of throwing.
            return (this.kind.GetHashCode() * 397) ^ this.length.GetHashCode();
        }
    }

    
    public static bool operator ==(BorderWidth2 left, BorderWidth2 right)
    {
        return left.Equals(right);
    }

    
    public static bool operator !=(BorderWidth2 left, BorderWidth2 right)
    {
        return !left.Equals(right);
    }

    public string Describe()
    {
        switch (this.kind)
        {
            case 0:
                return "medium";
            case 1:
                return "thin";
            case 2:
                return "thick";
            case 3:
                return this.length.ToString();
            // The default case can be reached only by a struct created with
            // default(BorderWidth2)... no: default has kind 0 (medium), so this branch covers any
            // kind outside 0–3.
            default:
                throw new InvalidOperationException(
                    string.Format("Unexpected value '{0}' has occurred", this.kind));
        }
    }

    /// <summary>
    /// Checks run in order, so a negative percentage is reported as negative rather than as a
    /// percentage.
    /// </summary>
    public static BorderWidth2 FromLength(CssLength2 length)
    {
        if (length.IsNegative())
        {
            throw new ArgumentOutOfRangeException(nameof(length), length, "Width value cannot be negative");
        }

        // A zero with no unit passes and becomes a length value, not Medium.
        if (length.IsNonZeroUnitless())
        {
            throw new ArgumentOutOfRangeException(nameof(length), length, "Width value cannot be non-zero unitless");
        }

        if (length.GetUnit() == CssLength2.Unit.Percent)
        {
            throw new ArgumentOutOfRangeException(nameof(length), "Width value cannot be in percents");
        }

        return new BorderWidth2(length);
    }
}
