/// <summary>
/// Handles the body of an EMF offset-clip-region record, which is a single point. ReadRecord wraps
/// the generic record in a new EmfOffsetClipRgn, reads the offset point, replaces the caller's
/// reference through ref, and always returns true. WriteRecord casts with as and writes that one
/// point back.
/// </summary>
internal sealed class EmfOffsetClipRgnHandler : EmfRecordHandler2
{
    public EmfOffsetClipRgnHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn offsetClipRgn = new SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn(record);
        offsetClipRgn.Offset = PointIO.ReadPoint(reader);
        record = offsetClipRgn;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn emfOffsetClipRgn = record as SelneNo.FileFormats.Emf.Emf.Records.EmfOffsetClipRgn;
        PointIO.WritePoint(writer, emfOffsetClipRgn.Offset);
    }
}
