/*
 * Reads and writes the EMF SetPixelV record as a point followed by an RGB color. ReadRecord swaps
 * the generic record for the typed one through the ref parameter and always reports success, and
 * WriteRecord emits the fields in the order they are read.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetPixelVHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState parser)
    {
        var emfSetPixelV = new EmfSetPixelV(record);
        emfSetPixelV.Pixel = PointIO.ReadPoint(reader);
        emfSetPixelV.Argb32Color = RgbColorSerializer.ReadRgb(reader);
        record = emfSetPixelV;

        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext cache)
    {
        var emfSetPixelV = record as EmfSetPixelV;
        PointIO.WritePoint(writer, emfSetPixelV.Pixel);
        RgbColorSerializer.WriteRgb(writer, emfSetPixelV.Argb32Color);
    }
}
