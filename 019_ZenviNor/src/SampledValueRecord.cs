using System;

/// <summary>
/// A style with a sample source, identifier and position.
/// </summary>
internal sealed class SampledValueRecord : StyleBase2
{
    /// <summary>
    /// The sample source
    /// </summary>
    private IntegerPoint sampleSource;

    /// <summary>
    /// The sample identifier
    /// </summary>
    private uint sampleId;

    /// <summary>
    /// The sample X value
    /// </summary>
    private float sampleX;

    /// <summary>
    /// The sample Y value
    /// </summary>
    private float sampleY;

    /// <summary>
    /// Gets the sample source.
    /// </summary>
    /// <returns>The sample source.</returns>
    internal IntegerPoint SampleSource()
    {
        // Returned by reference, so callers share the stored point.
        return this.sampleSource;
    }

    /// <summary>
    /// Sets the sample source.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal void SetSampleSource(IntegerPoint newValue)
    {
        this.sampleSource = newValue;
    }

    /// <summary>
    /// Gets the sample identifier.
    /// </summary>
    /// <returns>The sample identifier.</returns>
    internal uint SampleId()
    {
        return this.sampleId;
    }

    /// <summary>
    /// Sets the sample identifier.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal void SetSampleId(uint newValue)
    {
        this.sampleId = newValue;
    }

    /// <summary>
    /// Gets the sample X value.
    /// </summary>
    /// <returns>The sample X value.</returns>
    internal float SampleX()
    {
        return this.sampleX;
    }

    /// <summary>
    /// Sets the sample X value.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal void SetSampleX(float newValue)
    {
        this.sampleX = newValue;
    }

    /// <summary>
    /// Gets the sample Y value.
    /// </summary>
    /// <returns>The sample Y value.</returns>
    internal float SampleY()
    {
        return this.sampleY;
    }

    /// <summary>
    /// Sets the sample Y value.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    internal void SetSampleY(float newValue)
    {
        this.sampleY = newValue;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>
    /// <c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.
    /// </returns>
    private bool SameValues(SampledValueRecord other)
    {
        // Base-class fields are compared first, then the source, then the scalar fields.
        if (!this.IsSameAs(other))
        {
            return false;
        }

        // Static Equals treats two null sources as equal.
        if (!Equals(this.sampleSource, other.sampleSource))
        {
            return false;
        }

        // float.Equals is used, so NaN equals NaN here, keeping equality consistent with the hash.
        return this.sampleId == other.sampleId && this.sampleX.Equals(other.sampleX) && this.sampleY.Equals(other.sampleY);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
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

        return this.SameValues((SampledValueRecord) obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // Must combine the same fields SameValues compares; a null source contributes 0.
            int hashCode = base.GetHashCode();
            hashCode = (hashCode * 397) ^ (this.sampleSource != null ? this.sampleSource.GetHashCode() : 0);
            // The unsigned id is reinterpreted as int; unchecked keeps large ids from throwing.
            hashCode = (hashCode * 397) ^ (int)this.sampleId;
            hashCode = (hashCode * 397) ^ this.sampleX.GetHashCode();
            return (hashCode * 397) ^ this.sampleY.GetHashCode();
        }
    }
}
