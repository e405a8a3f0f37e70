/*
 * Stores a Packed-kind record whose bytes come from BoolConverter.cqgs. Int64 inputs are cast to
 * UInt32 first, so only the low 32 bits survive: 0x100000005 is encoded as 5.
 */
using System;

internal sealed class PackedValue : BinaryRecord5
{
    public PackedValue(Boolean isSet, Boolean isExtended, Byte[] data)
    : base(RecordKind2.Packed, isSet, isExtended, data)
    {
    }

    public PackedValue(Boolean isSet, Int64 value)
    : base(RecordKind2.Packed, isSet, false, BoolConverter.cqgs((UInt32)value))
    {
    }

    protected static Byte[] EncodeLong(Int64 value)
    {
        return BoolConverter.cqgs((UInt32)value);
    }

    public Int64 DecodeLong()
    {
        return BoolConverter.cqgt(ecmc);
    }
}
