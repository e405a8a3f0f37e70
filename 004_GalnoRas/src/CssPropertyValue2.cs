/*
 * Padding-right value type built on CssValue2. Shared instances for 0 through 3 are created from
 * bytes, and the two factories wrap a Length or a LengthValue. Equals and both operators defer to
 * CssValue2.AreEqual, so comparison follows the base class rules.
 */
using System;

/// <summary>
/// Value of the padding-right property
/// </summary>
internal sealed partial class CssPropertyValue2 : CssValue2, IEquatable<CssPropertyValue2>
{
    public const string Name = "padding-right";

    /// <summary>
    /// Ready-made values for 0 to 3, each built once from a byte and shared by all callers.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPropertyValue2 Zero = new CssPropertyValue2((byte)0);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPropertyValue2 One = new CssPropertyValue2((byte)1);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPropertyValue2 Two = new CssPropertyValue2((byte)2);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CssPropertyValue2 Three = new CssPropertyValue2((byte)3);

    public override string PropertyName()
    {
        return Name;
    }

    public bool Equals(CssPropertyValue2 other)
    {
        return CssValue2.AreEqual(this, other);
    }

    public override int GetHashCode()
    {
        // The base hash is multiplied by 777, so an equal value of another CSS property class,
        // which may not use the same factor, will not share this hash.
        return 777 * base.GetHashCode();
    }

    public static bool operator ==(CssPropertyValue2 left, CssPropertyValue2 right)
    {
        return CssValue2.AreEqual(left, right);
    }

    public static bool operator !=(CssPropertyValue2 left, CssPropertyValue2 right)
    {
        // Defined as the negation of AreEqual, so == and != always give opposite answers.
        return !CssValue2.AreEqual(left, right);
    }

    public static CssPropertyValue2 FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
    {
        return new CssPropertyValue2(LengthValue.FromLength(length));
    }

    public static CssPropertyValue2 FromValue(LengthValue value)
    {
        return new CssPropertyValue2(value);
    }
}
