/*
 * Parses an EmfInvertRgn body as a bounds rectangle, a 32-bit region data size, then that many
 * region bytes. The result replaces the record passed by reference.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class InvertRgnRecordReader : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var emfRecord = new EmfInvertRgn(record);
        emfRecord.Bounds = RectangleIO.ReadRectangle(reader);
        emfRecord.RgnDataSize = reader.ReadInt32();
        emfRecord.RgnData = reader.ReadBytes(GetReadableCount(reader, emfRecord.RgnDataSize));
        record = emfRecord;
        return true;
    }

    private static int GetReadableCount(BinaryReader reader, int count)
    {
        // A negative size is treated as invalid data. On seekable streams the count is cut to the
        // bytes left, so a size of 100 with 60 remaining reads 60.
        if (count < 0)
        {
            throw new InvalidDataException();
        }

        Stream stream = reader.BaseStream;
        if (stream.CanSeek)
        {
            long remaining = System.Math.Max(0L, stream.Length - stream.Position);
            if (count > remaining)
            {
                count = (int)remaining;
            }
        }

        return count;
    }
}
