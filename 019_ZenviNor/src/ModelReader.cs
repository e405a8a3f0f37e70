/*
 * Reads a grid box key, then a uint32 stored as the id and used as the payload length, then that
 * many bytes. The record replaces the caller's key.
 */
using System.IO;

internal sealed class ModelReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        KeyedBlobRecord record = new KeyedBlobRecord(key);
        BinaryReader reader = new BinaryReader(stream);
        record.SetKey((GridBox)new QuadIntReader().ReadEntity(reader));
        record.SetId(reader.ReadUInt32());
        record.SetPayload(reader.ReadBytes((int)record.GetId()));
        key = record;
        return true;
    }
}
