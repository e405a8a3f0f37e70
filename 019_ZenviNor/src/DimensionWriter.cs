/*
 * Writes an entry's shared header, then its key's primary, secondary and tertiary parts in that
 * fixed order, which sets the byte layout.
 */
using System.IO;

internal sealed class DimensionWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey entry, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(entry, writer);
		CacheKey2 key = (CacheKey2)entry;
		new BrushWriter2().WriteTo(writer, key.Primary());
		new PairSerializer4().WriteTo(writer, key.Secondary());
		new PairSerializer4().WriteTo(writer, key.Tertiary());
		return true;
	}
}
