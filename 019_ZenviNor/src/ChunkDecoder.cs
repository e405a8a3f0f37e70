using System.IO;

internal sealed class ChunkDecoder
{
    /// <summary>
    /// Returns the total byte count reported by imageData for the records read. Data shorter than 3
    /// bytes returns 0.
    /// </summary>
    public static int ReadChunks(IImageData imageData, byte[] data, int length, BinaryWriterBase writer, bool isBigEndian)
    {
        int recordSize = 0;
        if (data.Length < 3)
        {
            return 0;
        }

        if (length > data.Length)
        {
            length = data.Length;
        }

        BinaryStreamReader r = new BinaryStreamReader(new MemoryStream(data));
        // Each record is a one-byte type and a big-endian 16-bit size, so a record needs at least
        // three bytes left.
        for (int i = 0; i < length && i + 2 < length;)
        {
            int type = r.ReadByte();
            // Types above 5 stop parsing, and so do types 4 or 5 when fewer than 3 bytes remain.
            if (type > 3 && i + 3 > length || type > 5)
            {
                break;
            }

            i++;
            // Type 5 is passed on as compression mode 6.
            if (type == 5)
            {
                type = 6;
            }

            int size = r.ReadBigEndianInt16();
            i += 2;

            // cut down bytes if record size is more than bytes left (this is slightly cheating
            // but in some cases file could have been corrupt)
            if (type < 4 && i + size > length)
            {
                size = length - i;
            }

            var bytesReaded = imageData.WriteBytes(data, i, size, (CompressionMode2)type, isBigEndian);
            // A result of -1 from WriteBytes ends parsing, and the bytes counted so far are
            // returned.
            if (bytesReaded == -1)
            {
                break;
            }

            recordSize += bytesReaded;

            if (type < 4)
            {
                i += size;
                r.ReadBytes(size);
            }
        }
        return recordSize;
    }
}
