/// <summary>
/// Runs a record handler with the reader set to a given segment, then restores the reader's
/// previous SegmentLength value, so on a normal return the caller's segment is unchanged.
/// </summary>
internal abstract class RecordProcessorBase
{
    protected abstract void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, global::SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int segment);

    protected RecordProcessorBase()
    {
    }

    internal void ApplyWithState(CdrBinaryReader reader, CdrReader cdrReader, global::SelneNo.FileFormats.Cdr.Objects.CdrObject cdrObject, int segment)
    {
        int previousSegment = reader.SegmentLength;
        reader.SetSegment(segment);
        ProcessRecord(reader, cdrReader, cdrObject, segment);
        reader.SetSegment(previousSegment);
        return ;
    }
}
