/// <summary>
/// Represents a property that stores a value of type ColorConverter4.
/// </summary>
internal sealed class ItemReference : ElementNode3
{
    private ColorConverter4 mValue;

    public ItemReference()
    {
    }

    /// <summary>
    /// Gets the type of the property.
    /// </summary>
    internal override NodeKind3 Kind()
    {
        return NodeKind3.Special;
    }

    /// <summary>
    /// Relies on base.Equals to reject other types, so the cast below only runs on an
    /// ItemReference.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
            return false;

        return Equals(((ItemReference)obj).Content(), this.Content());
    }

    /// <summary>
    /// Combines the base hash with the value's hash so that equal objects hash alike; a null value
    /// adds zero.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetHashCode() ^ (this.Content() != null ? this.Content().GetHashCode() : 0);
    }

    /// <summary>
    /// Creates a copy of the property.
    /// </summary>
    internal override ElementNode3 Clone()
    {
        // MemberwiseClone shares the value, so it is replaced with its own copy to keep the clone
        // from changing the original.
        ItemReference clone = (ItemReference)MemberwiseClone();

        // Deep copy.
        if (mValue != null)
            clone.mValue = mValue.Clone();

        return clone;
    }

    /// <summary>
    /// Gets the value of the property.
    /// </summary>
    internal ColorConverter4 Content()
    {
        return this.mValue;
    }

    /// <summary>
    /// Sets the value of the property.
    /// </summary>
    internal void Content(ColorConverter4 value)
    {
        this.mValue = value;
    }
}
