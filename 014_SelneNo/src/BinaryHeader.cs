/*
 * Wraps a 16-byte record held in one array: two one-byte size values, two single bytes, two shorts
 * at offsets 4 and 6, and two ints at offsets 8 and 12, in the byte order BitConverter uses. It is
 * built either from values or from a 16-byte read, and every accessor reads or writes the array in
 * place.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class BinaryHeader
{
    private byte[] data;

    public BinaryHeader(int width, int height, int colorCount, int bitsPerPixel, int dataSize, int dataOffset)
    {
        // Width and height are truncated to a byte, so 256 is stored as 0. The color count is kept
        // only when bitsPerPixel is 8 or less; otherwise it is written as 0.
        List<byte> bytes = new List<byte> { (byte)width, (byte)height, bitsPerPixel <= 8 ? (byte)colorCount : (byte)0, (byte)0 };
        // The short at offset 4 is always zero when built from values.
        bytes.AddRange(BitConverter.GetBytes((short)0));
        bytes.AddRange(BitConverter.GetBytes((short)bitsPerPixel));
        bytes.AddRange(BitConverter.GetBytes(dataSize));
        bytes.AddRange(BitConverter.GetBytes(dataOffset));
        SetData(bytes.ToArray());
    }

    public BinaryHeader(byte[] data)
    {
        // The array reference is kept as given, so later writes change the caller's array.
        SetData(data);
    }

    public byte[] GetData()
    {
        return data;
    }

    private void SetData(byte[] value)
    {
        data = value;
    }

    public int ReadFirstValue()
    {
        // A stored 0 reads back as 256, so widths 1 to 256 round-trip; for example, 256 is written
        // as 0 and read as 256.
        if (GetData()[0] == 0)
        {
            return 256;
        }

        return GetData()[0];
    }

    public void WriteFirstValue(int value)
    {
        GetData()[0] = (byte)value;
    }

    public int ReadSecondValue()
    {
        if (GetData()[1] == 0)
        {
            return 256;
        }

        return GetData()[1];
    }

    public void WriteSecondValue(int value)
    {
        GetData()[1] = (byte)value;
    }

    public byte ReadThirdByte()
    {
        return GetData()[2];
    }

    public void WriteThirdByte(byte value)
    {
        GetData()[2] = value;
    }

    public byte ReadFourthByte()
    {
        return GetData()[3];
    }

    public short ReadShortOffset4()
    {
        return BitConverter.ToInt16(GetData(), 4);
    }

    public void WriteShortOffset4(short value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 4);
    }

    public short ReadShortOffset6()
    {
        return BitConverter.ToInt16(GetData(), 6);
    }

    public void WriteShortOffset6(short value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 6);
    }

    public int ReadIntOffset8()
    {
        return BitConverter.ToInt32(GetData(), 8);
    }

    public void WriteIntOffset8(int value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 8);
    }

    public int ReadIntOffset12()
    {
        return BitConverter.ToInt32(GetData(), 12);
    }

    public void WriteIntOffset12(int value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 12);
    }

    public static BinaryHeader FromStream(StreamContainer stream)
    {
        // Reads one full record, the length every offset accessor relies on.
        byte[] buffer = new byte[16];
        stream.Read(buffer);
        return new BinaryHeader(buffer);
    }
}
