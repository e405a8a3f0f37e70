/*
 * Writes an indexed header as header size, format version, row count and column count, then its
 * palette through a brush writer.
 */
using System.IO;

internal sealed class FrameSerializer : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
	{
		IndexedHeader header = (IndexedHeader)(object)record;
		writer.Write(header.GetHeaderSize());
		writer.Write(header.GetFormatVersion());
		writer.Write(header.GetRowCount());
		writer.Write(header.GetColumnCount());
		BrushWriter2 paletteWriter = new BrushWriter2();
		paletteWriter.WriteTo(writer, header.GetPalette());
	}
}
