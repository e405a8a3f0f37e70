/*
 * Stores a 32-bit integer property as a byte buffer, converting between long values and bytes
 * through a uint cast.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class Int32Record : BinaryBlobBase
{
    public Int32Record(bool isInherited, bool isComplex, byte[] data) : base(BitConfig.Int32, isInherited, isComplex, data)
    {
    }
    public Int32Record(bool isInherited, long value) : base(BitConfig.Int32, isInherited, false, BoolConverter.GetBytes((uint)value))
    {
    }
    /// <summary>Data buffer should be 4 bytes length.</summary>
    protected static byte[] EncodeInt(long value)
    {
        return BoolConverter.GetBytes((uint)value);
    }
    /// <summary>
    /// Reads the buffer as unsigned, so -1 stored through the long constructor comes back as
    /// 4294967295.
    /// </summary>
    public long DecodeInt()
    {
        return BoolConverter.ToUInt32(Buffer);
    }
}
