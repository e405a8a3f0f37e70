/*
 * A nullable sbyte value type. The one-argument constructor sets hasValue, while a default struct
 * has no value and a stored value of 0. Value throws when empty, GetValueOrDefault and
 * MatchesValue never throw, and two empty instances count as equal.
 */
using System;
using System.Diagnostics;

[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableSByte
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly sbyte value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Boolean hasValue;

    public NullableSByte(sbyte Value)
    {
        this.value = Value;
        this.hasValue = true;
    }

    public Boolean HasValue()
    {
        return this.hasValue;
    }

    public sbyte Value()
    {
        if (this.HasValue() == false)
        {
            throw new InvalidOperationException("NullableSByte doesn't have a value.");
        }

        return this.value;
    }

    [ExposedMember]
    public sbyte GetValueOrDefault()
    {
        // Returns the stored field even when empty, which is 0 for a default instance.
        return this.value;
    }

    [ExposedMember]
    public sbyte GetValueOrDefault(sbyte defaultValue)
    {
        if (this.HasValue() != true)
        {
            return defaultValue;
        }

        return this.value;
    }

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override Boolean Equals(Object other)
    {
        // A boxed plain sbyte is not a NullableSByte, so it compares unequal here even when the
        // values match.
        if ((other is NullableSByte) == false)
        {
            return false;
        }

        return this.IsEqualTo((NullableSByte)other);
    }

    [ExposedMember]
    public Boolean IsEqualTo(NullableSByte other)
    {
        // An empty instance never equals a set one; two empty instances reach the value check and
        // match because both hold 0.
        if (this.HasValue() != other.HasValue())
        {
            return false;
        }

        return this.value == other.value;
    }

    [ExposedMember]
    public Boolean MatchesValue(sbyte other)
    {
        if (this.HasValue() == false)
        {
            return false;
        }

        return this.value.Equals(other);
    }

    [ExposedMember]
    public override Int32 GetHashCode()
    {
        if (this.HasValue() == false)
        {
            return 0;
        }

        return this.value.GetHashCode();
    }
}
