/// <summary>
/// Reads and writes the fill ellipse record.
/// </summary>
internal sealed class EmfPlusFillEllipseHandler : EmfPlusRecordSerializer
{
    /// <summary>
    /// Replaces the passed record with an EmfPlusFillEllipse built from it, reading a 32-bit brush
    /// id and then the rectangle; it always returns true.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        var emfPlusFillEllipse = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillEllipse(record);
        emfPlusFillEllipse.BrushId = reader.ReadInt32();
        // IsCompressed selects the 16-bit integer rectangle form over the float form, and the
        // writer makes the same choice so both stay symmetric.
        if (emfPlusFillEllipse.IsCompressed)
        {
            emfPlusFillEllipse.RectData = Int16RectangleIO.ReadRectangle(reader);
        }
        else
        {
            emfPlusFillEllipse.RectData = RectangleFIo.ReadRectangleF(reader);
        }
        record = emfPlusFillEllipse;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        var emfPlusFillEllipse = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillEllipse;
        // The record must be an EmfPlusFillEllipse, because the as-cast yields null otherwise and
        // this access throws; fields are written in the same order ReadRecord reads them.
        writer.Write(emfPlusFillEllipse.BrushId);
        if (emfPlusFillEllipse.IsCompressed)
        {
            Int16RectangleIO.WriteRectangle(emfPlusFillEllipse.RectData, writer);
        }
        else
        {
            RectangleFIo.WriteRectangleF(emfPlusFillEllipse.RectData, writer);
        }
    }
}
