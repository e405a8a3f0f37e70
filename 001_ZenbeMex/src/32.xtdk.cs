/*
 * Reads a record described by a SprmCode, a SprmType and an int from a BinaryReader, and returns a
 * bool.
 */
using System.IO.Compression;

internal interface IRecordReader
{
    bool ReadRecord(SprmCode value, SprmType value1, int value2, System.IO.BinaryReader value3);
}
