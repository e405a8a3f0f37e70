/*
 * Reads one little-endian uint32 from the stream into an EntityRecord8 that wraps the key, and
 * hands that record back through key.
 */
using System.IO;

internal sealed class StreamRecordReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		EntityRecord8 record = new EntityRecord8(key);
		BinaryReader binaryReader = new BinaryReader(stream);
		record.SetValue(binaryReader.ReadUInt32());
		key = record;
		return true;
	}
}
