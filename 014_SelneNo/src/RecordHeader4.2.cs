/*
 * Wraps a 16-byte header in a byte array and exposes its fields by offset. The layout is width and
 * height bytes, a flags byte, a reserved byte, two 16-bit origins, then a 32-bit payload size and
 * a 32-bit payload offset. Multi-byte fields go through BitConverter and so follow the machine's
 * byte order. Getters and setters read and change the held array in place.
 */
using System;
using System.Collections.Generic;

internal class RecordHeader4
{
    private byte[] data;

    public RecordHeader4(int width, int height, int flags, int bitCount, int payloadSize, int payloadOffset)
    {
        List<byte> bytes = new List<byte>() { };
        bytes.Add((byte)width);
        bytes.Add((byte)height);
        // Flags are kept only for bit counts of 8 or less; higher bit counts store 0.
        bytes.Add((bitCount <= 8) ? (byte)flags : (byte)0);
        bytes.Add(0);

        // Origin X is written as zero, and bitCount fills bytes 6 and 7, the slot that GetOriginY
        // reads.
        bytes.AddRange(BitConverter.GetBytes((Int16)0));
        bytes.AddRange(BitConverter.GetBytes((Int16)bitCount));
        bytes.AddRange(BitConverter.GetBytes(payloadSize));
        bytes.AddRange(BitConverter.GetBytes(payloadOffset));
        SetData(bytes.ToArray());
    }

    public RecordHeader4(int width, int height, int flags, int bitCount)
        : this(width, height, flags, bitCount, 0, 0)
    { }

    public RecordHeader4(byte[] data)
    {
        // The array is held as given, not copied, and needs at least 16 bytes for the offset
        // getters.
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

    public int GetWidth()
    {
        // A stored 0 stands for 256, so values 1 to 256 fit in one byte. SetWidth(256) stores 0,
        // which reads back as 256.
        return (GetData()[0] != 0) ? GetData()[0] : 256;
    }

    public void SetWidth(int value)
    {
        GetData()[0] = (byte)value;
    }

    public int GetHeight()
    {
        return (GetData()[1] != 0) ? GetData()[1] : 256;
    }

    public void SetHeight(int value)
    {
        GetData()[1] = (byte)value;
    }

    public byte GetFlags()
    {
        return GetData()[2];
    }

    public void SetFlags(byte value)
    {
        GetData()[2] = value;
    }

    public byte GetReserved()
    {
        return GetData()[3];
    }

    public Int16 GetOriginX()
    {
        return BitConverter.ToInt16(GetData(), 4);
    }

    public void SetOriginX(Int16 value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 4);
    }

    public Int16 GetOriginY()
    {
        return BitConverter.ToInt16(GetData(), 6);
    }

    public void SetOriginY(Int16 value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 6);
    }

    public int GetPayloadSize()
    {
        return BitConverter.ToInt32(GetData(), 8);
    }

    public void SetPayloadSize(int value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 8);
    }

    public int GetPayloadOffset()
    {
        return BitConverter.ToInt32(GetData(), 12);
    }

    public void SetPayloadOffset(int value)
    {
        BitConverter.GetBytes(value).CopyTo(GetData(), 12);
    }

    public static RecordHeader4 FromStream(SelneNo.StreamContainer logicalStream)
    {
        var header = new byte[16];
        // Takes the next 16 bytes of the stream as the header.
        logicalStream.Read(header);
        return new RecordHeader4(header);
    }
}
