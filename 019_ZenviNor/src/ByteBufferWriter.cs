/*
 * Writes big-endian values into a fixed-size byte array at a moving write cursor. Each write takes
 * an optional position: when one is given the write goes there, when it is null the write
 * continues from the cursor, and either way the cursor ends just past the written bytes.
 * CheckRange requires the whole span to fit inside the array and throws otherwise, so nothing is
 * written partially. Signed, fixed-point, character and string writes reduce to the unsigned byte,
 * 16-bit and 32-bit writers, and WriteTypedValue dispatches on a FieldType.
 */
using System;

internal sealed class ByteBufferWriter
{
    private byte[] buffer;
    private uint position;

    /// <summary>
    /// Writes land in the array passed in, so the caller sees them; startPosition is not
    /// range-checked here.
    /// </summary>
    public ByteBufferWriter(byte[] data, uint startPosition)
    {
        buffer = data;
        position = startPosition;
    }

    public uint GetPosition()
    {
        return position;
    }

    public uint GetBufferLength()
    {
        return (uint)buffer.Length;
    }

    public void SetPosition(uint newPosition)
    {
        // A size of 0 lets the cursor sit exactly at the buffer length, but not beyond it.
        position = CheckRange(newPosition, 0u);
    }

    public void WriteTypedValue(FieldType type, object value, uint offset, bool option)
    {
        // The value must be boxed as exactly the type its case unboxes; e.g. an int boxed for
        // UInt16 throws InvalidCastException.
        switch (type)
        {
            case FieldType.SByte:
                {
                    sbyte sbyteValue = (sbyte)value;
                    uint? pos = offset;
                    WriteSByte(sbyteValue, pos);
                    break;
                }
            case FieldType.Byte:
                {
                    byte byteValue = (byte)value;
                    uint? pos = offset;
                    WriteByte(byteValue, pos);
                    break;
                }
            case FieldType.Int16:
                {
                    short shortValue = (short)value;
                    uint? pos = offset;
                    WriteInt16(shortValue, pos);
                    break;
                }
            case FieldType.UInt16:
                {
                    ushort ushortValue = (ushort)value;
                    uint? pos = offset;
                    WriteUInt16(ushortValue, pos);
                    break;
                }
            case FieldType.UInt24:
                {
                    uint uint24Value = (uint)value;
                    uint? pos = offset;
                    WriteUInt24(uint24Value, pos);
                    break;
                }
            case FieldType.Int32:
                {
                    int intValue = (int)value;
                    uint? pos = offset;
                    WriteInt32(intValue, pos);
                    break;
                }
            case FieldType.UInt32:
                {
                    uint uintValue = (uint)value;
                    uint? pos = offset;
                    WriteUInt32(uintValue, pos);
                    break;
                }
            case FieldType.Fixed:
                {
                    double doubleValue = (double)value;
                    uint? pos = offset;
                    WriteFixedPoint(doubleValue, pos);
                    break;
                }
            case FieldType.Char:
                {
                    char charValue = (char)value;
                    uint? pos = offset;
                    WriteChar(charValue, pos);
                    break;
                }
            case FieldType.DateTime:
                {
                    DateTime dateTime = (DateTime)value;
                    uint? pos = offset;
                    WriteDateTime(dateTime, pos);
                    break;
                }
            default:
                {
                    // Any other field type is a raw byte array whose length comes from
                    // PixelFormatConverter3.GetBytesPerPixel, and that many bytes are copied from
                    // the start of value.
                    uint size = PixelFormatConverter3.GetBytesPerPixel(type);
                    position = CheckRange(offset, size);
                    Array.Copy((Array)(byte[])value, 0L, (Array)buffer, (long)position, (long)size);

                    position += size;
                    break;
                }
        }
    }

    public void WriteBytes(byte[] data, uint? pos, uint count)
    {
        // A count of 0 means the whole data array.
        if (count == 0)
        {
            count = (uint)data.Length;
        }
        position = CheckRange(pos, count);
        Array.Copy((Array)data, 0L, (Array)buffer, (long)position, (long)count);

        position += count;
    }

    public void WriteByte(byte value, uint? pos)
    {
        position = CheckRange(pos, 1u);
        buffer[position] = value;
        position++;
    }

    public void WriteUInt16(ushort value, uint? pos)
    {
        position = CheckRange(pos, 2u);
        // BitConverter yields host byte order, so on little-endian machines the bytes are reversed
        // to get big-endian: 0x1234 writes 12 34.
        byte[] bytes = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse((Array)bytes);
        }

