/*
 * Reads as many raw bytes as the record's GetFlags5 value gives, stores them in a
 * BinaryPayloadHolder and hands that back as the record.
 */
using System.IO;

internal sealed class BlobRecordReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        BinaryPayloadHolder holder = new BinaryPayloadHolder(record);
        holder.SetPayload(reader.ReadBytes((int)holder.GetFlags5()));
        record = holder;
        return true;
    }
}
