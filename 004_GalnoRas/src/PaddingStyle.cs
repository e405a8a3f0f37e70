/*
 * CSS value for the padding-top property. It offers four shared preset instances built from byte
 * codes 0 through 3, plus factories that build new instances from a length or a length value.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class PaddingStyle : CssValue2, IEquatable<PaddingStyle>
{
    public const string Name = "padding-top";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingStyle Zero = new PaddingStyle((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingStyle Small = new PaddingStyle((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingStyle Medium = new PaddingStyle((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingStyle Large = new PaddingStyle((byte)3);

    public override string PropertyName()
    {
        return Name;
    }

    /// <summary>
    /// Equals and both operators all defer to CssValue2.AreEqual, so they give the same answer for
    /// the same pair.
    /// </summary>
    public bool Equals(PaddingStyle other)
    {
        return CssValue2.AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // Scales the base hash by 888; in the default unchecked context overflow wraps instead of
        // throwing, and a base hash of 1000 gives 888000.
        return 888 * base.GetHashCode();
    }

    public static bool operator ==(PaddingStyle left, PaddingStyle right)
    {
        return CssValue2.AreEqual(left, right);
    }

    public static bool operator !=(PaddingStyle left, PaddingStyle right)
    {
        return !CssValue2.AreEqual(left, right);
    }

    /// <summary>
    /// Wraps the length in a LengthValue first, while FromValue takes one directly; both return a
    /// new instance on every call.
    /// </summary>
    public static PaddingStyle FromLength(Length length)
    {
        return new PaddingStyle(LengthValue.FromLength(length));
    }

    public static PaddingStyle FromValue(LengthValue value)
    {
        return new PaddingStyle(value);
    }
}
