/*
 * Writes the shared header, then the row and column of an IndexPair2 built from the key.
 */
using System.IO;

internal sealed class PairRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(key, writer);
		IndexPair2 pair = new IndexPair2(key);
		writer.Write(pair.GetRow());
		writer.Write(pair.GetColumn());
		return true;
	}
}
