/*
 * Writes the shared header first and then the ValueHolder14's value through PairRecordWriter3,
 * always returning true.
 */
using System.IO;

internal sealed class NodeSerializer : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey src, BinaryWriter writer)
	{
		BinaryPayloadWriter.WriteHeader(src, writer);
		ValueHolder14 holder = (ValueHolder14)src;
		new PairRecordWriter3().WriteTo(writer, holder.GetValue());
		return true;
	}
}
