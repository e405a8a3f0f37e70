/*
 * Reads and writes the body of a DrawImage record in this order: image-attributes id, source unit,
 * source rectangle, then the destination rectangle.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class DrawImageRecordHandler : EmfPlusRecordSerializer
{
    public override bool TryReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfPlusDrawImage record2 = new EmfPlusDrawImage(record);

        record2.ImageAttributesId = reader.ReadInt32();
        record2.SrcUnit = (EmfPlusUnitType)reader.ReadInt32();
        record2.SrcRect = RectangleFIo.ReadRectangleF(reader);

        // Compressed records store the destination as a 16-bit integer rectangle and others as a
        // float rectangle. InitializeWrite must take the same branch so both sides agree on the
        // layout.
        if (record2.Compressed)
        {
            record2.RectData = Int16RectangleIO.ReadRectangle(reader);
        }
        else
        {
            record2.RectData = RectangleFIo.ReadRectangleF(reader);
        }

        // The caller's record is replaced through the ref parameter with the typed subclass.
        record = record2;

        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
        EmfPlusDrawImage record2 = record as EmfPlusDrawImage;
        writer.Write(record2.ImageAttributesId);
        writer.Write((int)record2.SrcUnit);
        RectangleFIo.WriteRectangleF(record2.SrcRect, writer);

        if (record2.Compressed)
        {
            Int16RectangleIO.WriteRectangle(record2.RectData, writer);
        }
        else
        {
            RectangleFIo.WriteRectangleF(record2.RectData, writer);
        }
    }
}
