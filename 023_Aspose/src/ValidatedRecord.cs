/*
 * Abstract base for records whose subclasses supply a checksum and value readers. Verify skips
 * four bytes and compares the next 32-bit integer with GetChecksum. VerifyAt rewinds, computes a
 * CRC and compares it with the stored integer.
 */
using System;

/// <summary>
/// Base for values read from chunks that carry a checksum.
/// </summary>
internal abstract class ValidatedRecord
{
    public abstract int GetChecksum();

    public abstract ChunkWriterBase ReadValue(ChunkReader reader, DecodeOptions3 options);

    protected abstract ChunkWriterBase ReadValueAt(ChunkReader reader, int length);

    public bool Verify(ChunkReader reader)
    {
        reader.Seek(4L, SeekMode.Current);
        return reader.ReadInt32() == GetChecksum();
    }

    protected static bool VerifyAt(ChunkReader reader, int length)
    {
        // Expects the reader just past the data. Length 13 rewinds 17 bytes so the CRC covers the
        // four bytes before the data too.
        reader.Seek(-length - 4, SeekMode.Current);
        int computed = Crc32.ComputeCrc(((ByteBuffer)reader).GetStream(), length + 4);
        int stored = reader.ReadInt32();
        return computed == stored;
    }

    protected static Exception ThrowInvalid()
    {
        throw new ChunkFormatException(ResourceCache.Lookup(596830756));
    }
}
