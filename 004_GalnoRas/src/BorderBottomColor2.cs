/*
 * Represents a border-bottom-color value on top of BorderSideColor, with shared preset instances
 * for two BorderColor keywords and the byte values 1 to 3. Equals and the equality operators all
 * use the base ValueEquals and ObjectEquals helpers. The hash is derived from the base hash, and
 * Version reports the property name.
 */
using System;
using System.Diagnostics;

internal sealed partial class BorderBottomColor2 : BorderSideColor, IEquatable<BorderBottomColor2>
{
    public const string Name = "border-bottom-color";
    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor2 InitialValue = new BorderBottomColor2(BorderColor.bpku);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor2 InheritValue = new BorderBottomColor2(BorderColor.bpkv);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor2 ValueOne = new BorderBottomColor2((byte)1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor2 ValueTwo = new BorderBottomColor2((byte)2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderBottomColor2 ValueThree = new BorderBottomColor2((byte)3);

    /// <summary>
    /// Returns the property name constant rather than any numeric version.
    /// </summary>
    public override string Version { get { return Name; } }

    public bool Equals(BorderBottomColor2 other)
    {
        return BorderSideColor.ValueEquals(this, other);
    }

    public override bool Equals(object obj)
    {
        return BorderSideColor.ObjectEquals(this, obj);
    }

    public override int GetHashCode()
    {
        // Scales the base hash by a fixed factor. For example, a base hash of 5 gives 1110, so
        // values the base treats as equal still hash alike.
        return 222 * base.GetHashCode();
    }

    public static bool operator ==(BorderBottomColor2 a, BorderBottomColor2 b)
    {
        // Uses the same helper as Equals(BorderBottomColor2), so == and Equals always agree. Any
        // null handling comes from ValueEquals.
        return BorderSideColor.ValueEquals(a, b);
    }

    public static bool operator !=(BorderBottomColor2 a, BorderBottomColor2 b)
    {
        return !BorderSideColor.ValueEquals(a, b);
    }

    public static BorderBottomColor2 FromColorKeyword(BorderColor cvq)
    {
        // Builds a new instance on every call instead of returning one of the presets, so
        // equality, not reference identity, must be used to compare results.
        return new BorderBottomColor2(cvq);
    }
}
