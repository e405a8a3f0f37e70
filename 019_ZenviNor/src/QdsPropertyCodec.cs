/*
 * Copies a point between the stream and a ValueItem and throws ArgumentException for any other
 * element type. Read uses ReadPoint and write uses WritePointYX, so the byte layout is whatever
 * those two helpers share.
 */
#nullable disable
using System;

internal sealed class QdsPropertyCodec : ChunkWriterBase
{
	public override void WriteChunk(Element5
		element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		Element5 item = element;
		if (!(item is ValueItem valueItem))
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
		}
		valueItem.SetPoint(reader.ReadPoint());
	}

	public override void WriteHeader(Element5
		element, BinaryRecordWriter7 writer)
	{
		if (element is not ValueItem valueItem)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name);
		}
		writer.WritePointYX(valueItem.GetPoint());
	}
}
