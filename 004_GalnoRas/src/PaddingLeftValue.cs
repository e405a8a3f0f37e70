using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed partial class PaddingLeftValue : CssValue2, IEquatable<PaddingLeftValue>
{
    /// <summary>
    /// CSS property name
    /// </summary>
    public const string Name = "padding-left";

    /// <summary>
    /// Keyword values are identified by byte codes 0–3 rather than by a length.
    /// </summary>
    public static readonly PaddingLeftValue Zero = new PaddingLeftValue((byte)0);

    public static readonly PaddingLeftValue Reset = new PaddingLeftValue((byte)1);

    public static readonly PaddingLeftValue Inherited = new PaddingLeftValue((byte)2);

    public static readonly PaddingLeftValue Three = new PaddingLeftValue((byte)3);

    #region Equatable

    /// <summary>
    /// Compare a <see cref="PaddingLeftValue"/> with another object.
    /// </summary>
    /// <param name="other">object to compare with.</param>
    /// <returns>True is the values are equal.</returns>
    public bool Equals(PaddingLeftValue other)
    {
        // Equality is value-based through CssValue2.AreEqual, and the operators below use the same
        // rule.
        return CssValue2.AreEqual(this, other);
    }

    /// <summary>
    /// Gets declaration hash code.
    /// </summary>
    public override int GetHashCode()
    {
        // Scales the base hash, so values that compare equal must already share a base hash.
        return 666 * base.GetHashCode();
    }

    /// <summary>
    /// Gets a value indicating that CSS property values are equal
    /// </summary>
    /// <param name="a">First value.</param>
    /// <param name="b">Second value.</param>
    /// <returns>True when values are equal; Otherwise, false.</returns>
    public static bool operator ==(PaddingLeftValue a, PaddingLeftValue b)
    {
        return CssValue2.AreEqual(a, b);
    }

    /// <summary>
    /// Gets a value indicating that CSS property values are not equal.
    /// </summary>
    /// <param name="a">First value</param>
    /// <param name="b">Second value.</param>
    /// <returns>True when values are not equal; Otherwise, false.</returns>
    public static bool operator !=(PaddingLeftValue a, PaddingLeftValue b)
    {
        return !CssValue2.AreEqual(a, b);
    }
    #endregion

    /// <summary>
    /// Creates the property declaration
    /// </summary>
    /// <param name="length">Length value.</param>
    /// <returns>CSS property declaration.</returns>
    public static PaddingLeftValue FromLength(Length length)
    {
        // Wraps a raw Length in a LengthValue before building the declaration.
        return new PaddingLeftValue(LengthValue.FromLength(length));
    }

    /// <summary>
    /// Creates the property declaration
    /// </summary>
    /// <param name="length">Length value.</param>
    /// <returns>CSS property declaration.</returns>
    public static PaddingLeftValue FromCssValue(LengthValue length)
    {
        // Uses the given LengthValue as is, with no conversion.
        return new PaddingLeftValue(length);
    }

    /// <summary>
    /// css property name
    /// </summary>
    public override string GetPropertyName()
    {
        return Name;
    }
}