        buffer[position] = bytes[0];
        buffer[position + 1] = bytes[1];
        position += 2u;
    }

    public void WriteUInt24(uint value, uint? pos)
    {
        position = CheckRange(pos, 3u);
        // After reversal the 32-bit value's top byte is in bytes[0] and only the last three bytes
        // are stored, so the top byte is dropped: 0x00AABBCC writes AA BB CC.
        byte[] bytes = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse((Array)bytes);
        }

        buffer[position] = bytes[1];
        buffer[position + 1] = bytes[2];
        buffer[position + 2] = bytes[3];
        position += 3u;
    }

    public void WriteUInt32(uint value, uint? pos)
    {
        position = CheckRange(pos, 4u);
        byte[] bytes = BitConverter.GetBytes(value);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse((Array)bytes);
        }

        buffer[position] = bytes[0];
        buffer[position + 1] = bytes[1];
        buffer[position + 2] = bytes[2];
        buffer[position + 3] = bytes[3];
        position += 4u;
    }

    public void WriteSByte(sbyte value, uint? pos)
    {
        WriteByte((byte)value, pos);
    }

    public void WriteInt16(short value, uint? pos)
    {
        WriteUInt16((ushort)value, pos);
    }

    public void WriteInt24(int value, uint? pos)
    {
        WriteUInt24((uint)value, pos);
    }

    public void WriteInt32(int value, uint? pos)
    {
        WriteUInt32((uint)value, pos);
    }

    public void WriteFixedPoint(double value, uint? pos)
    {
        // 16.16 fixed point, rounded: 1.5 becomes 98304 (0x00018000).
        WriteInt32((int)Math.Round(value * 65536.0), pos);
    }

    /// <summary>
    /// Characters above 127 take two bytes, and the range check counts them as two.
    /// </summary>
    public void WriteString(string text, uint? pos, uint count)
    {
        // A count of 0 means the whole string; the first pass sizes the output so that the range
        // check covers every two-byte character.
        if (count == 0)
        {
            count = (uint)text.Length;
        }
        uint size = count;
        for (int i = 0; i < count; i++)
        {
            if (text[i] > 127)
            {
                size++;
            }
        }
        position = CheckRange(pos, size);
        for (int i = 0; i < count; i++)
        {
            char c = text[i];
            if (c > 127)
            {
                // Writes the character's UTF-16 code unit big-endian with a null position,
                // continuing from the cursor that CheckRange just set; e.g. "aé" writes 61 00 E9.
                WriteUInt16(c, null);
            }
            else
            {
                WriteByte((byte)c, null);
            }
        }
    }

    public void WriteChar(char value, uint? pos)
    {
        // Uses the same width rule as WriteString: one byte up to 127, two big-endian bytes above
        // that.
        position = CheckRange(pos, value > '\u007f' ? 2u : 1u);
        if (value > '\u007f')
        {
            WriteUInt16(value, null);
        }
        else
        {
            WriteByte((byte)value, null);
        }
    }

    public void WriteDateTime(DateTime value, uint? pos)
    {
        position = CheckRange(pos, 8u);
        // The UTC time's milliseconds since 1970 are rounded, offset by the constant and divided
        // down to whole seconds.
        TimeSpan timeSpan = value.ToUniversalTime() - new DateTime(1970, 1, 1);
        uint seconds = (uint)Math.Round(((long)(timeSpan.TotalMilliseconds + 0.5) - -2077545600000L) / 1000.0);
        // Eight bytes in all: a zero high word and then the seconds as the low word; with a null
        // pos, pos + 4 is also null, so both writes follow the cursor.
        WriteUInt32(0u, pos);
        WriteUInt32(seconds, pos + 4);
    }

    public void WritePadding(uint count, uint? pos)
    {
        position = CheckRange(pos, count);
        // Fills count zero bytes from the checked position onward.
        for (int i = 0; i < count; i++)
        {
            WriteByte(0, null);
        }
    }

    private uint CheckRange(uint? pos, uint size)
    {
        // An explicit position is checked and returned as the new cursor; otherwise the current
        // cursor is checked and kept.
        if (pos.HasValue)
        {
            long? end = pos + size;
            long length = buffer.Length;
            if (end <= length && end.HasValue)
            {
                return pos.Value;
            }
            throw new Exception(ResourceStrings2.GetString(-923528033));
        }
        if (position + size <= buffer.Length)
        {
            return position;
        }
        throw new Exception(ResourceStrings2.GetString(-923528033));
    }
}
