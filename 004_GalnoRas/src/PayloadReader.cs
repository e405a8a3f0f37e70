using System;
using System.IO;

internal sealed class PayloadReader : LayeredCipher
{
    /// <summary>
    /// Reads a length-prefixed payload from the stream and decodes it.
    /// </summary>
    public byte[] ReadPayload(DataStream stream, MessageBase message)
    {
        // The 4-byte header is transformed on its own to get the length. It is then transformed
        // again as part of the full block.
        byte[] header = new byte[4];
        ReadFully(stream, header, 0, header.Length);
        int length = ReadInt32(Transform(header, false), 0);
        if (length < 0)
        {
            throw new InvalidDataException("Invalid payload length.");
        }

        int paddedLength = PaddedLength(length);
        // The long cast keeps length + 4 from overflowing. A length of 10 needs a padded size of
        // at least 14.
        if (paddedLength < (long)length + 4)
        {
            throw new InvalidDataException("Invalid payload length.");
        }

        int remaining = paddedLength - 4;
        byte[] block = new byte[paddedLength];
        ReadFully(stream, block, 4, remaining);
        // The header is put back in front so the whole block is transformed as one unit.
        Buffer.BlockCopy(header, 0, block, 0, 4);

        byte[] decoded = Transform(block, false);
        // After the 4-byte prefix, the decoded data must still cover the full payload.
        if (decoded.Length - 4 < length)
        {
            throw new InvalidDataException("Invalid payload length.");
        }

        byte[] result = new byte[length];
        Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }

    /// <summary>
    /// Decodes a length-prefixed payload.
    /// </summary>
    public byte[] ReadPayload(byte[] data)
    {
        byte[] decoded = Transform(data, false);
        int length = ReadInt32(decoded, 0);
        if (length < 0 || decoded.Length - 4 < length)
        {
            throw new InvalidDataException("Invalid payload length.");
        }

        byte[] result = new byte[length];
        Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }

    private static void ReadFully(DataStream stream, byte[] buffer, int offset, int? count)
    {
        // A null count means filling the buffer from offset to its end.
        int toRead = count.HasValue ? count.GetValueOrDefault() : buffer.Length - offset;
        int read;
        // The loop stops at end of stream; a short stream raises an error.
        while ((read = stream.__n72e4cea2babced3e3f98f6c5(buffer, offset, toRead)) > 0)
        {
            offset += read;
            toRead -= read;
        }
        if (toRead > 0)
        {
            throw new EndOfStreamException("Stream ended before the payload was complete.");
        }
    }
}
