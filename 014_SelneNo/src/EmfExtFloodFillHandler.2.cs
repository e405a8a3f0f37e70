/*
 * Reads and writes the body of the EMF extended flood-fill record: a start point, an RGB color and
 * a 32-bit fill mode, in that order.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Consts;

internal sealed class EmfExtFloodFillHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState ctx)
    {
        EmfExtFloodFill emfExtFloodFill = new EmfExtFloodFill(record);
        emfExtFloodFill.Start = PointIO.ReadPoint(reader);
        emfExtFloodFill.Argb32Color = RgbColorSerializer.ReadRgb(reader);
        emfExtFloodFill.FloodFillMode = (EmfFloodFill)reader.ReadInt32();
        // ReadRecord swaps the generic record passed by ref for the typed one and always returns
        // true.
        record = emfExtFloodFill;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
        // The write order mirrors ReadRecord, so a record read here is written back in the same
        // layout.
        EmfExtFloodFill emfExtFloodFill = record as EmfExtFloodFill;
        PointIO.WritePoint(writer, emfExtFloodFill.Start);
        RgbColorSerializer.WriteRgb(writer, emfExtFloodFill.Argb32Color);
        writer.Write((Int32)emfExtFloodFill.FloodFillMode);
    }
}
