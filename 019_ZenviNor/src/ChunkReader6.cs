/*
 * Reads a 12-byte header of three little-endian uint32 values (tag, offset, length), then reads a
 * payload of offset plus length bytes. The key is replaced by the new entry, and the method always
 * returns true.
 */
using System;
using System.IO;

internal sealed class ChunkReader6 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        var entry = new RecordEntry(key);
        var reader = new BinaryReader(stream);

        entry.SetTag(reader.ReadUInt32());
        entry.SetOffset(reader.ReadUInt32());
        entry.SetLength(reader.ReadUInt32());

        // The sum is computed in long so that two large uint32 values cannot overflow. On seekable
        // streams it is clamped to the bytes remaining.
        long size = (long)entry.GetOffset() + entry.GetLength();

        if (size > 0L)
        {
            if (stream.CanSeek)
            {
                size = Math.Min(size, Math.Max(0L, stream.Length - stream.Position));
            }

            if (size > int.MaxValue)
            {
                throw new InvalidDataException();
            }

            entry.SetData(reader.ReadBytes((int)size));
        }

        key = entry;
        return true;
    }
}
