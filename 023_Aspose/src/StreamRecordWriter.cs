/*
 * Writes a record's d() element through an ElementWriter on a new BinaryWriter over the stream,
 * and always returns true.
 */
using System.IO;

internal sealed class StreamRecordWriter : ValueSerializer
{
	public StreamRecordWriter()
	{
	}

	internal override bool WriteStream(RecordBase4 record, Stream stream)
	{
		qUi item = (qUi)(object)record;
		BinaryWriter writer = new BinaryWriter(stream);
		new ElementWriter().WriteElement(writer, item.d());
		return true;
	}
}
