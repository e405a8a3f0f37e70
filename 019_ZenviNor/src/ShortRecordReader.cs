/*
 * Replaces the entry with an object record built from it. The record holds one 32-bit handle read
 * from the stream.
 */
using System.IO;

internal sealed class ShortRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey entry, Stream stream)
    {
        var objectRecord = new EmfObjectRecord(entry);
        var binaryReader = new BinaryReader(stream);
        objectRecord.SetHandle(binaryReader.ReadUInt32());
        entry = objectRecord;
        return true;
    }
}
