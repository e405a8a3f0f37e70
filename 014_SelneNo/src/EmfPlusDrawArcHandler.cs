/*
 * Decodes and encodes the body of an EMF+ DrawArc record: the start and sweep angles as 32-bit
 * floats, then the bounding rectangle. Reading replaces the generic record passed by reference
 * with the typed DrawArc record.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawArcHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusDrawArc emfPlusDrawArc = new EmfPlusDrawArc(record);
        emfPlusDrawArc.StartAngle = reader.ReadSingle();
        emfPlusDrawArc.SweepAngle = reader.ReadSingle();

        // RectFloat selects RectangleSerializer when set and RectangleFSerializer2 otherwise;
        // WriteRecord makes the same choice, so both directions agree on the layout.
        RectangleF rectangleF = emfPlusDrawArc.RectFloat
            ? RectangleSerializer.ReadRectangle(reader)
            : RectangleFSerializer2.ReadRectangleF(reader);

        emfPlusDrawArc.RectangleData = rectangleF;
        record = emfPlusDrawArc;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusDrawArc emfPlusDrawArc = record as EmfPlusDrawArc;
        writer.Write(emfPlusDrawArc.StartAngle);
        writer.Write(emfPlusDrawArc.SweepAngle);

        if (emfPlusDrawArc.RectFloat)
            RectangleSerializer.WriteRectangle(emfPlusDrawArc.RectangleData, writer);
        else
            RectangleFSerializer2.WriteRectangleF(emfPlusDrawArc.RectangleData, writer);
    }
}
