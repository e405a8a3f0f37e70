/*
 * Writes a style record: the common header, then the key's style through QuadWriter. The key must
 * be a StyleReference.
 */
using System.IO;

internal sealed class ListRecordWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		WriteHeader(key, writer);
		StyleReference reference = (StyleReference)key;
		new QuadWriter().WriteTo(writer, reference.Style());
		return true;
	}
}
