using System;

/// <summary>
///     Represents an item that is compared and hashed by its key.
/// </summary>
[Serializable]
internal abstract class KeyedItem
{
    /// <summary>
    ///     Returns the key of this item.
    /// </summary>
    /// <returns>The key of this item.</returns>
    public abstract FloatRectangle GetKey();

    /// <summary>
    ///     Returns the key of this item for the given context.
    /// </summary>
    /// <param name="context">The key context.</param>
    /// <param name="marker">The marker.</param>
    /// <returns>The key for the given context.</returns>
    public abstract FloatRectangle GetKeyFor(IKeyContext context, SerializableMarker marker);

    /// <summary>Initializes a new instance of the <see cref="KeyedItem" /> class.</summary>
    protected KeyedItem()
    {
    }

    /// <summary>
    ///     Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    /// <returns>
    ///     <see langword="true" /> if <paramref name="obj" /> and this instance are the same type
    ///     and represent the same value; otherwise, <see langword="false" />.
    /// </returns>
    public override bool Equals(object obj)
    {
        // Null never equals an instance.
        if (obj == null)
        {
            return false;
        }

        // Identical references match without calling GetKey.
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact runtime types must match, so a derived item never equals a base item with the same
        // key. This keeps Equals symmetric.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return this.IsKeyEqual((KeyedItem)obj);
    }

    /// <summary>
    ///     Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    ///     A 32-bit signed integer that is the hash code for this instance.
    /// </returns>
    public override int GetHashCode()
    {
        // Matches Equals as long as the key type's Equals and GetHashCode agree. A key that
        // changes while the item sits in a hash set breaks lookup.
        return GetKey().GetHashCode();
    }

    /// <summary>
    /// other must not be null, and its type is not checked here.
    /// </summary>
    protected bool IsKeyEqual(KeyedItem other)
    {
        return GetKey().Equals(other.GetKey());
    }
}
