/*
 * Replaces the caller's context with a KindedItem wrapping it, whose kind a DataRecordReader reads
 * from the stream.
 */
using System.IO;

internal sealed class StreamImageDecoder : StreamLoaderBase
{
	public StreamImageDecoder()
	{
	}

	internal override bool sAiFd(ref ReadContext context, Stream stream)
	{
		KindedItem item = new KindedItem(context);
		BinaryReader reader = new BinaryReader(stream);
		item.SetKind(new DataRecordReader().YUqiFd(reader));
		context = item;
		return true;
	}
}
