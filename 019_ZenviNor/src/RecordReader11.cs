/*
 * Reads a record's UInt16 flags and rejects the record when GetFlags5 exceeds twice those flags;
 * otherwise the subclass reads the body.
 */
using System.IO;

internal abstract class RecordReader11
{
	protected abstract bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader);

	internal bool ReadRecord(ref RecordBase3 record, System.IO.BinaryReader reader)
	{
		record.SetFlags(reader.ReadUInt16());

		if (record.GetFlags5() > record.GetFlags() * 2)
		{
			return false;
		}

		return ReadBody(ref record, reader);
	}
}
