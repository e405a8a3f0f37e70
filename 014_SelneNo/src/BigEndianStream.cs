/*
 * Reads and writes big-endian 16- and 32-bit integers over the wrapped stream, and moves past
 * length-prefixed chunks. Each value is assembled from or split into bytes with the most
 * significant byte first, whatever the machine's byte order. The public reads throw
 * PngImageException when fewer bytes come back than the value needs. SkipChunk and
 * ReadChunkHeaderInt work on an eight-byte header whose length field is decoded by the private
 * ReadInt32 overload.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class BigEndianStream : SelneNo.StreamContainer
{
    internal BigEndianStream(global::System.IO.Stream stream)
        : base(stream)
    {
    }

    internal BigEndianStream(global::System.IO.Stream stream, bool disposeStream)
        : base(stream, disposeStream)
    {
    }

    public ushort ReadUInt16()
    {
        var buffer = new byte[2];
        if (this.Read(buffer, 0, buffer.Length) < buffer.Length)
        {
            throw new global::SelneNo.CoreExceptions.ImageFormats.PngImageException(
                global::StringTable.GetString(1522715869));
        }

        // For example, bytes 0x01 0x02 give 0x0102 = 258.
        return (ushort)((((ushort)buffer[0]) << 8) | buffer[1]);
    }

    public int ReadInt32()
    {
        var buffer = new byte[4];
        if (this.Read(buffer, 0, buffer.Length) < buffer.Length)
        {
            throw new global::SelneNo.CoreExceptions.ImageFormats.PngImageException(
                global::StringTable.GetString(1522715869));
        }

        // A first byte of 0x80 or more makes the result negative, because the shift lands in the
        // int's sign bit.
        return (buffer[0] << 24) | (buffer[1] << 16) | (buffer[2] << 8) | buffer[3];
    }

    public void WriteUInt16(ushort value)
    {
        var buffer = new byte[2];
        buffer[0] = (byte)(value >> 8);
        buffer[1] = (byte)value;
        this.Write(buffer, 0, buffer.Length);
    }

    public void WriteUInt32(uint value)
    {
        var buffer = new byte[4];
        buffer[0] = (byte)(value >> 24);
        buffer[1] = (byte)(value >> 16);
        buffer[2] = (byte)(value >> 8);
        buffer[3] = (byte)value;
        this.Write(buffer, 0, buffer.Length);
    }

    public int ReadChunkHeaderInt()
    {
        var result = new byte[8];
        // The count returned by Read is not checked here, so a short read leaves trailing zero
        // bytes in the buffer.
        this.Read(result, 0, result.Length);
        // Returns the second four bytes of the header.
        return ReadInt32(result, 4);
    }

    public long SkipChunk()
    {
        var buffer = new byte[8];
        if (this.Read(buffer) < buffer.Length)
        {
            // With fewer than eight bytes left, nothing is skipped and the current position is
            // returned.
            return this.Position;
        }

        // Position is now just past the eight-byte header.
        long pos = this.Position;
        long size = this.Length;

        int chunkLen = ReadInt32(buffer, 0);
        int lengthSize = 4;
        long chunkEnd;
        if (chunkLen < 0)
        {
            chunkEnd = size;
        }
        else
        {
            // Past the header, the chunk's data plus four more bytes are skipped; a length of 13
            // read at position 0 gives 8 + 13 + 4 = 25.
            chunkEnd = pos + chunkLen + lengthSize;
        }

        return this.Seek(chunkEnd, global::SelneNo.SeekOrigin.Begin);
    }

    /// <summary>
    /// Decodes four bytes at offset, most significant first, after checking that all four lie
    /// inside the array.
    /// </summary>
    private static int ReadInt32(byte[] bytes, int offset)
    {
        if (offset < 0 || bytes.Length - offset < 4)
        {
            throw new global::System.ArgumentOutOfRangeException(global::StringTable.GetString(1522715830));
        }

        return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | (bytes[offset + 3]);
    }
}
