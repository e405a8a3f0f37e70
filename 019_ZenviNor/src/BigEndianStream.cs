/*
 * Reads and writes big-endian integers on top of StreamContainer, putting the most significant
 * byte first. The fixed-width reads throw a PngImageException when the stream ends before all
 * bytes arrive. ReadSignedLength and SeekToChunk each read an 8-byte header and decode one
 * four-byte field from it through ToInt32. SeekToChunk uses the header's first field as a length
 * to jump past the data that follows.
 */
using System;

using ZenviNor;

using ZenviNor.CadExceptions.ImageFormats;

internal sealed class BigEndianStream : StreamContainer
{
    public ushort ReadUInt16()
    {
        byte[] array = new byte[2];
        if (Read(array, 0, array.Length) < array.Length)
        {
            throw new PngImageException(ResourceStrings2.GetString(-923675689));
        }
        return (ushort)(((int)array[0] << 8) | (int)array[1]);
    }

    public int ReadInt32()
    {
        byte[] array = new byte[4];
        if (Read(array, 0, array.Length) < array.Length)
        {
            throw new PngImageException(ResourceStrings2.GetString(-923675689));
        }
        // The high byte is shifted into the sign bit, so a first byte of 0x80 or more gives a
        // negative result, e.g. bytes 80 00 00 01 give -2147483647.
        return (int)((int)array[0] << 24 | (int)array[1] << 16 | (int)array[2] << 8 | (int)array[3]);
    }

    public void WriteUInt16(ushort value)
    {
        byte[] array = new byte[2];
        array[0] = (byte)(value >> 8);
        array[1] = (byte)value;
        Write(array, 0, array.Length);
    }

    public void WriteUInt32(uint value)
    {
        byte[] array = new byte[4];
        array[0] = (byte)(value >> 24);
        array[1] = (byte)(value >> 16);
        array[2] = (byte)(value >> 8);
        array[3] = (byte)value;
        Write(array, 0, array.Length);
    }

    public int ReadSignedLength()
    {
        byte[] array = new byte[8];
        Read(array, 0, array.Length);
        // Decodes bytes 4 to 7 of the header; the first four bytes are read but not used.
        return ToInt32(array, 4);
    }

    public long SeekToChunk()
    {
        byte[] array = new byte[8];
        // A short read leaves the stream wherever that read stopped and returns that position
        // without seeking.
        if (Read(array) < array.Length)
        {
            return Position;
        }
        long start = Position;
        long length = Length;
        int num = ToInt32(array, 0);
        int num2 = 4;
        // The target is the position just after the header plus the length plus four more bytes,
        // e.g. position 16 and length 13 give 33; a negative length jumps to the end of the
        // stream.
        long value = (num >= 0) ? (start + (long)num + (long)num2) : length;
        return Seek(value, SeekOrigin.Begin);
    }

    private static int ToInt32(byte[] buffer, int offset)
    {
        int num = offset;
        if (num < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923675732));
        }
        byte[] bytes = buffer;
        // The offset must be non-negative and leave at least four bytes in the buffer, otherwise
        // ArgumentOutOfRangeException is thrown.
        if (bytes.Length - offset < 4)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923675732));
        }
        return (int)((int)buffer[offset] << 24 | (int)buffer[offset + 1] << 16 | (int)buffer[offset + 2] << 8 | (int)buffer[offset + 3]);
    }
}
