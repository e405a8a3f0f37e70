/*
 * Casts the record to QuadRecord and writes its four values, first to fourth, through the caller's
 * BinaryWriter.
 */
using System.IO;


internal sealed class QuadRecordSerializer : RecordWriterBase2
{
    internal override void WriteTo(Record3 record, BinaryWriter writer)
    {
        QuadRecord quadRecord = (QuadRecord)record;

        writer.Write(quadRecord.First());
        writer.Write(quadRecord.Second());
        writer.Write(quadRecord.Third());
        writer.Write(quadRecord.Fourth());
    }
}
