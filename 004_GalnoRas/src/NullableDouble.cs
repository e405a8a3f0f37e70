using System;
using System.Diagnostics;

/// <summary>
/// Represents a double value that may be absent.
/// </summary>
[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableDouble
{
    /// <summary>
    /// A default instance has no value and a stored value of 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly double value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    public NullableDouble(double value)
    {
        this.value = value;
        this.hasValue = true;
    }

    /// <summary>
    /// Gets a value indicating whether the NullableDouble has a value.
    /// </summary>
    /// <returns>true if the NullableDouble instance has a value; false if the NullableDouble instance has no value.</returns>
    public bool HasValue()
    {
        return this.hasValue;
    }

    /// <summary>
    /// Gets the value of the NullableDouble.
    /// </summary>
    /// <returns>The value of the NullableDouble.</returns>
    public double Value()
    {
        if (!this.HasValue())
        {
            throw new InvalidOperationException("NullableDouble doesn't have a value.");
        }
        return this.value;
    }

    /// <summary>
    /// Gets the value of the NullableDouble or the default value of the double type.
    /// </summary>
    /// <returns>The value of the NullableDouble or the default value of the double type.</returns>
    [ExposedMember]
    public double GetRawValue()
    {
        // Never throws; returns 0 when there is no value, unlike Value.
        return this.value;
    }

    /// <summary>
    /// Retrieves the value of the NullableDouble or a default value if the NullableDouble has no value.
    /// </summary>
    /// <param name="defaultValue">A defaultValue value.</param>
    /// <returns>defaultValue if the NullableDouble has no value; otherwise the value of the NullableDouble.</returns>
    [ExposedMember]
    public double GetValueOrDefault(double defaultValue)
    {
        if (!this.HasValue())
        {
            return defaultValue;
        }
        return this.value;
    }

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object obj)
    {
        // Boxed instances of other types, including a plain double, are never equal.
        if (obj is NullableDouble)
        {
            return this.IsEqualTo((NullableDouble)obj);
        }
        else
        {
            return false;
        }
    }

    [ExposedMember]
    public bool IsEqualTo(NullableDouble other)
    {
        // Two instances without a value are equal, since both store 0.
        if (this.HasValue() != other.HasValue())
        {
            return false;
        }
        // Uses ==, so two instances holding NaN are not equal here, while ValueEquals treats NaN
        // as equal to NaN.
        return this.value == other.value;
    }

    /// <summary>
    /// Determines whether the specified double is equal to the current NullableDouble value.
    /// </summary>
    /// <param name="value">A double value.</param>
    /// <returns>true if value is equal to the value of this instance; otherwise, false.</returns>
    [ExposedMember]
    public bool ValueEquals(double value)
    {
        if (!this.HasValue())
        {
            return false;
        }
        // double.Equals treats NaN as equal to NaN, unlike the == used by IsEqualTo.
        return this.value.Equals(value);
    }

    /// <summary>
    /// Returns the hash code for the value of the current NullableDouble type.
    /// </summary>
    /// <returns>The hash code for the value of the current NullableDouble object or 0 if the current NullableDouble object has no value.</returns>
    [ExposedMember]
    public override int GetHashCode()
    {
        if (this.HasValue())
        {
            // An instance without a value hashes to 0, the same as a stored 0.0.
            return this.value.GetHashCode();
        }
        return 0;
    }
}
