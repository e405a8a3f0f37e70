/*
 * Converts the EMF+ FillPie record between its binary form and an EmfPlusFillPie object: brush id,
 * start angle, sweep angle, then a rectangle whose encoding depends on the record's Compressed
 * flag.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads and writes the EMF+ FillPie record.
/// </summary>
internal sealed class FillPieRecordCodec : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusFillPie fillPie = new EmfPlusFillPie(record);
        fillPie.BrushId = reader.ReadInt32();
        float startAngle = reader.ReadSingle();
        fillPie.SweepAngle = reader.ReadSingle();
        // The start angle is brought into 0 to 360: C# % keeps the sign, so -90 stays -90 and then
        // becomes 270, and 450 becomes 90. The sweep angle is stored as read.
        startAngle %= 360f;
        if (startAngle < 0f)
        {
            startAngle = 360f + startAngle;
        }
        fillPie.StartAngle = startAngle;
        // Compressed records hold an integer rectangle; the others hold a floating-point one.
        if (fillPie.Compressed)
        {
            fillPie.RectData = RectangleSerializer.ReadRectangle(reader);
        }
        else
        {
            fillPie.RectData = RectangleFSerializer2.ReadRectangleF(reader);
        }
        record = fillPie;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusFillPie fillPie = record as EmfPlusFillPie;
        writer.Write(fillPie.BrushId);
        // The normalized start angle is written, so an input of -90 comes back out as 270.
        writer.Write(fillPie.StartAngle);
        writer.Write(fillPie.SweepAngle);
        if (fillPie.Compressed)
        {
            RectangleSerializer.WriteRectangle(fillPie.RectData, writer);
        }
        else
        {
            RectangleFSerializer2.WriteRectangleF(fillPie.RectData, writer);
        }
    }
}
