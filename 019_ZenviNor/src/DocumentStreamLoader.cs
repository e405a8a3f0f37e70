/*
 * Wraps the stream in a BinaryReader, reads one entry through EntityReader6 into a new
 * HandleRecord built from the incoming key, replaces the caller's key with that record and reports
 * success.
 */
using System.IO;

internal sealed class DocumentStreamLoader : FrameReader
{

    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
    {
        HandleRecord record=(new HandleRecord(key));
        System.IO.BinaryReader binaryReader=(new System.IO.BinaryReader(stream));
        record.SetHandle((RecordState)new EntityReader6().ReadEntry(binaryReader));
        key = record;
        return true;
    }
}
