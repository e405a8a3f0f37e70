/*
 * Reads big-endian integers, fixed-point numbers, strings and 1904-based dates from the stream
 * supplied by a byte source. Multi-byte values are read into a small array and assembled with the
 * most significant byte first. Every reader throws EndOfStreamException when a Read returns fewer
 * bytes than requested. ReadEncodedString with allowPartial set is the one exception.
 */
using System;
using System.IO;
using System.Text;

/// <summary>
/// Reads big-endian values from a stream.
/// </summary>
internal sealed class BigEndianReader2 : IDisposable
{
    private Stream stream;
    private ByteSourceBase source;

    public BigEndianReader2(ByteSourceBase source)
    {
        // The stream is taken once from the source, and every later read and seek goes through it.
        stream = source.lbd();
        this.source = source;
    }

    public long GetPosition()
    {
        return stream.Position;
    }

    public long GetLength()
    {
        return stream.Length;
    }

    public bool IsAtEnd()
    {
        // True once the position reaches the length: with a length of 10, position 10 is the end.
        return GetPosition() > GetLength() - 1L;
    }

    public void SetPosition(long value)
    {
        stream.Seek(value, SeekOrigin.Begin);
    }

    public byte ReadByte()
    {
        int value = stream.ReadByte();
        if (value == -1) throw new EndOfStreamException();
        return (byte)value;
    }

    public sbyte ReadSByte()
    {
        int value = stream.ReadByte();
        if (value == -1) throw new EndOfStreamException();
        return (sbyte)value;
    }

    public byte[] ReadBytes(int size)
    {
        var array = new byte[size];
        ReadBytesInto(size, array, 0);
        return array;
    }

    public void ReadBytesInto(int size, byte[] buffer, int index)
    {
        // A single Read call must return the full count, or EndOfStreamException is thrown.
        int read = stream.Read(buffer, index, size);
        if (read < size) throw new EndOfStreamException();
    }

    public string ReadAscii(int charCount)
    {
        var array = new byte[charCount];
        int read = stream.Read(array, 0, charCount);
        // A charCount of 0 also throws, because read is then 0.
        if (read == 0 || read < charCount) throw new EndOfStreamException();
        return Encoding.ASCII.GetString(array);
    }

    public string ReadString(int count, string encodingName)
    {
        return ReadEncodedString(count, encodingName, false);
    }

    public string ReadEncodedString(int count, string encodingName, bool allowPartial)
    {
        byte[] buffer = new byte[count];
        // A count of 0 skips reading, unlike ReadAscii, and decodes an empty buffer.
        if (count != 0)
        {
            int read = stream.Read(buffer, 0, count);
            // With allowPartial, the unread tail of the buffer stays zero and is decoded as such.
            if (!allowPartial)
            {
                if (read == 0 || read < count) throw new EndOfStreamException();
            }
        }

        // For the encoding name that matches this table string, zero bytes are dropped before
        // decoding.
        if (encodingName == StringTable.DecodeString(2109587597))
        {
            byte[] filtered = new byte[count];
            int length = 0;
            foreach (byte item in buffer)
            {
                if (item != 0)
                {
                    filtered[length++] = item;
                }
            }

            return Encoding.GetEncoding(encodingName).GetString(filtered, 0, length);
        }

        return Encoding.GetEncoding(encodingName).GetString(buffer);
    }

    public DateTime ReadMacDate()
    {
        return ReadMacDateOptional(false);
    }

    public DateTime ReadMacDateOptional(bool ignoreOutOfRange)
    {
        long seconds = ReadInt64();
        // Seconds are counted from 1904-01-01, so 86400 gives 1904-01-02.
        DateTime result = new DateTime(1904, 1, 1);
        try
        {
            result = result.AddSeconds(seconds);
        }
        catch (ArgumentOutOfRangeException)
        {
            // When ignoreOutOfRange is set, an overflowing offset returns the 1904-01-01 base
            // instead of throwing.
            if (!ignoreOutOfRange)
            {
                throw;
            }
        }

        return result;
    }

    public float ReadFixed()
    {
        float result = 0f;
        // Signed 16.16 value: the bytes 00 01 80 00 give 1 + 32768/65536 = 1.5, and FF FF 80 00
        // give -1 + 0.5 = -0.5.
        result = ReadInt16();
        result += ReadUInt16Raw() / 65536f;
        return result;
    }

    public ushort ReadUInt16()
    {
        return ReadUInt16Raw();
    }

    public short ReadShort()
    {
        return ReadInt16();
    }

    public sbyte ReadSignedByte()
    {
        byte value = ReadUInt8();
        // Bytes of 127 and above map to value - 256, so 200 becomes -56.
        return (sbyte)(value < 127 ? value : value - 256);
    }

    public double ReadFixed2Dot14()
    {
        short value = ReadInt16();
        // The arithmetic shift yields the signed integer part and the low 14 bits the fraction:
        // 0x6000 gives 1 + 8192/16384 = 1.5, and 0xC000 gives -1.
        return (value >> 14) + (value & 16383) / 16384d;
    }

    public double ReadFixed26Dot6()
    {
        int value = ReadInt32();
        // 26.6 fixed point, so 160 becomes 2.5.
        return value / 64d;
    }

    public short ReadInt16()
    {
        ushort value = ReadUInt16Raw();
        return (short)value;
    }

    public int ReadInt32()
    {
        uint value = ReadUInt32();
        return (int)value;
    }

    public long ReadInt64()
    {
        var array = new byte[8];
        int read = stream.Read(array, 0, 8);
        if (read == 0 || read < 8) throw new EndOfStreamException();
        // Each byte is widened to long before shifting, so byte 0 lands in the top 8 bits,
        // including the sign bit.
        return ((long)array[0] << 56) + ((long)array[1] << 48) + ((long)array[2] << 40) + ((long)array[3] << 32)
            + ((long)array[4] << 24) + ((long)array[5] << 16) + ((long)array[6] << 8) + array[7];
    }

    public byte ReadUInt8()
    {
        int value = stream.ReadByte();
        if (value < 0) throw new EndOfStreamException();
        return (byte)value;
    }

    public ushort ReadUInt16Raw()
    {
        var array = new byte[2];
        int read = stream.Read(array, 0, 2);
        if (read == 0 || read < 2) throw new EndOfStreamException();
        return (ushort)((array[0] << 8) + array[1]);
    }

    public uint ReadUInt32()
    {
        var array = new byte[4];
        int read = stream.Read(array, 0, 4);
        if (read == 0 || read < 4) throw new EndOfStreamException();
        return ((uint)array[0] << 24) + ((uint)array[1] << 16) + ((uint)array[2] << 8) + array[3];
    }

    void IDisposable.Dispose()
    {
        // The stream is closed only when the source's lbd() check is true.
        if (source.lbd())
        {
            stream.Close();
        }
    }

    public ColumnSet ReadTableEntry()
    {
        // Reads 12 bytes: a 32-bit value followed by four 16-bit values, in that order.
        uint first = ReadUInt32();
        ushort second = ReadUInt16Raw();
        ushort third = ReadUInt16Raw();
        ushort fourth = ReadUInt16Raw();
        ushort fifth = ReadUInt16Raw();
        return new ColumnSet(first, second, third, fourth, fifth);
    }
}
