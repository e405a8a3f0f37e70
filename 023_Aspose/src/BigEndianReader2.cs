/*
 * Reads and writes big-endian integers on the ByteSource base stream. Each value is built from, or
 * split into, a small byte array one byte at a time, so the result does not depend on the
 * machine's byte order. ReadUInt16 and ReadInt32 throw EndOfStreamException on a short read, while
 * ReadLongOffset instead returns the current position. The private ToInt32 decodes four bytes at
 * any buffer offset and is shared by ReadSecondInt32 and ReadLongOffset.
 */
using System;
using System.IO;

internal sealed class BigEndianReader2 : ByteSource
{
    internal BigEndianReader2(Stream stream) : base(stream)
    {
    }
    internal BigEndianReader2(Stream stream, bool flag) : base(stream, flag)
    {
    }
    public ushort ReadUInt16()
    {
        byte[] buffer = new byte[2];
        if (((ByteSource)this).Read(buffer, 0, buffer.Length) < buffer.Length)
        {
            throw new EndOfStreamException(ResourceStrings.GetString(-1405872293));
        }
        // The first byte is the high one: bytes 0x12, 0x34 give 0x1234, which is 4660.
        return (ushort)(buffer[0] << 8 | buffer[1]);
    }
    public int ReadInt32()
    {
        byte[] buffer = new byte[4];
        if (((ByteSource)this).Read(buffer, 0, buffer.Length) < buffer.Length)
        {
            throw new EndOfStreamException(ResourceStrings.GetString(-1405872293));
        }
        // A first byte of 0x80 or more lands in the sign bit, so bytes 0xFF, 0xFF, 0xFF, 0xFE read
        // as -2.
        return (buffer[0] << 24 | buffer[1] << 16 | buffer[2] << 8 | buffer[3]);
    }
    public void WriteUInt16(ushort value)
    {
        byte[] buffer = new byte[2];
        buffer[0] = (byte)(value >> 8);
        buffer[1] = (byte)value;
        ((ByteSource)this).Write(buffer, 0, buffer.Length);
    }
    public void WriteUInt32(uint value)
    {
        byte[] buffer = new byte[4];
        buffer[0] = (byte)(value >> 24);
        buffer[1] = (byte)(value >> 16);
        buffer[2] = (byte)(value >> 8);
        buffer[3] = (byte)value;
        ((ByteSource)this).Write(buffer, 0, buffer.Length);
    }
    public int ReadSecondInt32()
    {
        // Consumes eight bytes and decodes only bytes 4 to 7 as the value.
        byte[] buffer = new byte[8];
        ((ByteSource)this).Read(buffer, 0, buffer.Length);
        return BigEndianReader2.ToInt32(buffer, 4);
    }
    public long ReadLongOffset()
    {
        byte[] buffer = new byte[8];
        // When fewer than eight bytes are read, no seek happens and the current position is
        // returned.
        if (((ByteSource)this).Read(buffer) < buffer.Length)
        {
            return ((ByteSource)this).GetPosition();
        }
        long position = ((ByteSource)this).GetPosition();
        long length = ((ByteSource)this).GetLength();
        int offset = BigEndianReader2.ToInt32(buffer, 0);
        int headerSize = 4;
        // A negative offset jumps to the end of the stream. Otherwise the target counts from the
        // position after the eight bytes, plus 4: position 108 with offset 20 seeks to 132.
        long target = ((offset < 0) ? length : (position + (long)offset + (long)headerSize));
        return ((ByteSource)this).Seek(target, SeekMode.Begin);
    }
    private static int ToInt32(byte[] buffer, int offset)
    {
        // Four bytes must remain from offset: with an 8-byte buffer, offset 4 passes and offset 5
        // throws.
        if (offset < 0 || buffer.Length - offset < 4)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405872258));
        }
        return (((int)buffer[offset] << 24) | ((int)buffer[offset + 1] << 16) | ((int)buffer[offset + 2] << 8) | (int)buffer[offset + 3]);
    }
}
