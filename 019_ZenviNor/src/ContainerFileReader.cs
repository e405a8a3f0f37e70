/*
 * Decodes a VersionedRecord3 from a stream in a fixed order: a GridBox key, a revision and a
 * timestamp as 32-bit values, then a RegionData payload. The record wraps and replaces the
 * caller's key, and the method returns true unless a read throws.
 */
using System.IO;

internal sealed class ContainerFileReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		BinaryReader binaryReader = new BinaryReader(stream);
		VersionedRecord3 record = new VersionedRecord3(key);
		// The read order mirrors the byte layout, so reordering these calls would misparse every
		// later field.
		record.SetKey((GridBox)new QuadIntReader().ReadEntity(binaryReader));
		record.SetRevision(binaryReader.ReadUInt32());
		record.SetTimestamp(binaryReader.ReadUInt32());
		record.SetPayload((RegionData)new ComponentReader().ReadEntry(binaryReader));
		key = record;
		return true;
	}
}
