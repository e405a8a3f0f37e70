/*
 * Writes the common header, then the key id, and the key data only when the id is nonzero.
 */
using BinaryWriter = System.IO.BinaryWriter;

internal sealed class LvkBinaryWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        WriteHeader(key, writer);
        CacheKey6 cacheKey = (CacheKey6)(object)key;
        writer.Write(cacheKey.GetKeyId());
        if (cacheKey.GetKeyId() > 0u)
            writer.Write(cacheKey.GetKeyData());
        return true;
    }
}
