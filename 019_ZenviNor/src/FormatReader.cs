/*
 * Reads one frame by wrapping the given entry, filling the wrapper with a packed color read from
 * the stream, and handing the wrapper back through the ref parameter.
 */
using System.IO;

internal sealed class FormatReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey entry, Stream stream)
	{
		WrappedValue3 record = new WrappedValue3(entry);
		BinaryReader reader = new BinaryReader(stream);
		record.SetWrappedValue((PackedColor5)new RecordReader4().ReadEntity(reader));
		entry = record;
		return true;
	}
}
