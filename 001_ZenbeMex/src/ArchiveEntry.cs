/*
 * Parses one archive entry record from a binary stream. The record is an encoded path length, the
 * UTF-8 path bytes, and then three more encoded integers: a directory flag, an offset and a
 * length. Read is the only way to build an entry, using ReadVarInt for every number and
 * ReadExactly for the path, and the getters return the parsed values unchanged.
 */
using System;
using System.IO;
using System.Text;

internal sealed class ArchiveEntry
{
    private readonly string path;
    private readonly bool isDirectory;
    private readonly long offset;
    private readonly long length;

    private ArchiveEntry(string path, bool isDirectory, long offset, long length)
    {
        this.path = path;
        this.isDirectory = isDirectory;
        this.offset = offset;
        this.length = length;
    }

    internal static ArchiveEntry Read(BinaryReader reader)
    {
        long pathLength = ArchiveEntry.ReadVarInt(reader);
        if (pathLength > 2147483647L)
        {
            throw new InvalidOperationException("File path is too long");
        }

        byte[] pathBytes = ArchiveEntry.ReadExactly(reader, (int)pathLength);
        string entryPath = Encoding.UTF8.GetString(pathBytes).ToLowerInvariant();
        // The path has already been lowercased, and a leading "./" loses only its dot, so "./a/b"
        // becomes "/a/b".
        if (entryPath.StartsWith("./", StringComparison.Ordinal))
        {
            entryPath = entryPath.Substring(1);
        }

        // Only an encoded value of exactly 1 marks a directory; every other value means a file.
        bool entryIsDirectory = ArchiveEntry.ReadVarInt(reader) == 1L;
        long entryOffset = ArchiveEntry.ReadVarInt(reader);
        long entryLength = ArchiveEntry.ReadVarInt(reader);
        return new ArchiveEntry(entryPath, entryIsDirectory, entryOffset, entryLength);
    }

    internal string GetPath()
    {
        return this.path;
    }

    internal bool IsDirectory()
    {
        return this.isDirectory;
    }

    internal long GetOffset()
    {
        return this.offset;
    }

    internal long GetLength()
    {
        return this.length;
    }

    private static byte[] ReadExactly(BinaryReader reader, int count)
    {
        using (MemoryStream buffer = new MemoryStream())
        {
            // The buffer is capped at 81920 bytes, so large paths are gathered over several reads;
            // a count of zero skips the loop and returns an empty array.
            byte[] chunk = new byte[Math.Min(count, 81920)];
            int remaining = count;
            while (remaining > 0)
            {
                int read = reader.Read(chunk, 0, Math.Min(remaining, chunk.Length));
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }

                buffer.Write(chunk, 0, read);
                remaining -= read;
            }

            return buffer.ToArray();
        }
    }

    /// <summary>
    /// Reads a big-endian base-128 number: each byte that is negative as an sbyte (high bit set)
    /// adds its low seven bits, and the first non-negative byte ends the number. For example, bytes
    /// 0x81 0x00 give (1 &lt;&lt; 7) + 0 = 128.
    /// </summary>
    private static long ReadVarInt(BinaryReader reader)
    {
        long value = 0L;
        sbyte current = reader.ReadSByte();
        int count = 1;
        while (current < 0)
        {
            // At most eight continuation bytes are accepted, so a number is at most nine bytes
            // long and fits in 63 bits.
            if (count == 9)
            {
                throw new InvalidOperationException("File path is too long");
            }

            value <<= 7;
            value += current & 127;
            current = reader.ReadSByte();
            count++;
        }

        value = (value << 7) + current;
        return value;
    }
}
