/*
 * Decodes blocks with the base Apply and strips a leading 4-byte Int32 length to return just the
 * payload. ReadPacket works on a stream: it reads and decodes the first 4 bytes to learn the
 * length, sizes the full block with PaddedLength, reads the rest and decodes the whole block.
 * Unwrap does the same for a block already in memory. Both end by checking the length against the
 * decoded buffer and copying out the payload.
 */
using System;
using System.IO;

/// <summary>
/// Reads blocks whose decoded content starts with the length of the payload.
/// </summary>
internal sealed class PrefixedBlockReader : LayeredCipher
{
    public PrefixedBlockReader(byte[] data, long uncompressedDataSize)
        : base(data, uncompressedDataSize)
    {
    }

    public byte[] ReadPacket(ByteStream file, PacketHeader record)
    {
        var intBuffer = new byte[4];

        ReadToEnd(file, intBuffer);

        var uncompressedDataSize = LayeredCipher.ReadInt32(Apply(intBuffer, false), 0);
        if (uncompressedDataSize < 0)
        {
            throw new InvalidDataException("Invalid block length.");
        }

        var compressedDataSize = LayeredCipher.PaddedLength(uncompressedDataSize);
        // The whole block must cover the 4 bytes already read, or the remaining count passed below
        // would be negative.
        if (compressedDataSize < intBuffer.Length)
        {
            throw new InvalidDataException("Invalid block length.");
        }

        var compressedData = new byte[compressedDataSize];
        Buffer.BlockCopy(intBuffer, 0, compressedData, 0, intBuffer.Length);

        ReadToEnd(file, compressedData, 4, compressedDataSize - 4);

        var decompressedData = Apply(compressedData, false);
        // The payload must fit after the prefix: a length of 10 needs at least 14 decoded bytes,
        // copied starting at offset 4.
        CheckPayloadLength(decompressedData, uncompressedDataSize);

        var data = new byte[uncompressedDataSize];
        Buffer.BlockCopy(decompressedData, 4, data, 0, uncompressedDataSize);

        return data;
    }

    public byte[] Unwrap(byte[] src)
    {
        var decompressedData = Apply(src, false);

        if (decompressedData == null || decompressedData.Length < 4)
        {
            throw new InvalidDataException("Invalid block length.");
        }

        var uncompressedDataSize = LayeredCipher.ReadInt32(decompressedData, 0);
        CheckPayloadLength(decompressedData, uncompressedDataSize);
        var data = new byte[uncompressedDataSize];

        Buffer.BlockCopy(decompressedData, 4, data, 0, uncompressedDataSize);

        return data;
    }

    private static void CheckPayloadLength(byte[] decoded, int length)
    {
        if (decoded == null || length < 0 || decoded.Length < 4 || length > decoded.Length - 4)
        {
            throw new InvalidDataException("Invalid block length.");
        }
    }

    private static void ReadToEnd(ByteStream file, byte[] buffer, int offset = 0, int? count = null)
    {
        var length = count ?? buffer.Length - offset;
        int readBytes;
        // Read may return fewer bytes than asked, so reading repeats until the count is met or the
        // stream reports no more data.
        while ((readBytes = file.Read(buffer, offset, length)) > 0)
        {
            offset += readBytes;
            length -= readBytes;
        }
        if (length > 0)
        {
            throw new EndOfStreamException("Stream ended before the block was complete.");
        }
    }
}
