/*
 * Reads and writes a draw-pie EMF+ record: start and sweep angles as floats, then a bounding
 * rectangle whose integer or float form is chosen by the Compressed flag.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawPieHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord r, BinaryReader reader, ReadContext parent)
    {
        var record = new EmfPlusDrawPie(r);
        var startAngle = reader.ReadSingle();
        record.SweepAngle = reader.ReadSingle();
        // The C# remainder keeps the sign of the dividend, so the start angle is folded into [0,
        // 360): 370 becomes 10, and -30 stays -30 and then becomes 330. The sweep angle is kept as
        // read.
        startAngle = startAngle % 360;
        if (startAngle < 0)
        {
            startAngle = 360 + startAngle;
        }

        record.StartAngle = startAngle;
        if (record.Compressed)
        {
            record.RectData = RectangleSerializer.ReadRectangle(reader);
        }
        else
        {
            record.RectData = RectangleFSerializer2.ReadRectangleF(reader);
        }
        r = record;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord r, BinaryWriter writer, ConfigHolder parent)
    {
        EmfPlusDrawPie record = r as EmfPlusDrawPie;

        writer.Write((float)record.StartAngle);
        writer.Write((float)record.SweepAngle);

        if (record.Compressed)

        {
            RectangleSerializer.WriteRectangle(record.RectData, writer);
            return;
        }

        RectangleFSerializer2.WriteRectangleF(record.RectData, writer);

    }
}
