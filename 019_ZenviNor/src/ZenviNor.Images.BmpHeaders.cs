/*
 * Block that holds one boolean. The value is read from the big-endian 16-bit number at byte offset
 * 2 of its data, and any nonzero number counts as true. Serialising builds a header-sized array
 * with 8 at index 1 and the flag as 0 or 1 at index 3.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Ps;
using ZenviNor.Sources;

[StringValueAttribute]
internal sealed class BooleanValue2 : SerializableBlock
{
    private bool value;

    public BooleanValue2()
    {
        payload = new byte[26];
        // The new 26-byte payload is all zero, so the value read back here is false.
        SetValue(Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(payload, 2)));
    }

    public BooleanValue2(bool value)
    {
        SetValue(value);
    }

    public BooleanValue2(byte[] data)
    {
        // The data needs at least 4 bytes for the read at offset 2.
        SetValue(Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(data, 2)));
        payload = data;
    }

    public bool GetValue()
    {
        return value;
    }

    public void SetValue(bool value)
    {
        this.value = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override BlockKind3 get_Data()
    {
        return BlockKind3.Boolean;
    }

    internal override byte[] GetPayloadBytes()
    {
        byte[] array = new byte[GetHeaderSize()];
        array[1] = 8;
        array[3] = (byte)(GetValue() ? 1 : 0);
        return array;
    }
}
