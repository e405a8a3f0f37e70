/*
 * Pairs a ushort with a flag that says whether a value was set, and default(NullableUInt16) has no
 * value. GetValue throws when there is no value, while RawValue returns the stored number either
 * way.
 */
using System;
using System.Diagnostics;

#pragma warning disable
[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableUInt16
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    public NullableUInt16(ushort value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue()
        => this.hasValue;

    public ushort GetValue()
    {
        // This is the path taken by a default-constructed instance, which ends in
        // InvalidOperationException.
        if (!this.HasValue())
        {
            throw new InvalidOperationException("NullableUInt16 doesn't have a value.");
        }

        return this.value;
    }

    [ExposedMember]
    public ushort RawValue()
        => this.value;

    [ExposedMember]
    public ushort GetValueOrDefault(ushort defaultValue)
        => this.HasValue() ? this.value : defaultValue;

    [LabelAttribute12("C++ doesn't support untyped interfaces")]
    public override bool Equals(object obj)
        => obj is NullableUInt16 ? this.IsEqualTo((NullableUInt16)obj) : false;

    [ExposedMember]
    public bool IsEqualTo(NullableUInt16 other)
        => this.HasValue() == other.HasValue() ? this.value == other.value : false;

    [ExposedMember]
    public bool EqualsValue(ushort other)
        => this.HasValue() && this.value.Equals(other);

    [ExposedMember]
    public override int GetHashCode()
        => this.HasValue() ? this.value.GetHashCode() : 0;
}
