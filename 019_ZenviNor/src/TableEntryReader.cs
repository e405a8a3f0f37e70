/*
 * Replaces the caller's key with a pen style record built from a 32-bit mode and a font record
 * read from the stream.
 */
using System.IO;

internal sealed class TableEntryReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		PenStyleRecord record = new PenStyleRecord(key);
		BinaryReader reader = new BinaryReader(stream);
		record.SetMode(reader.ReadUInt32());
		record.SetFont((StyleRecord3)new FontRecordReader().ReadEntity(reader));
		key = record;
		return true;
	}
}
