/*
 * Reads one object record from the stream: a pen box, a flags word, then a handle array whose
 * reading depends on those flags. The new record replaces the incoming one.
 */
using System.IO;

internal sealed class ObjectRecordReader : FrameReader
	{
		internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
		{
			BinaryReader binaryReader = new BinaryReader(stream);
			ObjectRecord4 objectRecord = new ObjectRecord4(record);
			objectRecord.SetPen((GridBox)(object)new QuadIntReader().ReadEntity(binaryReader));
			objectRecord.SetFlags(binaryReader.ReadUInt32());
			// The flags must be set before this call, because the array reader takes them to
			// decide what to read.
			objectRecord.SetHandles(RecordArrayReader.ReadBrushArray(objectRecord.GetFlags(), binaryReader));
			record = objectRecord;
			return true;
		}
	}
