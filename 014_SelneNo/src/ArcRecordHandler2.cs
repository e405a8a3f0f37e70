/// <summary>
/// Reads and writes the data of an arc drawing record: two single-precision angles, start then
/// sweep, followed by a rectangle. ReadRecord replaces the incoming record with an EmfPlusDrawArc
/// built from it, and InitializeWrite writes the same fields back in the same order.
/// </summary>
internal sealed class ArcRecordHandler2 : EmfPlusRecordSerializer
{
    public ArcRecordHandler2()
    {
    }

    public override bool ReadRecord(ref global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, global::System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawArc drawArc = new global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawArc(record);
        drawArc.StartAngle = reader.ReadSingle();
        drawArc.SweepAngle = reader.ReadSingle();
        global::SelneNo.RectangleF rectangle;

        // The RectFloat flag already set on the record picks which of the two rectangle readers
        // runs; InitializeWrite makes the same choice for the same flag, so read and write agree
        // on the layout.
        if (drawArc.RectFloat)
        {
            rectangle = Int16RectangleIO.ReadRectangle(reader);
        }
        else
        {
            rectangle = RectangleFIo.ReadRectangleF(reader);
        }

        drawArc.RectangleData = rectangle;
        record = drawArc;
        return true;
    }

    public override void InitializeWrite(global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, global::System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawArc drawArc = (record as global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawArc);
        writer.Write(drawArc.StartAngle);
        writer.Write(drawArc.SweepAngle);

        if (drawArc.RectFloat)
        {
            Int16RectangleIO.WriteRectangle(drawArc.RectangleData, writer);
            return ;
        }

        RectangleFIo.WriteRectangleF(drawArc.RectangleData, writer);
        return ;
    }
}
