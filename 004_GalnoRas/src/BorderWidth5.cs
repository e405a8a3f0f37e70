/*
 * Represents the border-bottom-width CSS value as a wrapper over a BorderWidth2. It offers shared
 * instances for the thin, medium and thick keywords and for widths of 1, 2 and 3 built from bytes.
 * Equals, == and != all route through CssValueBase.AreEqual. New values come from FromValue, or
 * from a non-negative length through FromBuffer.
 */
using System;

internal sealed partial class BorderWidth5 : CssValueBase, IEquatable<BorderWidth5>
{

    public const string Name = "border-bottom-width";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 Thin = new BorderWidth5(BorderWidth2.Thin);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 Medium = new BorderWidth5(BorderWidth2.Medium);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 Thick = new BorderWidth5(BorderWidth2.Thick);

    /// <summary>
    /// The unit instances go through the byte constructor overload, not through a BorderWidth2.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 OneUnit = new BorderWidth5((byte)1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 TwoUnits = new BorderWidth5((byte)2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderWidth5 ThreeUnits = new BorderWidth5((byte)3);

    /// <summary>
    /// Version returns the property name constant, not a separate version string.
    /// </summary>
    public override string Version
    {
        get
        {
            return Name;
        }
    }

    public bool Equals(BorderWidth5 other)
    {
        return CssValueBase.AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        return CssValueBase.AreEqual(this, obj);
    }

    public override int GetHashCode()
    {
        // The hash is the base hash times 444, so it follows whatever state the base type hashes.
        return 444 * base.GetHashCode();
    }

    public static bool operator ==(BorderWidth5 a, BorderWidth5 b)
    {
        return CssValueBase.AreEqual(a, b);
    }

    public static bool operator !=(BorderWidth5 a, BorderWidth5 b)
    {
        return !CssValueBase.AreEqual(a, b);
    }

    public static BorderWidth5 FromValue(BorderWidth2 value)
    {
        return new BorderWidth5(value);
    }

    public static BorderWidth5 FromBuffer(CssLength2 length)
    {
        // Only lengths that IsNegative reports as negative are rejected; any other length is
        // converted by BorderWidth2.FromLength.
        if (length.IsNegative())
        {
            throw new ArgumentOutOfRangeException("length");
        }
        return new BorderWidth5(BorderWidth2.FromLength(length));
    }
}
