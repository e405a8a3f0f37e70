/// <summary>
/// A value that refers to a style.
/// </summary>
internal sealed class StyleReference : ValueBase3
{
    /// <summary>
    /// The style
    /// </summary>
    private PackedColor5 style;

    /// <summary>
    /// Gets the style.
    /// </summary>
    /// <returns>The style.</returns>
    internal PackedColor5 Style()
    {
        return this.style;
    }

    /// <summary>
    /// Sets the style.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal void SetStyle(PackedColor5 newValue)
    {
        this.style = newValue;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        string displayText = ResourceStrings2.GetString(-923737004);
        return string.Format(displayText, base.ToString(), this.Style());
    }

    #region Equality members

    /// <summary>
    /// Determines whether the specified <paramref name="obj">object</paramref> is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// <c>true</c> if the specified <paramref name="obj">object</paramref> is equal to the current object; otherwise, <c>false</c>.
    /// </returns>
    private bool SameStyle(StyleReference obj)
    {
        // Base-class fields are compared first; static Equals handles a null style on either side.
        return this.IsSameAs(obj) && Equals(this.style, obj.style);
    }

    /// <summary>
    /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact type match is required, so a subclass instance never equals a base instance.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.SameStyle((StyleReference) obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object" />.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Must agree with SameStyle: a null style hashes as 0, and the base hash is folded in
            // with the usual 397 multiplier.
            return (base.GetHashCode() * 397) ^ (this.style != null ? this.style.GetHashCode() : 0);
        }
    }
    #endregion
}
