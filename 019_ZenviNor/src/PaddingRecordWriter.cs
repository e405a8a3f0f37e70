/*
 * Writes only the record header, then moves the stream position forward by revision minus 8 bytes
 * without writing them; a revision of 20 skips 12 bytes.
 */
using System.IO;

internal sealed class PaddingRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter bw)
    {
        BinaryPayloadWriter.WriteHeader(record, bw);
        int num3 = record.GetRevision() - 8;
        bw.BaseStream.Position += num3;
        return true;
    }
}
