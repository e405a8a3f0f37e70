/*
 * Reads an element count, a byte offset, three pens and the remaining raw bytes, and replaces the
 * passed record only on success.
 */
using System.IO;

internal sealed class RecordReader22 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader @in)
    {
        var wmfActualRectangleRecord = new MeshBufferData(record);
        wmfActualRectangleRecord.SetElementCount(@in.ReadUInt32());

        // Rejects counts above GetFlags5() or below the 32 fixed bytes. Example: a count of 40
        // leaves 8 raw bytes.
        if (wmfActualRectangleRecord.GetElementCount() > wmfActualRectangleRecord.GetFlags5())
            return false;

        if (wmfActualRectangleRecord.GetElementCount() < 4 + 4 + 24)
            return false;

        wmfActualRectangleRecord.SetByteOffset(@in.ReadUInt32());
        wmfActualRectangleRecord.SetAttributes(RecordArrayReader.ReadPenArray(3, @in));
        wmfActualRectangleRecord.SetRawData(@in.ReadBytes((int)wmfActualRectangleRecord.GetElementCount() - 4 - 4 - 24));

        record = wmfActualRectangleRecord;
        return true;
    }
}
