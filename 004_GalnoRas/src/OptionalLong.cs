/*
 * A value type holding a long that may be absent. Only the constructor sets a value. A default
 * instance has no value and a raw value of zero. Equality treats two absent values as equal and
 * compares the stored longs otherwise.
 */
using System;
using System.Diagnostics;

[Serializable]
[SerializationMarker]
[Metadata]
internal struct OptionalLong
{
    public OptionalLong(long value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue()
    {
        return this.hasValue;
    }

    /// <summary>
    /// Throws InvalidOperationException when no value is present.
    /// </summary>
    public long GetValue()
    {
        if (!this.HasValue())
        {
            throw new InvalidOperationException("NullableInt64 doesn't have a value.");
        }

        return this.value;
    }

    [ExposedMember]
    public long GetRawValue()
    {
        // Returns the stored field without checking presence, so a default instance gives 0.
        return this.value;
    }

    [ExposedMember]
    public long GetValueOrDefault(long defaultValue)
    {
        if (this.HasValue() == false)
            return defaultValue;
        return value;
    }

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object other)
    {
        if (other is OptionalLong)
        {
            return this.IsSameAs((OptionalLong)other);
        }

        return false;
    }

    [ExposedMember]
    public bool IsSameAs(OptionalLong other)
    {
        // A present value and an absent one are never equal. Two absent values both hold 0 and
        // therefore compare equal below.
        if (this.HasValue() != other.HasValue())
        {
            return false;
        }

        return this.value == other.value;
    }

    [ExposedMember]
    public bool EqualsLong(long other)
    {
        // An absent value never equals any long, including 0.
        if (!this.HasValue())
        {
            return false;
        }

        return this.value.Equals(other);
    }

    [ExposedMember]
    public override int GetHashCode()
    {
        // Absent values hash to 0, the same as a present 0. That is allowed because equal hashes
        // do not require Equals to return true.
        if (this.HasValue())
        {
            return this.value.GetHashCode();
        }
        return 0;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly long value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;
}
