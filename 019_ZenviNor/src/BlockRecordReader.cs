/*
 * Rebuilds the record as HatchData from the stream: an entity read by RecordReader4, then Int16
 * flags and an Int16 count, and the result replaces the caller's record.
 */
using System.IO;

internal sealed class BlockRecordReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream reader)
    {
	    HatchData poly = new HatchData(record);
	    BinaryReader r = new System.IO.BinaryReader(reader);

	    poly.SetPoint(new RecordReader4().ReadEntity(r));
	    poly.SetFlags(r.ReadInt16());
	    poly.SetCount(r.ReadInt16());
	    record = poly;
	    return true;
    }
}
