using System;

/// <summary>
/// Represents the margin-left value.
/// </summary>
internal sealed class MarginLeftValue : ValueDescriptorBase, IEquatable<MarginLeftValue>
{
    /// <summary>
    /// The name of the attribute.
    /// </summary>
    public const string Name = "margin-left";

    /// <summary>
    /// Creates an empty <see cref="MarginLeftValue"/> object.
    /// </summary>
    public MarginLeftValue()
        : base()
    {
    }

    /// <summary>
    /// Creates a <see cref="MarginLeftValue"/> object.
    /// </summary>
    /// <param name="value">The margin-left value.</param>
    MarginLeftValue(byte value)
        : base(value)
    {
    }

    /// <summary>
    /// Both constructors are private, so instances come only from the static fields and the two
    /// factory methods.
    /// </summary>
    MarginLeftValue(NonFullWidth value)
        : base(value)
    {
    }

    /// <summary>
    /// Zero through Third wrap the byte values 0 to 3. Default wraps NonFullWidth.FullWidth rather
    /// than a number.
    /// </summary>
    public static readonly MarginLeftValue Zero = new MarginLeftValue((byte)0);

    public static readonly MarginLeftValue Default = new MarginLeftValue(NonFullWidth.FullWidth);

    public static readonly MarginLeftValue First = new MarginLeftValue((byte)1);

    public static readonly MarginLeftValue Second = new MarginLeftValue((byte)2);

    public static readonly MarginLeftValue Third = new MarginLeftValue((byte)3);

    /// <summary>
    /// Gets the type code of the value.
    /// </summary>
    public override string GetTypeCode()
    {
        return StringTable.Lookup(678575480);
    }

    #region Equals, Operator Overloads, GetHashCode
    /// <summary>
    /// Compares with other object implementing value based comparison.
    /// </summary>
    /// <param name="other">The other object for comparison.</param>
    /// <returns>True if the two object has the same value.</returns>
    public bool Equals(MarginLeftValue other)
    {
        // Value equality is delegated to ValueDescriptorBase.AreEqual, which also receives objects
        // of any type through Equals(object).
        return ValueDescriptorBase.AreEqual(this, other);
    }

    /// <summary>
    /// Overrides the base <see cref="Object.Equals"/> method.
    /// </summary>
    /// <param name="other">The other object for comparison.</param>
    /// <returns>True if the <paramref name="other"/> object is "equal" to this one.</returns>
    public override Boolean Equals(Object other)
    {
        return ValueDescriptorBase.AreEqual(this, other);
    }

    /// <summary>
    /// Overrides the <see cref="Object.GetHashCode"/> method.
    /// </summary>
    /// <returns>A computed hash code.</returns>
    public override int GetHashCode()
    {
        // Scaling the base hash keeps equal hashes for equal values as long as the base hash
        // follows AreEqual. The product wraps on overflow in unchecked arithmetic.
        return 777 * base.GetHashCode();
    }

    #region operators ==, !=

    /// <summary>
    /// Compares two <see cref="MarginLeftValue" /> objects implementing value based comparison.
    /// </summary>
    /// <param name="first">The first <see cref="MarginLeftValue" /> object.</param>
    /// <param name="second">The second <see cref="MarginLeftValue" /> object.</param>
    /// <returns>True if the two <see cref="MarginLeftValue" /> objects have the same value.</returns>
    public static bool operator ==(MarginLeftValue first, MarginLeftValue second)
    {
        // Compares values, not references, so two separately created objects with the same value
        // are equal.
        return ValueDescriptorBase.AreEqual(first, second);
    }

    /// <summary>
    /// Compares two <see cref="MarginLeftValue" /> objects implementing value based comparison.
    /// </summary>
    /// <param name="first">The first <see cref="MarginLeftValue" /> object.</param>
    /// <param name="second">The second <see cref="MarginLeftValue" /> object.</param>
    /// <returns>True if the two <see cref="MarginLeftValue" /> objects has different values.</returns>
    public static bool operator !=(MarginLeftValue first, MarginLeftValue second)
    {
        return !ValueDescriptorBase.AreEqual(first, second);
    }

    #endregion
    #endregion

    #region Factory Methods

    /// <summary>
    /// Creates a new <see cref="MarginLeftValue"/> object encapsulating the length provided.
    /// </summary>
    /// <param name="value">A length value.</param>
    /// <returns>A new <see cref="MarginLeftValue"/> object.</returns>
    public static MarginLeftValue FromRawValue(CssLength2 value)
    {
        // The length is first wrapped in a NonFullWidth, so FromRawValue(x) gives the same value
        // as FromCoreValue(NonFullWidth.FromLength(x)).
        return new MarginLeftValue(NonFullWidth.FromLength(value));
    }

    /// <summary>
    /// Creates a new <see cref="MarginLeftValue"/> object encapsulating the width value provided.
    /// </summary>
    /// <param name="unit">A <see cref="NonFullWidth"/> value.</param>
    /// <returns>A new <see cref="MarginLeftValue"/> object.</returns>
    public static MarginLeftValue FromCoreValue(NonFullWidth unit)
    {
        return new MarginLeftValue(unit);
    }
    #endregion
}
