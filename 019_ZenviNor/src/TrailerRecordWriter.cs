/*
 * Writes a CachedKeyPair record: the shared header, the owner, then the flags value, with the item
 * array following only when flags is nonzero.
 */
using System.IO;

internal sealed class TrailerRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		CachedKeyPair pair = (CachedKeyPair)key;
		new BrushWriter2().WriteTo(writer, pair.GetOwner());
		writer.Write(pair.GetFlags());
		if (pair.GetFlags() > 0u)
		{
			ArrayWriters.WriteGgoArray(writer, pair.GetItems());
		}
		return true;
	}
}
