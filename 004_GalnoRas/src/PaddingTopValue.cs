using System;
using System.Diagnostics;

/// <summary>
/// Defines the value type of the padding-top property.
/// </summary>
internal sealed partial class PaddingTopValue : PaddingPropertyValue, System.IEquatable<PaddingTopValue>
{
    /// <summary>
    /// Gets the name of this value type.
    /// </summary>
    public const string Name = "padding-top";

    /// <summary>
    /// Shared instances for paddings 0 to 3, hidden from debugger displays.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingTopValue Zero = new PaddingTopValue((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingTopValue One = new PaddingTopValue((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingTopValue Two = new PaddingTopValue((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly PaddingTopValue Three = new PaddingTopValue((byte)3);

    /// <summary>
    /// Name of the value type.
    /// </summary>
    public override string GetPropertyName()
    {
        return PaddingTopValue.Name;
    }

    #region IEquatable<PaddingTopValue> Members

    /// <summary>
    /// Compares another value type of the same type with this object.
    /// </summary>
    /// <param name="other">Value type to compare.</param>
    /// <returns>True if the two objects can be compared and are equal.</returns>
    public bool Equals(PaddingTopValue other)
    {
        // Equals, == and != all use the same helper, so they always agree with each other.
        return PaddingPropertyValue.ajxi(this, other);
    }
    #endregion

    #region Object Members

    /// <summary>
    /// Gets a hash code for the current object.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
        // Scales the base hash in the default unchecked context, so overflow wraps: a base hash of
        // 2 gives 1776. Equal values hash equally only as far as the base hash does.
        return 888 * base.GetHashCode();
    }

    #endregion
    #region Helper methods
    /// <summary>
    /// ==. Operator.
    /// </summary>
    /// <param name="a">Left part.</param>
    /// <param name="b">Right part.</param>
    /// <returns>Value.</returns>
    public static bool operator ==(PaddingTopValue a, PaddingTopValue b)
    {
        return PaddingPropertyValue.ajxi(a, b);
    }

    /// <summary>
    /// !=. Operator.
    /// </summary>
    /// <param name="a">Left part.</param>
    /// <param name="b">Right part.</param>
    /// <returns>Value.</returns>
    public static bool operator !=(PaddingTopValue a, PaddingTopValue b)
    {
        return !PaddingPropertyValue.ajxi(a, b);
    }

    /// <summary>
    /// Creates a new value type instance from the given length.
    /// </summary>
    /// <param name="input">Length to convert.</param>
    /// <returns>The generated value instance.</returns>
    public static PaddingTopValue FromLength(CssLength2 input)
    {
        // A length is converted through Measure3.Create first, while FromValue wraps the given
        // measure unchanged.
        return new PaddingTopValue(Measure3.Create(input));
    }

    /// <summary>
    /// Creates a new value type instance from the given measure.
    /// </summary>
    /// <param name="input">Measure to wrap.</param>
    /// <returns>The generated value instance.</returns>
    public static PaddingTopValue FromValue(Measure3 input)
    {
        return new PaddingTopValue(input);
    }

    #endregion
}
