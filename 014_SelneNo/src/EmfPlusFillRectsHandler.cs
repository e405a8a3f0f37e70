/*
 * Reads and writes an EmfPlusFillRects body: a brush id, a rectangle count, then that many
 * rectangles. The rectangles are Int16 values when Compressed is set and floats otherwise.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusFillRectsHandler : EmfPlusRecordSerializer
{
    public EmfPlusFillRectsHandler()
    {
    }

    public override bool TryRead(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState ownerImage)
    {
        var lameRecord = new EmfPlusFillRects(record)
            {
                BrushId = reader.ReadInt32(),
            };
        var count = reader.ReadInt32();
        // Four 16-bit values take 8 bytes and four 32-bit floats take 16. This size bounds the
        // count.
        var rectSize = lameRecord.Compressed ? 8 : 16;
        var stream = reader.BaseStream;
        // Rejects a negative count. On a seekable stream it also rejects a count larger than the
        // remaining bytes allow; for example, 100 bytes left at 16 per rectangle allows at most 6.
        if (count < 0 || (stream.CanSeek && count > (stream.Length - stream.Position) / rectSize))
        {
            throw new System.IO.InvalidDataException();
        }

        if (lameRecord.Compressed)
        {
            lameRecord.RectData = Int16RectangleIO.ReadRectangles(count, reader);
        }
        else
        {
            lameRecord.RectData = RectangleFIo.ReadRectangleFArray(count, reader);
        }

        // The caller's record is replaced by the new EmfPlusFillRects built from it, which is why
        // it is passed by ref.
        record = lameRecord;
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext ownerImage)
    {
        var lameRecord = record as EmfPlusFillRects;
        writer.Write(lameRecord.BrushId);
        // The count written comes from RectData.Length, so it matches the rectangles written after
        // it.
        writer.Write(lameRecord.RectData.Length);
        if (lameRecord.Compressed)
        {
            Int16RectangleIO.WriteRectangles(lameRecord.RectData, writer);
        }
        else
        {
            RectangleFIo.WriteRectangleFArray(lameRecord.RectData, writer);
        }
    }
}
