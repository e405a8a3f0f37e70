/*
 * Pairs an Int32 with a flag that only the value-taking constructor sets, so a default instance is
 * empty with a raw value of 0. GetValue throws when empty, while GetRawValue and GetValueOr never
 * do.
 */
using System;
using System.Diagnostics;

[Serializable]
[SerializationMarker]
[Metadata]
internal struct OptionalInt
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Int32 value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Boolean hasValue;

    public OptionalInt(Int32 value)
    {
        this.value = value;
        hasValue = true;
    }

    public Boolean HasValue()
    {
        return hasValue;
    }

    public Int32 GetValue()
    {
        if (!HasValue())
            throw new InvalidOperationException("NullableInt32 doesn't have a value.");

        return value;
    }

    [ExposedMember]
    public Int32 GetRawValue()
    {
        return value;
    }

    [ExposedMember]
    public Int32 GetValueOr(Int32 defaultValue)
    {
        return HasValue() ? value : defaultValue;
    }

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override Boolean Equals(Object obj)
    {
        return obj is OptionalInt && this.IsEqualTo((OptionalInt)obj);
    }

    [ExposedMember]
    public Boolean IsEqualTo(OptionalInt other)
    {
        // Two empty instances compare equal since both hold the default 0, but an empty instance
        // never equals one holding 0, because the flags differ.
        return HasValue() == other.HasValue() &&
               value == other.value;
    }

    [ExposedMember]
    public Boolean EqualsValue(Int32 value)
    {
        return HasValue() && this.value.Equals(value);
    }

    [ExposedMember]
    public override Int32 GetHashCode()
    {
        // Empty instances hash to 0, the same as a held 0, which still keeps equal instances
        // hashing alike.
        return HasValue() ? value.GetHashCode() : 0;
    }
}
