/*
 * Recognizes a stream by an eight-byte signature and reads the block that follows it.
 * IsValidHeader reads eight bytes from the current position and compares two big-endian Int32
 * values with fixed constants. ReadHeader then seeks to absolute byte 8, reads a big-endian
 * length, and wraps that many bytes in a SerializedTypeInfo.
 */
using System;
using System.IO;
using SelneNo;

[TagAttribute]
internal sealed class SignatureChecker : IStreamProbe
{
    public bool IsValidHeader(StreamContainer stream, int offset)
    {
        byte[] header = new byte[8];
        bool isValid;
        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            isValid = signature == 0x3842494D && 0x766D736B == key;
        }
        else
        {
            isValid = false;
        }

        return isValid;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int offset)
    {
        stream.Seek(8, SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        return new SerializedTypeInfo(ReadBlock(stream, length));
    }

    private static byte[] ReadBlock(StreamContainer stream, int length)
    {
        const int ChunkSize = 81920;
        // Example: a length of 200000 is read as 81920, 81920 and 36160 bytes; a short chunk ends
        // the loop, so the result may be shorter than length.
        if (length <= ChunkSize)
        {
            return PsdIoHelpers.ReadBytes(stream, length);
        }

        using (MemoryStream buffer = new MemoryStream())
        {
            int remaining = length;
            while (remaining > 0)
            {
                int requested = Math.Min(remaining, ChunkSize);
                byte[] chunk = PsdIoHelpers.ReadBytes(stream, requested);
                buffer.Write(chunk, 0, chunk.Length);
                if (chunk.Length < requested)
                {
                    break;
                }

                remaining -= chunk.Length;
            }

            return buffer.ToArray();
        }
    }
}
