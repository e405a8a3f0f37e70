/*
 * Writes integers in big-endian byte order. BinaryWriter itself writes little-endian, so each
 * value's bytes are reversed through BitUtilities first. Bytes and byte ranges pass through
 * unchanged.
 */
using System;
using System.IO;

internal sealed class BinaryStreamWriter
{
    private readonly BinaryWriter _bw;

    public BinaryStreamWriter(Stream stream)
    {
        this._bw = new BinaryWriter(stream);
    }

    public Stream GetBaseStream()
    {
        return this._bw.BaseStream;
    }

    public void WriteInt32(int value)
    {
        this._bw.Write(BitUtilities.ReverseInt32Bytes(value));
    }

    [CLSCompliant(false)]
    public void WriteUInt32(uint value)
    {
        this._bw.Write((int)BitUtilities.ReverseUInt32Bytes(value));
    }

    [CLSCompliant(false)]
    public void WriteUInt16(ushort value)
    {
        this._bw.Write((ushort)BitUtilities.ReverseUInt16Bytes(value));
    }

    /// <summary>
    /// The short cast keeps only the low 16 bits, so 0x12345 is written as the bytes 23 45.
    /// </summary>
    public void WriteInt16(int value)
    {
        this._bw.Write(BitUtilities.ReverseInt16Bytes((short)value));
    }

    public void WriteByte(byte value)
    {
        this._bw.Write(value);
    }

    public void WriteBytes(byte[] bytes, int offset, int count)
    {
        this._bw.Write(bytes, offset, count);
    }

    public void Flush()
    {
        this._bw.Flush();
    }
}
