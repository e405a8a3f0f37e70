using System;

/// <summary>
/// Represents a border-bottom-left-radius property.
/// </summary>
/// <seealso cref="System.IEquatable{BorderBottomLeftRadius}" />
internal sealed partial class BorderBottomLeftRadius : BorderRadiusValue, IEquatable<BorderBottomLeftRadius>
{
    /// <summary>
    /// Gets a name of property.
    /// </summary>
    public const string Name = "border-bottom-left-radius";

    /// <summary>
    /// The predefined property with flag 1 and the default value.
    /// </summary>
    public static readonly BorderBottomLeftRadius Primary = new BorderBottomLeftRadius(1, LengthPair2.Default);

    /// <summary>
    /// The predefined property with flag 2 and the default value.
    /// </summary>
    public static readonly BorderBottomLeftRadius Secondary = new BorderBottomLeftRadius(2, LengthPair2.Default);

    /// <summary>
    /// The predefined property with flag 3 and the default value.
    /// </summary>
    public static readonly BorderBottomLeftRadius Tertiary = new BorderBottomLeftRadius(3, LengthPair2.Default);

    /// <summary>
    /// Gets the name of property.
    /// </summary>
    public override string Version() { return Name; }

    /// <summary>
    /// Determines whether the specified BorderBottomLeftRadius, is equal to this instance.
    /// </summary>
    /// <param name="other">The BorderBottomLeftRadius to compare with this instance.</param>
    /// <returns>Returns true if the specified BorderBottomLeftRadius is equal to this instance; otherwise, false.</returns>
    public bool Equals(BorderBottomLeftRadius other)
    {
        // Every equality path goes through AreEqual, so all overloads and both operators give the
        // same answer.
        return AreEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified object, is equal to this instance.
    /// </summary>
    /// <param name="obj">The object to compare with this instance.</param>
    /// <returns>True - if objects are equal; otherwise false.</returns>
    public override bool Equals(object obj)
    {
        return AreEqual(this, obj);
    }

    /// <summary>
    /// Determines whether the specified BorderRadiusValue, is equal to this instance.
    /// </summary>
    /// <param name="other">The BorderRadiusValue to compare with this instance.</param>
    /// <returns>True - if objects are equal; otherwise false.</returns>
    protected override bool EqualsCore(BorderRadiusValue other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified IVersionedItem, is equal to this instance.
    /// </summary>
    /// <param name="other">The IVersionedItem to compare with this instance.</param>
    /// <returns>True - if objects are equal; otherwise false.</returns>
    public override bool Equals(IVersionedItem other)
    {
        // The cast to object selects the AreEqual overload that takes an object.
        return AreEqual(this, (object)other);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
    public override int GetHashCode()
    {
        // A fixed factor keeps equal values at equal hashes. Overflow wraps in the default
        // unchecked context. Example: a base hash of 2 gives 1102.
        return 551 * base.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified BorderBottomLeftRadius are equal.
    /// </summary>
    /// <param name="a">The first BorderBottomLeftRadius to check.</param>
    /// <param name="b">The second BorderBottomLeftRadius to check.</param>
    /// <returns>True - if the specified BorderBottomLeftRadius are equal; otherwise, false.</returns>
    public static bool operator ==(BorderBottomLeftRadius a, BorderBottomLeftRadius b)
    {
        // The casts bind the call to the BorderRadiusValue overload of AreEqual.
        return AreEqual((BorderRadiusValue)a, (BorderRadiusValue)b);
    }

    /// <summary>
    /// Determines whether the specified BorderBottomLeftRadius are not equal.
    /// </summary>
    /// <param name="a">The first BorderBottomLeftRadius to check.</param>
    /// <param name="b">The second BorderBottomLeftRadius to check.</param>
    /// <returns>True - if the specified BorderBottomLeftRadius are not equal; otherwise, false.</returns>
    public static bool operator !=(BorderBottomLeftRadius a, BorderBottomLeftRadius b)
    {
        // This is always the exact negation of the equality operator.
        return !AreEqual((BorderRadiusValue)a, (BorderRadiusValue)b);
    }

    /// <summary>
    /// Gets the property with some value.
    /// </summary>
    /// <param name="value">Absolute or relative values of radius.</param>
    /// <returns>Returns the property with some value.</returns>
    public static BorderBottomLeftRadius Create(LengthPair2 value)
    {
        // Create always uses flag 0. Flags 1 to 3 appear only in the predefined Primary, Secondary
        // and Tertiary instances.
        int flag = 0;
        return new BorderBottomLeftRadius((byte)flag, value);
    }
}
