/*
 * Casts the record to BlobData and writes the value its d() returns to the writer.
 */
using System.IO;

internal sealed class AueSerializer : RecordWriterBase
{
    internal override void WriteValue(Record3 record, BinaryWriter writer)
    {
        BlobData blobData = (BlobData)record;
        writer.Write(blobData.d());
    }
}
