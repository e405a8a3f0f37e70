/*
 * Writes a ComparableSegmentSet after the shared header: owner brush, then the unsigned flags; the
 * segment array follows only when flags is nonzero, so a reader must check flags first.
 */
using System.IO;

internal sealed class ModelRecordWriter2 : BinaryPayloadWriter
{
  internal override bool WriteBody(
    FileCacheKey record,
    BinaryWriter writer)
  {
    BinaryPayloadWriter.WriteHeader(record, writer);
    ComparableSegmentSet segmentSet = (ComparableSegmentSet) record;
    new BrushWriter2().WriteTo(writer, segmentSet.GetOwner());
    writer.Write(segmentSet.GetFlags());
    if (segmentSet.GetFlags() <= 0U)
      return true;
    ArrayWriters.WriteJsiArray(writer, segmentSet.GetSegments());
    return true;
  }
}
