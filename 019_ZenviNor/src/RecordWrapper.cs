/*
 * Replaces the incoming record with a WrappedRecord around it and reads nothing from the stream.
 */
using System.IO;
sealed class RecordWrapper :
    FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        record = new WrappedRecord(record);
        return true;
    }
}
