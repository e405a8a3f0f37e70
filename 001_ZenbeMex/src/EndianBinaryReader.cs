/*
 * Reads big-endian numbers by letting BinaryReader read each value and then reversing its bytes
 * with BitOperations2.ReverseBytes; single bytes, byte arrays and chars are not swapped.
 */
using System.IO;

internal class EndianBinaryReader
{
    private readonly BinaryReader reader;

    public EndianBinaryReader(System.IO.Stream stream)
    {
        reader = new BinaryReader(stream);
    }

    public System.IO.Stream BaseStream
    {
        get
        {
            return reader.BaseStream;
        }
    }

    /// <summary>
    /// Reads Position and Length, so the stream must support seeking; otherwise Length throws
    /// NotSupportedException.
    /// </summary>
    public bool AtEnd()
    {
        return BaseStream.Position == BaseStream.Length;
    }

    public int ReadInt32()
    {
        return BitOperations2.ReverseBytes(reader.ReadInt32());
    }

    public uint ReadUInt32()
    {
        return BitOperations2.ReverseBytes(reader.ReadUInt32());
    }

    public short ReadInt16()
    {
        return BitOperations2.ReverseBytes(reader.ReadInt16());
    }

    public ushort ReadUInt16()
    {
        return BitOperations2.ReverseBytes(reader.ReadUInt16());
    }

    public long ReadInt64()
    {
        return BitOperations2.ReverseBytes(reader.ReadInt64());
    }

    /// <summary>
    /// Builds the value from three bytes, most significant first: 01 02 03 gives 1*65536 + 2*256 +
    /// 3 = 66051. The result is never sign-extended. If fewer than three bytes remain, bytes[2]
    /// throws IndexOutOfRangeException.
    /// </summary>
    public int ReadInt24()
    {
        byte[] bytes;
        int result, factor, i;
        bytes = reader.ReadBytes(3);
        result = 0;
        factor = 1;
        i = 2;
        while (i >= 0)
        {
            result += bytes[i] * factor;
            factor <<= 8;
            i--;
        }
        return result;
    }

    public byte ReadUInt8()
    {
        return reader.ReadByte();
    }

    public sbyte ReadInt8()
    {
        return reader.ReadSByte();
    }

    public byte[] ReadBytes(int count)
    {
        return reader.ReadBytes(count);
    }

    public int ReadIntoBuffer(byte[] buffer, int offset, int count)
    {
        return reader.Read(buffer, offset, count);
    }

    /// <summary>
    /// Each byte becomes one char with the same code, 0 to 255, with no text decoding.
    /// </summary>
    public char[] ReadChars(int count)
    {
        char[] chars;
        int i;
        chars = new char[count];
        i = 0;
        while (i < chars.Length)
        {
            chars[i] = (char)reader.ReadByte();
            i++;
        }
        return chars;
    }
}
