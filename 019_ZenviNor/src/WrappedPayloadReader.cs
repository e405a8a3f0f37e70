/*
 * Reads one uint32 object index into a new EmfSelectObjectRecord built from the incoming record,
 * then replaces the caller's record with it.
 */
using System.IO;

internal sealed class WrappedPayloadReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
	{
		EmfSelectObjectRecord selectRecord = new EmfSelectObjectRecord(record);
		BinaryReader reader = new BinaryReader(stream);
		selectRecord.SetObjectIndex(reader.ReadUInt32());
		record = selectRecord;
		return true;
	}
}
