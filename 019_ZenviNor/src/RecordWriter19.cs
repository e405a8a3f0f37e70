/*
 * Writes the common header and then the record's four indices in order. The record must be a
 * QuadKey2, or the cast throws.
 */
using System.IO;

sealed class RecordWriter19 :
    BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        WriteHeader(record, writer);
        var quad = (QuadKey2)record;
        writer.Write(quad.GetFirstIndex());
        writer.Write(quad.GetSecondIndex());
        writer.Write(quad.GetThirdIndex());
        writer.Write(quad.GetFourthIndex());
        return true;
    }
}
