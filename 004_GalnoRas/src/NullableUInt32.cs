/*
 * A uint that may be absent. The constructor is the only place that sets hasValue, so a default
 * instance is empty and holds 0. Callers use HasValue, the throwing Value, RawValue or ValueOr to
 * read it.
 */
using System;
using System.Diagnostics;

[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableUInt32
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    public NullableUInt32(uint value)
    {
        this.value = value;
        hasValue = true;
    }

    public bool HasValue()
    {
        return hasValue;
    }

    public uint Value()
    {
        // Reading an empty instance throws here. RawValue and ValueOr are the reads that do not
        // throw.
        if (!HasValue()) throw new InvalidOperationException("NullableUInt32 doesn't have a value.");

        return value;
    }

    [ExposedMember]
    public uint RawValue()
    {
        // Returns the stored field even when empty, which gives 0 for a default instance.
        return value;
    }

    /// <summary>Get the value or default</summary>
    [ExposedMember]
    public uint ValueOr(uint defaultValue)
    {
        return HasValue() ? value : defaultValue;
    }

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object obj)
    {
        return obj is NullableUInt32 other && IsEqualTo(other);
    }

    [ExposedMember]
    public bool IsEqualTo(NullableUInt32 other)
    {
        // Two empty instances compare equal because both hold 0. An empty instance never equals a
        // set one, even a set 0.
        return HasValue() == other.HasValue() && value == other.value;
    }

    [ExposedMember]
    public bool EqualsValue(uint other)
    {
        // An empty instance never matches any uint, including 0.
        return HasValue() && value.Equals(other);
    }

    [ExposedMember]
    public override int GetHashCode()
    {
        // Empty instances hash to 0, the same as a set 0. This stays consistent with equality,
        // because those two are merely unequal values that share a hash.
        return HasValue() ? value.GetHashCode() : 0;
    }
}
