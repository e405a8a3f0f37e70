using System;
using System.IO;
using System.Text;

/// <summary>
/// All multi-byte reads are big-endian, with the first byte most significant. A fixed-size read
/// that gets fewer bytes than it asked for throws EndOfStreamException.
/// </summary>
internal sealed class BinaryStreamReader : IDisposable
{
    private Stream stream;
    private StreamSource3 source;

    public BinaryStreamReader(StreamSource3 source)
    {
        this.stream = source.OpenStream();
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
        // Returns true once the position is at or past the length, so an empty stream is always at
        // end.
        if (GetPosition() > (GetLength() - 1))
        {
            return true;
        }
        return false;
    }

    public void Seek(long position)
    {
        stream.Seek(position, SeekOrigin.Begin);
    }
    public byte ReadUInt8()
    {
        int value = stream.ReadByte();
        if (value == -1)
        {
            throw new EndOfStreamException();
        }
        return (byte)value;
    }

    public sbyte ReadSByte()
    {
        int value = stream.ReadByte();
        if (value == -1) throw new EndOfStreamException();
        return (sbyte)value;
    }

    public byte[] ReadBytes(int count)
    {
        var buffer = new byte[count];
        ReadBytes(count, buffer, 0);
        return buffer;
    }
    public void ReadBytes(int count, byte[] buffer, int index)
    {
        int ret = stream.Read(buffer, index, count);
        if (ret == -1)
            throw new EndOfStreamException();
    }
    public string ReadAscii(int length)
    {
        var buffer = new byte[length];
        int ret = stream.Read(buffer, 0, length);
        // A zero length always throws here, because the read returns 0. ReadString skips the read
        // for zero length instead.
        if (ret == 0 || ret < length)
            throw new EndOfStreamException();

        return Encoding.ASCII.GetString(buffer);
    }
    public string ReadString(int length, string encoding)
    {
        return ReadString(length, encoding, false);
    }

    public string ReadString(int length, string encoding, bool allowReadingFewerBytes)
    {
        var buffer = new byte[length];
        if (length != 0)
        {
            int ret = stream.Read(buffer, 0, length);
            // When fewer bytes are allowed, the unread tail of the buffer stays zero and is
            // decoded as such.
            if (!allowReadingFewerBytes)
            {
                if (ret == 0 || ret < length)
                    throw new EndOfStreamException();
            }
        }
        // For this encoding every zero byte is removed before decoding, wherever it appears, not
        // just trailing padding.
        if (encoding == StringDecoder.DecodeString(312475723))
        {
            var byteBuffer = new byte[length];
            int j = 0;
            foreach (var item in buffer)
            {
                if (item != 0)
                    byteBuffer[j++] = item;
            }
            return Encoding.GetEncoding(encoding).GetString(byteBuffer, 0, j);
        }
        else
        {
            return Encoding.GetEncoding(encoding).GetString(buffer);
        }
    }
    public DateTime ReadMacDateTime()
    {
        return ReadMacDateTime(false);
    }
    public DateTime ReadMacDateTime(bool allowReadingFewerBytes)
    {
        long totalSeconds = ReadInt64();
        DateTime date = new DateTime(1904, 1, 1);
        try
        {
            date = date.AddSeconds(totalSeconds);
        }
        catch (ArgumentOutOfRangeException)
        {
            // With the flag set, an out-of-range second count returns the epoch unchanged instead
            // of throwing.
            if (!allowReadingFewerBytes)
            {
                throw;
            }
        }

        return date;
    }

    public float ReadFixed()
    {
        float result = 0;

        // This is a 16.16 value: a signed integer part plus an unsigned fraction over 65536. For
        // example, 0x0001 0x8000 gives 1.5, and 0xFFFF 0x8000 gives -0.5.
        result = ReadInt16();
        result = result + ((float)this.ReadUInt16() / 65536);

        return result;
    }
    public ushort ReadUShort()
    {
        return ReadUInt16();
    }

    public short ReadShort()
    {
        return ReadInt16();
    }

    public sbyte ReadInt8()
    {
        byte val = ReadByte();
        return (sbyte)((val < 127) ? val : val - 256);
    }

    public double ReadF2Dot14()
    {
        Int16 value = ReadInt16();
        // The top two bits are a signed integer, taken with an arithmetic shift, and the low 14
        // bits are a fraction. 0x7000 gives 1.75 and 0xC000 gives -1.
        return ((double)(value >> 14) + ((double)(value & 0x3fff) / 0x4000));
    }

    public double ReadF26Dot6()
    {
        int fixedValue = ReadInt32();
        // This is a 26.6 value: 96 gives 1.5.
        return (double)fixedValue / 64;
    }
    public Int16 ReadInt16()
    {
        ushort value = ReadUInt16();
        return (Int16)value;
    }

    public int ReadInt32()
    {
        uint value = ReadUInt32();
        return (int)value;
    }

    public Int64 ReadInt64()
    {
        var buffer = new byte[8];
        var count = stream.Read(buffer, 0, 8);
        if (count == 0 || count < 8)
            throw new EndOfStreamException();

        return (((Int64)buffer[0]) << 0x38) + (((Int64)buffer[1]) << 0x30) + (((Int64)buffer[2]) << 40) + (((Int64)buffer[3]) << 0x20) + (((Int64)buffer[4]) << 0x18) + (((Int64)buffer[5]) << 0x10) + (((Int64)buffer[6]) << 8) + ((Int64)buffer[7]);

    }
    public byte ReadByte()
    {
        int value = stream.ReadByte();
        if (value < 0)
            throw new EndOfStreamException();
        return (byte)value;
    }

    public ushort ReadUInt16()
    {
        var buffer = new byte[2];
        var count = stream.Read(buffer, 0, 2);
        if (count == 0 || count < 2)
            throw new EndOfStreamException();
        // Bytes 0x12 0x34 give 0x1234.
        return (ushort)((((UInt32)buffer[0]) << 8) + buffer[1]);
    }


    public uint ReadUInt32()
    {
        var buffer = new byte[4];
        var count = stream.Read(buffer, 0, 4);
        if (count == 0 || count < 4)
            throw new EndOfStreamException();

        return (uint)((((UInt32)buffer[0]) << 0x18) + (((UInt32)buffer[1]) << 0x10) + (((UInt32)buffer[2]) << 8) + buffer[3]);

    }

    void IDisposable.Dispose()
    {
        // The stream is closed only when the source reports CanCache. Otherwise it is left open.
        if (source.CanCache())
        {
            stream.Close();
        }
    }

    public RecordHeader4 ReadOffsetTable()
    {
        // The fields are read in this exact order, 12 bytes in total: 4+2+2+2+2.
        var major = ReadUInt32();
        var minor = ReadUInt16();
        var minorfix = ReadUInt16();
        var buildYear = ReadUInt16();
        var buildDay = ReadUInt16();

        return new RecordHeader4(major, minor, minorfix, buildYear, buildDay);
    }
}
