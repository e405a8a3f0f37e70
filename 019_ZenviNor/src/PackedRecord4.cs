/*
 * Keeps an 8-byte block that holds three signed 16-bit values at offsets 0, 2 and 4 and a flag at
 * offset 6, each stored big-endian. Getters read from the array that GetData returns, and setters
 * copy new bytes into that same array in place, so the change shows in later reads.
 */
using System;

internal sealed class PackedRecord4 : BinaryBlockRecord
{
    public PackedRecord4()
    {
        base.SetData(new byte[8]);
    }

    /// <summary>
    /// Each value is written big-endian. For example, first = 258 becomes bytes 01 02 at offsets 0
    /// and 1, and the flag becomes the 16-bit value 1 or 0.
    /// </summary>
    public PackedRecord4(short first, short second, short third, bool flag)
    {
        this.SetData(new byte[8]);
        BigEndianConverter.Int16ToBigEndianBytes(first).CopyTo(this.GetData(), 0);
        BigEndianConverter.Int16ToBigEndianBytes(second).CopyTo(this.GetData(), 2);
        BigEndianConverter.Int16ToBigEndianBytes(third).CopyTo(this.GetData(), 4);
        BigEndianConverter.Int16ToBigEndianBytes(System.Convert.ToInt16(flag)).CopyTo(this.GetData(), 6);
    }

    public PackedRecord4(byte[] data)
    {
        // Only an array of exactly 8 bytes is accepted, because every accessor reads fixed offsets
        // up to 7. A null array throws on the Length access.
        if (data.Length != 8)
        {
            throw new Exception(ResourceStrings2.GetString(-923666990));
        }

        this.SetData(data);
    }

    public short GetFirstShort()
    {
        return BigEndianConverter.ReadInt16BigEndian(this.GetData(), 0);
    }

    public void SetFirstShort(short value)
    {
        byte[] bytes = BigEndianConverter.Int16ToBigEndianBytes(value);
        bytes.CopyTo(this.GetData(), 0);
    }

    public short GetSecondShort()
    {
        return BigEndianConverter.ReadInt16BigEndian(this.GetData(), 2);
    }

    public void SetSecondShort(short value)
    {
        byte[] bytes = BigEndianConverter.Int16ToBigEndianBytes(value);
        bytes.CopyTo(this.GetData(), 2);
    }

    public short GetThirdShort()
    {
        return BigEndianConverter.ReadInt16BigEndian(this.GetData(), 4);
    }

    public void SetThirdShort(short value)
    {
        byte[] bytes = BigEndianConverter.Int16ToBigEndianBytes(value);
        bytes.CopyTo(this.GetData(), 4);
    }

    /// <summary>
    /// Any non-zero 16-bit value at offset 6 reads as true, not only 1.
    /// </summary>
    public bool GetFlag()
    {
        return Convert.ToBoolean(BigEndianConverter.ReadInt16BigEndian(this.GetData(), 6));
    }
    public void SetFlag(bool value)
    {
        byte[] bytes = BigEndianConverter.Int16ToBigEndianBytes(Convert.ToInt16(value));
        bytes.CopyTo(this.GetData(), 6);
    }

    public override int GetSize()
    {
        return 1651665268;
    }

    /// <summary>
    /// Returns the data length, which is 8 for any record built here, or 0 when no data is set.
    /// </summary>
    public override int GetCrc()
    {
        int size = 0;
        if (this.GetData() != null)
        {
            size += this.GetData().Length;
        }

        return size;
    }

    public override int GetFlags()
    {
        return 4;
    }
}
