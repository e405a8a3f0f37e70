/*
 * Reads and writes the body of a fill-pie record: brush id, start angle, sweep angle, then a
 * rectangle. The rectangle is stored as 16-bit integers when the record is compressed and as
 * floats otherwise. ReadRecord replaces the record it was passed with the typed one.
 */
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class FillPieHandler : EmfPlusRecordSerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FillPieHandler"/> class.
    /// </summary>
    public FillPieHandler()
    {
    }

    public override bool ReadRecord(ref EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState deviceContext)
    {            
        EmfPlusFillPie rec = new EmfPlusFillPie(record);
        rec.BrushId = reader.ReadInt32();
        float start = reader.ReadSingle();
        rec.SweepAngle = reader.ReadSingle();

        // Brings the start angle into the range 0 to 360: -90 % 360 is -90, which becomes 270, and
        // 450 becomes 90. The sweep angle is kept as read.
        start = start % 360;
        if (start < 0)
        {
            start = 360 + start;
        }
        rec.StartAngle = start;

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

    public override void InitializeWrite(EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext graphicsState)
    {
        EmfPlusFillPie rec = record as EmfPlusFillPie;
        writer.Write(rec.BrushId);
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
