/*
 * Reads a poly-draw record in this order: a bounds rectangle, an Int32 count, then that many
 * points and that many point types. The filled EmfPolyDraw replaces the caller's record through
 * the ref parameter.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyDrawReader : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPolyDraw polyDraw = new EmfPolyDraw(record);
        polyDraw.Bounds = RectangleIO.ReadRectangle(reader);
        int count = reader.ReadInt32();
        // The count is checked against the bytes left only when the stream can seek; otherwise
        // only negative counts are rejected.
        if (count < 0 || (reader.BaseStream.CanSeek && count > reader.BaseStream.Length - reader.BaseStream.Position))
        {
            throw new InvalidDataException("Invalid point count in poly-draw record.");
        }

        polyDraw.APoints = PointSerializer.ReadPoints(count, reader);
        polyDraw.AbTypes = EmfPolyDraw16Handler.ReadPointTypes(count, reader);
        record = polyDraw;
        return true;
    }
}
