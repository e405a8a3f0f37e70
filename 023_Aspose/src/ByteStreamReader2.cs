/*
 * Reads big-endian integers, fixed-point numbers, byte-per-char strings and timestamps from a byte
 * array through one shared cursor. Each typed reader takes an optional offset: a value moves the
 * cursor there first, null reads at the current cursor, and either way the cursor ends just past
 * the bytes read. CheckRange guards every read and throws when the requested bytes would run past
 * the array's end. ReadValue dispatches on an ElementCode to the typed readers and copies raw
 * bytes for codes it does not list.
 */
using System;
using System.Text;


internal sealed class ByteStreamReader2
{
    private byte[] data;
    /// <summary>
    /// Index of the next byte to read; the readers leave it just past the last byte they consume.
    /// </summary>
    private uint cursor;

    public ByteStreamReader2(byte[] data)
    {
        this.data = data;
        cursor = 0;
    }

    public uint Position()
    {
        return cursor;
    }

    public uint Length()
    {
        return (uint) data.Length;
    }

    /// <summary>
    /// CheckRange with size 0 accepts any value up to the array length, so the cursor may sit
    /// exactly at the end.
    /// </summary>
    public void Position(uint value)
    {
        cursor = CheckRange(value, 0);
    }

    /// <summary>
    /// The offset is passed as a non-null value, so ReadValue always seeks before reading.
    /// </summary>
    public object ReadValue(ElementCode type, uint offset, bool flag)
    {
        switch (type)
        {
            case ElementCode.Int8:
                return ReadSByte(offset);
            case ElementCode.UInt8:
                return ReadByte(offset);
            case ElementCode.Int16:
                return ReadInt16(offset);
            case ElementCode.UInt16:
                return ReadUInt16(offset);
            case ElementCode.UInt24:
                return ReadUInt24(offset);
            case ElementCode.Int32:
                return ReadInt32(offset);
            case ElementCode.UInt32:
                return ReadUInt32(offset);
            case ElementCode.Fixed:
                return ReadFixedPoint(offset);
            case ElementCode.Char:
                return ReadChar(offset);
            case ElementCode.DateTime:
                return ReadTimestamp(offset);
            default:
                // Codes not listed above are read as raw bytes whose count comes from
                // ElementTypeMap.ToSize.
                uint size = ElementTypeMap.ToSize(type);
                cursor = CheckRange(offset, size);
                byte[] va = new byte[(int) size];
                System.Array.Copy(data, (long) cursor, va, 0L, size);
                cursor += size;
                return va;
        }
    }

    public byte[] ReadBytes(uint offset, uint size)
    {
        // A size of zero means the call was made as ReadBytes(count): the first argument becomes
        // the count and reading starts at the cursor, so ReadBytes(4, 0) returns the next four
        // bytes.
        if (size == 0)
        {
            size = offset;
            offset = cursor;
        }

        cursor = CheckRange(offset, size);
        byte[] returnValue = new byte[(int) size];
        System.Array.Copy(data, (long) cursor, returnValue, 0L, size);
        cursor += size;
        return returnValue;
    }

    public byte ReadByte(uint? offset)
    {
        cursor = CheckRange(offset, 1);
        byte returnValue = data[cursor];
        cursor++;
        return returnValue;
    }

    public ushort ReadUInt16(uint? size)
    {
        cursor = CheckRange(size, 2);
        byte b1 = data[cursor];
        byte b2 = data[cursor + 1];
        cursor += 2;
        // Big-endian: bytes 0x12 then 0x34 give 0x1234.
        return (ushort) ((b1 << 8) + b2);
    }

    public uint ReadUInt24(uint? size)
    {
        cursor = CheckRange(size, 3);
        byte b1 = data[cursor];
        byte b2 = data[cursor + 1];
        byte b3 = data[cursor + 2];
        cursor += 3;
        return ((uint) b1 << 16) + ((uint) b2 << 8) + b3;
    }

    public uint ReadUInt32(uint? size)
    {
        cursor = CheckRange(size, 4);
        byte b1 = data[cursor];
        byte b2 = data[cursor + 1];
        byte b3 = data[cursor + 2];
        byte b4 = data[cursor + 3];
        cursor += 4;
        return ((uint) b1 << 24) + ((uint) b2 << 16) + ((uint) b3 << 8) + b4;
    }

