/*
 * Holds a byte payload that is serialized as a 4-byte big-endian length followed by the bytes. The
 * payload is never null: it starts empty, and SetPayload maps null to an empty array.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Configuration(FormatKind.Binary)]
internal sealed class PsdDataBlock
{
    [Serialized]
    private byte[] data = new byte[0];

    [DefaultConstructor]
    public PsdDataBlock()
    {
    }

    public byte[] GetPayload()
    {
        return this.data;
    }

    public void SetPayload(byte[] value)
    {
        if (value != null)
        {
            this.data = value;
            return;
        }

        this.data = new byte[0];
    }

    public static PsdDataBlock ReadBlock(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522748211));
        }

        PsdDataBlock block = new PsdDataBlock();
        byte[] buffer = new byte[4];
        if (stream.Read(buffer) != buffer.Length)
        {
            throw new PsdImageException(StringTable.GetString(1522748196));
        }

        int length = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
        // Negative lengths are rejected, and so are lengths past the remaining bytes on seekable
        // streams, before the buffer is allocated.
        if (length < 0 || (stream.Stream.CanSeek && length > stream.Stream.Length - stream.Stream.Position))
        {
            throw new PsdImageException(StringTable.GetString(1522748196));
        }

        buffer = new byte[length];
        // A short read throws rather than returning a partial block.
        if (stream.Read(buffer) != buffer.Length)
        {
            throw new PsdImageException(StringTable.GetString(1522748196));
        }

        block.data = buffer;
        return block;
    }

    public void WriteBlock(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522748395));
        }

        // The length prefix is taken from the current payload, so ReadBlock can read the output
        // back.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.data.Length));
        stream.Write(this.data);
    }
}
