/// <summary>
/// Equality, hashing and text are all derived from GetDescriptor, which must not return null.
/// </summary>
internal abstract class Measurement
{
    public abstract BigNumber GetDescriptor();
    public abstract string GetName();
    public abstract int GetRank();

    public abstract Measurement ApplyDescriptor(Measurement value);
    public abstract Measurement ApplyName(Measurement value);
    public abstract Measurement Combine(Measurement value);
    public abstract Measurement Add(Measurement value);
    public abstract Measurement Negate();
    public abstract Measurement Invert();
    public abstract Measurement Normalize();
    public abstract Measurement Clone();
    #region Overrides

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// <para />
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj)
    {
        if (obj == this)
        {
            return true;
        }

        // Any Measurement subclass can compare equal to another.
        Measurement fontBase = obj as Measurement;
        if (fontBase == null)
        {
            return false;
        }

        // Name and rank are ignored, so only the descriptors decide equality.
        return this.IsDescriptorEqual(fontBase);
    }

    protected bool IsDescriptorEqual(Measurement other)
    {
        return this.GetDescriptor().Equals(other.GetDescriptor());
    }

    /// <summary>
    /// Gets the hash code.
    /// <para />
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    public override int GetHashCode()
    {
        // Uses the same descriptor as Equals, so equal objects always produce equal hash codes.
        return this.GetDescriptor().GetHashCode();
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// <para />
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        return this.GetDescriptor().Format(2);
    }

    #endregion
}
