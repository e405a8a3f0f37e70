/*
 * Reads and writes the body of an EMF+ DrawImage record: image attributes id, source unit, source
 * rectangle, then RectData, whose encoding follows the record's Compressed flag. The writer emits
 * the same fields in the same order, so written bodies read back with the same layout.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawImageCodec : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var record1 = new EmfPlusDrawImage(record);
        record1.ImageAttributesId = reader.ReadInt32();
        record1.SrcUnit = (EmfPlusUnitType)reader.ReadInt32();
        record1.SrcRect = RectangleFSerializer2.ReadRectangleF(reader);

        // Reading and writing must branch on the same flag, or RectData is read in the wrong
        // width.
        if (record1.Compressed)
        {
            record1.RectData = RectangleSerializer.ReadRectangle(reader);
        }
        else
        {
            record1.RectData = RectangleFSerializer2.ReadRectangleF(reader);
        }

        // The ref parameter is swapped for the typed record, so the caller receives the
        // EmfPlusDrawImage.
        record = record1;
        return true;
    }
    public override void WriteRecord(EmfPlusRecord objectToSerialize, BinaryWriter writer, ConfigHolder context)
    {
        // Callers must pass an EmfPlusDrawImage; any other type gives null here, and the next line
        // throws.
        var record = objectToSerialize as EmfPlusDrawImage;
        writer.Write(record.ImageAttributesId);
        writer.Write((int)record.SrcUnit);
        RectangleFSerializer2.WriteRectangleF(record.SrcRect, writer);
        if (record.Compressed)
        {
            RectangleSerializer.WriteRectangle(record.RectData, writer);
        }
        else
        {
            RectangleFSerializer2.WriteRectangleF(record.RectData, writer);
        }
    }
}
