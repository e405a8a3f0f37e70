/*
 * Writes the shared header, then casts the key to CacheKey5. It writes the target as a 32-bit
 * value holding its low 16 bits, then both hash parts, then the name as UTF-16 bytes with no
 * length prefix, then the key data. It always returns true.
 */
using System.IO;
using System.Text;

/// <summary>
/// Writes a cache key record to a binary stream.
/// </summary>
internal sealed class TextEntityWriter4 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        CacheKey5 cacheKey = (CacheKey5)key;
        writer.Write((uint)(ushort)cacheKey.GetTarget());
        writer.Write(cacheKey.GetHashHigh());
        writer.Write(cacheKey.GetHashLow());
        byte[] nameBytes = Encoding.Unicode.GetBytes(cacheKey.GetKeyName());
        writer.Write(nameBytes);
        writer.Write(cacheKey.GetKeyData());
        return true;
    }
}
