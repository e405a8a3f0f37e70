/*
 * Holds three signed 16-bit values and a flag in an 8-byte big-endian payload, each in a fixed
 * two-byte slot at offsets 0, 2, 4 and 6. Every getter decodes its slot straight from the payload,
 * and every setter overwrites the same bytes. So the payload bytes always reflect the current
 * values, with no separate fields to keep in step.
 */
using System;

/// <summary>
/// Record of three big-endian 16-bit values and a flag.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class PackedRecord : BinaryRecordBase
{
    [DefaultConstructorAttribute]
    public PackedRecord()
    {
        Payload = new byte[8];
    }

    public PackedRecord(short firstValue, short secondValue, short thirdValue, bool flag)
    {
        Payload = new byte[8];
        BigEndianConverter.GetBytesBigEndianInt16(firstValue).CopyTo(Payload, 0);
        BigEndianConverter.GetBytesBigEndianInt16(secondValue).CopyTo(Payload, 2);
        BigEndianConverter.GetBytesBigEndianInt16(thirdValue).CopyTo(Payload, 4);
        // The flag takes a full 16-bit slot, holding 1 for true and 0 for false. True is therefore
        // stored as bytes 00 01 at offsets 6 and 7.
        BigEndianConverter.GetBytesBigEndianInt16(Convert.ToInt16(flag)).CopyTo(Payload, 6);
    }

    public PackedRecord(byte[] values)
    {
        // Only an array of exactly eight bytes is accepted, which matches the four two-byte slots
        // the accessors expect.
        if (values.Length != 8)
        {
            throw new Exception("Wrong data length");
        }
        Payload = values;
    }

    /// <summary>
    /// Returns the first value.
    /// </summary>
    public short GetFirstValue()
    {
        return BigEndianConverter.ReadBigEndianInt16(Payload, 0);
    }

    public void SetFirstValue(short value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(value).CopyTo(Payload, 0);
    }

    /// <summary>
    /// Returns the second value.
    /// </summary>
    public short GetSecondValue()
    {
        return BigEndianConverter.ReadBigEndianInt16(Payload, 2);
    }

    public void SetSecondValue(short value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(value).CopyTo(Payload, 2);
    }

    /// <summary>
    /// Returns the third value.
    /// </summary>
    public short GetThirdValue()
    {
        return BigEndianConverter.ReadBigEndianInt16(Payload, 4);
    }

    public void SetThirdValue(short value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(value).CopyTo(Payload, 4);
    }

    /// <summary>
    /// Returns the flag.
    /// </summary>
    public bool GetFlag()
    {
        // Any nonzero value in the last slot reads as true, not only 1.
        return Convert.ToBoolean(BigEndianConverter.ReadBigEndianInt16(Payload, 6));
    }

    public void SetFlag(bool value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(Convert.ToInt16(value)).CopyTo(Payload, 6);
    }

    public override int GetVersion()
    {
        return 1651665268;
    }

    public override int GetFlags()
    {
        // Returns the payload length in bytes. This is 8 for records built by these constructors
        // and 0 when the payload is null.
        int ret = 0;
        if (Payload != null)
        {
            ret += Payload.Length;
        }
        return ret;
    }

    public override int GetReserved()
    {
        return 4;
    }
}
