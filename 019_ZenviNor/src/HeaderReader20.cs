/*
 * Reads one frame with BinaryReader. The frame holds a 32-bit target code, then two 32-bit values
 * stored as HashHigh and HashLow, then a UTF-16 name and a raw key-data block whose lengths are
 * those two values. The caller's record is replaced only when both blocks are read.
 */
using System.IO;
using System.Text;

internal sealed class HeaderReader20 : FrameReader
{
    internal override bool TryReadFrame(
      ref FileCacheKey record,
      Stream stream)
    {
        CacheKey5 cacheKey = new CacheKey5(record);
        BinaryReader binaryReader = new BinaryReader(stream);
        // Four bytes are consumed, but only the low 16 bits survive the ushort cast.
        cacheKey.SetTarget((EntityCodeKind)(ushort)binaryReader.ReadUInt32());
        cacheKey.SetHashHigh(binaryReader.ReadUInt32());
        cacheKey.SetHashLow(binaryReader.ReadUInt32());
        byte[] bytes;
        if (!TryReadBlock(binaryReader, (long)cacheKey.GetHashHigh(), out bytes))
            return false;
        cacheKey.SetKeyName(Encoding.Unicode.GetString(bytes));
        byte[] keyData;
        if (!TryReadBlock(binaryReader, (long)cacheKey.GetHashLow(), out keyData))
            return false;
        cacheKey.SetKeyData(keyData);
        record = (FileCacheKey)cacheKey;
        return true;
    }

    private static bool TryReadBlock(BinaryReader reader, long length, out byte[] bytes)
    {
        bytes = null;
        // A value cast from uint is never negative, but one above int.MaxValue cannot fit the int
        // count that ReadBytes takes, so the frame fails.
        if (length < 0L || length > int.MaxValue)
            return false;
        Stream stream = reader.BaseStream;
        if (stream.CanSeek)
        {
            // On seekable streams the length is clamped to the bytes left, so a truncated stream
            // gives a short block instead of failure.
            long remaining = System.Math.Max(0L, stream.Length - stream.Position);
            if (length > remaining)
                length = remaining;
        }
        bytes = reader.ReadBytes((int)length);
        return true;
    }
}
