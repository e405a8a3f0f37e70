/*
 * Gives a CountSource element an id allocated by the reader, and any other element type throws an
 * ArgumentException naming both types.
 */
using System;

internal class ShapeStyleLoader : ChunkWriterBase
{
	public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
	{
		CountSource countSource = element as CountSource;
		if (countSource != null)
		{
			countSource.SetId(reader.AllocateId());
			return;
		}
		throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name);
	}
}
