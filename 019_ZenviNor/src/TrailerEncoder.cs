/*
 * Builds a 10-byte chunk: a 4-byte big-endian type tag, then three 2-byte fields that carry bits
 * 16–23, 8–15 and 0–7 of the stored value in their low bytes.
 */
using System;

internal sealed class TrailerEncoder : ByteHeaderBase
{
    private Int32 _value;

    public Int32 GetValue()
    {
        return this._value;
    }

    public void SetValue(Int32 value)
    {
        this._value = value;
    }

    /// <summary>
    /// Returns raw bytes for this chunk
    /// </summary>
    protected override Byte[] BuildHeader()
    {
        var raw = new Byte[10];
        BigEndianConverter.WriteUInt32BigEndian(0x624B4744u, raw, 0); // "bKGD"

        var value = GetValue();
        // Example: 0x123456 puts 0x12, 0x34 and 0x56 at offsets 5, 7 and 9; offsets 4, 6 and 8
        // stay zero, and bits above 23 are dropped.
        var high = (UInt16)(value >> 16 & 255);
        var middle = (UInt16)(value >> 8 & 255);
        var low = (UInt16)(value & 255);

        raw[5] = (Byte)high;
        raw[7] = (Byte)middle;
        raw[9] = (Byte)low;
        return raw;
    }
}
