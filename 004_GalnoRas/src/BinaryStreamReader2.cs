/*
 * Wraps a BinaryReader over the caller's stream and adds typed reads on top of it. The *Reversed
 * methods pass each value they read through BitHelper.aenk. ReadInt24 builds its value from three
 * bytes by itself, and the remaining methods pass straight through to the reader.
 */
using System.IO;

internal sealed class BinaryStreamReader2
{
    #region fields
    private readonly BinaryReader reader;
    #endregion
    #region ctor
    [MarkerAttribute2(false)]
    public BinaryStreamReader2(Stream stream)
    {
        reader = new BinaryReader(stream);
    }
    #endregion
    #region properties
    /// <summary>
    /// The underlying stream of the reader
    /// </summary>
    [MarkerAttribute2(false)]
    public Stream BaseStream
    {
        get
        {
            return reader.BaseStream;
        }
    }
    #endregion
    #region methods
    public int ReadInt32Reversed()
    {
        return BitHelper.aenk(reader.ReadInt32());
    }
    public uint ReadUInt32Reversed()
    {
        return BitHelper.aenk(reader.ReadUInt32());
    }
    public short ReadInt16Reversed()
    {
        return BitHelper.aenk(reader.ReadInt16());
    }
    public ushort ReadUInt16Reversed()
    {
        return BitHelper.aenk(reader.ReadUInt16());
    }
    public long ReadInt64Reversed()
    {
        return BitHelper.aenk(reader.ReadInt64());
    }
    /// <summary>
    /// Treats the first byte as the most significant one, so bytes 01 02 03 give 3*1 + 2*256 +
    /// 1*65536 = 66051. The result is never negative because no sign is extended. With fewer than
    /// three bytes left the array comes back short, and buf[2] throws IndexOutOfRangeException.
    /// </summary>
    public int ReadInt24()
    {
        var buf = reader.ReadBytes(3);
        var result = 0;
        var multiplier = 1;
        for (var i = 2; i >= 0; --i)
        {
            result += (buf[i] * multiplier);
            multiplier <<= 8;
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
    /// <summary>
    /// Returns the number of bytes actually read, which can be less than count and is 0 at the end
    /// of the stream.
    /// </summary>
    public int ReadBuffer(byte[] buffer, int index, int count)
    {
        return reader.Read(buffer, index, count);
    }
    /// <summary>
    /// Each byte is cast straight to a char with no text decoding, so byte values 0 to 255 map to
    /// U+0000 to U+00FF.
    /// </summary>
    public char[] ReadChars(int count)
    {
        char[] chars = new char[count];
        for (int i = 0; i < chars.Length; i++)
        {
            chars[i] = (char)reader.ReadByte();
        }
        return chars;
    }
    #endregion
}
