using System;

/// <summary>
/// Nullable ulong. default(NullableUInt64) has no value and a raw value of 0.
/// </summary>
[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableUInt64
{
    #region Private fields
    private readonly ulong _value;
    /// <summary>
    /// Only the value constructor sets this flag, so the only empty instance is the default one.
    /// </summary>
    private readonly bool _hasValue;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="NullableUInt64"/> structure.
    /// </summary>
    /// <param name="value">The value.</param>
    public NullableUInt64(ulong value)
    {
        this._value = value;
        this._hasValue = true;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Returns a value indicating whether this instance has a value.
    /// </summary>
    /// <returns>true if this instance has a value; otherwise, false.</returns>
    public bool HasValue() => this._hasValue;

    /// <summary>
    /// Returns the value for this instance. If this instance has no value, an exception is thrown.
    /// </summary>
    /// <returns></returns>
    public ulong GetValue()
    {
        if (!this.HasValue())
        {
            // Callers that must not throw on an empty instance use GetValueOrDefault instead.
            throw new System.InvalidOperationException("NullableUInt64 doesn't have a value.");
        }

        return this._value;
    }

    /// <summary>
    /// Returns the value for this instance or the default value if this instance has no value.
    /// </summary>
    /// <returns></returns>
    [ExposedMember]
    public ulong GetRawValue() => this._value;

    /// <summary>
    /// Returns the value for this instance or the specified default value if this instance has no value.
    /// </summary>
    /// <param name="defaultValue">The default value.</param>
    /// <returns></returns>
    [ExposedMember]
    public ulong GetValueOrDefault(ulong defaultValue) =>
        this.HasValue() ? this._value : defaultValue;

    /// <summary>
    /// Compares this instance to a specified object.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns>true if the obj parameter is a NullableUInt64 structure equal to this instance; otherwise, false.</returns>
    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object obj)
    {
        if (obj is NullableUInt64)
        {
            return this.EqualsNullable((NullableUInt64)obj);
        }

        return false;
    }

    /// <summary>
    /// Compares this instance to a specified NullableUInt64 structure.
    /// </summary>
    /// <param name="other">The other structure to compare.</param>
    /// <returns>true if the other parameter is a NullableUInt64 structure equal to this instance; otherwise, false.</returns>
    [ExposedMember]
    public bool EqualsNullable(NullableUInt64 other)
    {
        if (this.HasValue() == other.HasValue())
        {
            // Two empty instances both hold 0, so they compare equal. An empty instance never
            // equals one holding 0, because the flags differ.
            return this._value == other._value;
        }

        return false;
    }

    /// <summary>
    /// Compares this instance to a specified UInt64 value.
    /// </summary>
    /// <param name="other">The other value to compare.</param>
    /// <returns>true if this instance has a value equal to the other parameter; otherwise, false.</returns>
    [ExposedMember]
    public bool EqualsValue(ulong other)
    {
        if (!this.HasValue())
        {
            // An empty instance equals no ulong, not even 0.
            return false;
        }
        return this._value.Equals(other);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance.</returns>
    [ExposedMember]
    public override int GetHashCode()
    {
        if (this.HasValue())
        {
            // Empty instances hash to 0, which agrees with EqualsNullable. A held value of 0 also
            // hashes to 0.
            return this._value.GetHashCode();
        }
        return 0;
    }
    #endregion
}