    public ulong ReadUInt64(uint? size)
    {
        cursor = CheckRange(size, 8);
        byte b1 = data[cursor];
        byte b2 = data[cursor + 1];
        byte b3 = data[cursor + 2];
        byte b4 = data[cursor + 3];
        byte b5 = data[cursor + 4];
        byte b6 = data[cursor + 5];
        byte b7 = data[cursor + 6];
        byte b8 = data[cursor + 7];
        cursor += 8;
        return ((ulong) b1 << 56) + ((ulong) b2 << 48) + ((ulong) b3 << 40) + ((ulong) b4 << 32) +
               ((ulong) b5 << 24) + (ulong) (b6 << 16) + (ulong) (b7 << 8) + b8;
    }

    public sbyte ReadSByte(uint? size)
    {
        return (sbyte) ReadByte(size);
    }

    /// <summary>
    /// The cast reinterprets the top bit as the sign, so bytes FF FF read as -1.
    /// </summary>
    public short ReadInt16(uint? size)
    {
        return (short) ReadUInt16(size);
    }

    /// <summary>
    /// The unsigned 24-bit value is cast without sign extension, so bytes FF FF FF give 16777215,
    /// not -1.
    /// </summary>
    public int ReadInt24(uint? size)
    {
        return (int) ReadUInt24(size);
    }

    public int ReadInt32(uint? size)
    {
        return (int) ReadUInt32(size);
    }

    public long ReadInt64(uint? size)
    {
        return (long) ReadUInt64(size);
    }

    public double ReadFixedPoint(uint? size)
    {
        // Treats the 32-bit value as signed 16.16 fixed point and rounds up to five decimals: raw
        // 98304 gives 98304 / 65536 = 1.5, while raw 1 gives 0.0000152… which rounds up to
        // 0.00002.
        return (double) System.Math.Ceiling(ReadInt32(size) / 65536d * 100000d) / 100000d;
    }

    public string ReadString(uint offset, uint size)
    {
        cursor = CheckRange(offset, size);
        string returnValue = string.Empty;
        // Each byte becomes the char with the same code, 0 to 255, so no text encoding is applied.
        for (int i = 0; i < size; i++)
        {
            returnValue += System.Convert.ToChar(data[cursor + i]);
        }

        cursor += size;
        return returnValue;
    }

    public char ReadChar(uint? offset)
    {
        // CheckRange with size 0 only resolves a null offset to the cursor; ReadString then checks
        // the one byte and advances past it.
        return ReadString(CheckRange(offset, 0), 1)[0];
    }

    public DateTime ReadTimestamp(uint? offset)
    {
        cursor = CheckRange(offset, 8);
        // Eight bytes are checked but only the last four are read, as an unsigned seconds count;
        // the nested read leaves the cursor after all eight.
        uint seconds = ReadUInt32(cursor + 4);
        DateTime returnValue = new DateTime(1970, 1, 1);
        // timestamps are stored as UTC in the file so convert to local environment
        returnValue = returnValue.AddMilliseconds((long) (seconds * 1000UL + 18446741996163951616UL));
        // The offset added is the current machine's UTC offset at the computed date, so the same
        // bytes give different results in different time zones.
        returnValue = returnValue.Add(TimeZone.CurrentTimeZone.GetUtcOffset(returnValue));
        return returnValue;
    }

    /// <summary>
    /// Returns the start of a read, either the given offset or the cursor when offset is null,
    /// after checking that size bytes fit before the array end; it never moves the cursor itself,
    /// callers assign the result.
    /// </summary>
    private uint CheckRange(uint? offset, uint size)
    {
        if (offset != null)
        {
            if (offset + size <= data.Length)
            {
                return offset.Value;
            }

            throw new System.Exception(ResourceStrings.GetString(-1405740438));
        }
        else if (cursor + size <= data.Length)
        {
            return cursor;
        }

        throw new System.Exception(ResourceStrings.GetString(-1405740438));
    }
}
