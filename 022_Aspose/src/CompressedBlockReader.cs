/*
 * Reads length-prefixed blocks and decodes them with the inherited LayeredCipher transform. A
 * 4-byte prefix holds the payload length. The block is padded to a size computed by the base
 * class, and only the payload after the prefix is returned.
 */
using System;
using System.IO;

internal sealed class CompressedBlockReader : LayeredCipher
{
    public CompressedBlockReader(byte[] key, long seed) : base(key, seed)
    {
    }

    public byte[] ReadBlock(PositionalStreamBase stream, BlockReadOptions options)
    {
        byte[] header = new byte[4];
        ReadFully(stream, header, 0, header.Length);
        // Only the 4 header bytes are transformed here, to learn the length before the rest of the
        // block is read.
        int length = LayeredCipher.ReadInt32(Transform(header, false), 0);
        // The upper limit leaves room for the aligned size to be computed without passing
        // int.MaxValue.
        if (length < 0 || length > int.MaxValue - 64)
        {
            throw new InvalidDataException("Block length is out of range.");
        }
        int alignedSize = LayeredCipher.AlignedSizeWithHeader(length);
        // The aligned size must cover the prefix plus the payload, or the copy below would run
        // past the decoded data.
        if (alignedSize < 4 || alignedSize - 4 < length)
        {
            throw new InvalidDataException("Block length is out of range.");
        }
        int remaining = alignedSize - 4;
        byte[] block = new byte[alignedSize];
        ReadFully(stream, block, 4, remaining);
        // The raw header bytes, not their decoded form, are put back, so the whole block is
        // transformed from its start.
        Buffer.BlockCopy(header, 0, block, 0, 4);
        byte[] decoded = Transform(block, false);
        byte[] payload = new byte[length];
        Buffer.BlockCopy(decoded, 4, payload, 0, length);
        return payload;
    }

    /// <summary>
    /// Works on an already buffered block: the length read after decoding must fit in what follows
    /// the prefix.
    /// </summary>
    public byte[] ExtractPayload(byte[] data)
    {
        byte[] decoded = Transform(data, false);
        int length = LayeredCipher.ReadInt32(decoded, 0);
        if (length < 0 || length > decoded.Length - 4)
        {
            throw new InvalidDataException("Block length is out of range.");
        }
        byte[] payload = new byte[length];
        Buffer.BlockCopy(decoded, 4, payload, 0, length);
        return payload;
    }

    private static void ReadFully(PositionalStreamBase stream, byte[] buffer, int offset, int? count)
    {
        // A null count means fill the buffer from the offset to its end.
        int remaining = count.HasValue ? count.Value : buffer.Length - offset;
        int read;
        // Loops until the count is read or the stream ends; a short stream raises an error.
        while ((read = stream.Read(buffer, offset, remaining)) > 0)
        {
            offset += read;
            remaining -= read;
        }
        if (remaining > 0)
        {
            throw new EndOfStreamException("Stream ended before the block was complete.");
        }
    }
}
