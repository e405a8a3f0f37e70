/*
 * Reads payloads stored as a four-byte length prefix followed by data, decoded with the key and
 * position given to the BlockDecoder base. ReadPayload decodes the header to learn the length and
 * reads the whole padded block from the stream. It then decodes that block and copies out the
 * length bytes that follow the prefix. UnpackPrefixed does the same for a block already held in
 * memory.
 */
using System;
using System.IO;

internal sealed class LengthPrefixedReader : BlockDecoder
{
    public LengthPrefixedReader(byte[] key, long position) : base(key, position)
    {
    }

    public byte[] ReadPayload(ReadableStream stream, IStreamInfo info)
    {
        byte[] header = new byte[4];
        ReadFully(stream, header, 0, header.Length);
        // A negative length is rejected. The padded size must also cover the length plus its four
        // prefix bytes; for example, a length of 10 needs a padded size of at least 14.
        int length = BlockDecoder.ReadInt32(Decode(header, false), 0);
        if (length < 0)
        {
            throw new InvalidDataException();
        }

        int paddedLength = BlockDecoder.GetPaddedLength(length);
        if ((long)paddedLength < (long)length + 4)
        {
            throw new InvalidDataException();
        }

        // The block begins with the header bytes already read, so only the remaining padded bytes
        // are taken from the stream.
        byte[] block = ReadBlock(stream, header, paddedLength);
        byte[] decoded = Decode(block, false);
        if (decoded == null || (long)decoded.Length < (long)length + 4)
        {
            throw new InvalidDataException();
        }

        byte[] result = new byte[length];
        Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }

    public byte[] UnpackPrefixed(byte[] data)
    {
        byte[] decoded = Decode(data, false);
        int length = BlockDecoder.ReadInt32(decoded, 0);
        if (length < 0 || (long)length + 4 > (long)decoded.Length)
        {
            throw new InvalidDataException();
        }

        byte[] result = new byte[length];
        Buffer.BlockCopy(decoded, 4, result, 0, length);
        return result;
    }

    /// <summary>
    /// Stops when size bytes have been gathered or the stream ends. A short stream throws
    /// InvalidDataException rather than returning a partial block.
    /// </summary>
    private static byte[] ReadBlock(ReadableStream stream, byte[] header, int size)
    {
        using (MemoryStream buffer = new MemoryStream())
        {
            buffer.Write(header, 0, header.Length);
            byte[] chunk = new byte[4096];
            int read;
            while (buffer.Length < size
                && (read = stream.Read(chunk, 0, (int)Math.Min(chunk.Length, size - buffer.Length))) > 0)
            {
                buffer.Write(chunk, 0, read);
            }

            if (buffer.Length != size)
            {
                throw new InvalidDataException();
            }

            return buffer.ToArray();
        }
    }

    /// <summary>
    /// Reads into the buffer until the stream returns zero bytes. A null count means the rest of
    /// the buffer from offset.
    /// </summary>
    private static void ReadFully(ReadableStream stream, byte[] buffer, int offset, int? count)
    {
        int remaining = count ?? buffer.Length - offset;
        int read;
        while ((read = stream.Read(buffer, offset, remaining)) > 0)
        {
            offset += read;
            remaining -= read;
        }
    }
}
