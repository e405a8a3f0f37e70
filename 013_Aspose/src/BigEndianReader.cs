/*
 * Reads primitive values from a stream stored most-significant byte first, wrapping a BinaryReader
 * created over the caller's stream. The multi-byte integer readers read little-endian through
 * BinaryReader and reorder the bytes with ValueEncoder.SwapBytes. Single and char values are
 * reordered by reversing a raw byte array before BitConverter decodes it. Byte, boolean and
 * raw-buffer reads pass straight through, so all calls share one stream position.
 */
using System;
using System.IO;

internal sealed class BigEndianReader
{
    private BinaryReader reader;
    /// <summary>
    /// The parameterless constructor is private, so every instance has a reader.
    /// </summary>
    private BigEndianReader() { }
    public BigEndianReader(Stream stream)
    {
        this.reader = new BinaryReader(stream);
    }
    public Stream GetStream()
    {
        return this.reader.BaseStream;
    }
    public int ReadBigEndianInt32()
    {
        return ValueEncoder.SwapBytes(this.reader.ReadInt32());
    }
    [CLSCompliant(false)]
    public uint ReadBigEndianUInt32()
    {
        return ValueEncoder.SwapBytes(this.reader.ReadUInt32());
    }
    public short ReadBigEndianInt16()
    {
        return ValueEncoder.SwapBytes(this.reader.ReadInt16());
    }
    [CLSCompliant(false)]
    public ushort ReadBigEndianUInt16()
    {
        return ValueEncoder.SwapBytes(this.reader.ReadUInt16());
    }
    public float ReadBigEndianSingle()
    {
        // ReadBytes returns fewer than 4 bytes at end of stream, and BitConverter then throws.
        byte[] bytes = this.ReadByteArray(4);
        Array.Reverse(bytes);
        return BitConverter.ToSingle(bytes, 0);
    }
    public bool ReadBoolean()
    {
        return this.reader.ReadBoolean();
    }
    public char ReadBigEndianChar()
    {
        byte[] bytes = this.ReadByteArray(2);
        Array.Reverse(bytes);
        return BitConverter.ToChar(bytes, 0);
    }
    public char[] ReadChars(int count)
    {
        // Decodes with the BinaryReader's encoding, unlike ReadAsciiChars, which takes exactly one
        // byte per char.
        return this.reader.ReadChars(count);
    }
    public byte ReadByteValue()
    {
        return this.reader.ReadByte();
    }
    public byte[] ReadByteArray(int count)
    {
        return this.reader.ReadBytes(count);
    }
    [CLSCompliant(false)]
    public sbyte ReadSByteValue()
    {
        return this.reader.ReadSByte();
    }
    public int ReadInto(byte[] buffer, int index, int count)
    {
        // Returns the count actually read, which can be less than count near the end of the
        // stream.
        return this.reader.Read(buffer, index, count);
    }
    public char[] ReadAsciiChars(int length)
    {
        char[] chars = new char[length];
        for (int i = 0; i < chars.Length; i++)
        {
            // Each byte 0–255 maps directly to the char of the same code, U+0000–U+00FF.
            chars[i] = (char)this.reader.ReadByte();
        }
        return chars;
    }
}
