/*
 * Reads and writes an EMF+ DrawPie record. The record holds two single-precision angles, start
 * first and then sweep, followed by the bounding rectangle. The rectangle is stored as 16-bit
 * integers when the record is compressed and as floats otherwise. Reading replaces the caller's
 * record with the decoded pie record.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class PieRecordHandler : EmfPlusRecordSerializer
{
    public PieRecordHandler()
    {
    }

    /// <inheritdoc />
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState context)
    {
        EmfPlusDrawPie rec = new EmfPlusDrawPie(record);

            float start = reader.ReadSingle();
            rec.SweepAngle = reader.ReadSingle();

            // Only the start angle is normalised into [0, 360). For example, -90 % 360 stays -90
            // and then becomes 270, while 450 becomes 90. The sweep is kept exactly as read, so a
            // record read and written back can differ in its start value.
            start %= 360f;
            if (start < 0)
            {
                start = 360f + start;
            }
            rec.StartAngle = start;

            // Compressed comes from the record passed to the EmfPlusDrawPie constructor, so it
            // decides the rectangle layout before any rectangle bytes are read.
            if (rec.Compressed)
            {
                rec.RectData = Int16RectangleIO.ReadRectangle(reader);
            }
            else
            {
                rec.RectData = RectangleFIo.ReadRectangleF(reader);
            }

        record = rec;
        return true;
    }

    /// <inheritdoc />
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // Writing mirrors reading field for field; a record of any other type leaves rec null and
        // fails at the first write.
        var rec = record as EmfPlusDrawPie;

        writer.Write((float)rec.StartAngle);
        writer.Write((float)rec.SweepAngle);

        if (rec.Compressed)
        {
            Int16RectangleIO.WriteRectangle(rec.RectData, writer);
        }
        else
        {
            RectangleFIo.WriteRectangleF(rec.RectData, writer);
        }
    }
}
