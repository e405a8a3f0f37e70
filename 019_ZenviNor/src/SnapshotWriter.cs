/*
 * Serializes a print-settings key after the common header, in this order: layout, four margins,
 * header, columns and rows, footer, background, orientation as a uint, both DPI values, page size,
 * copies and zoom. It ends with a BlockEntry that writes the style. Any reader must follow the
 * same field order.
 */
using System.IO;

internal sealed class SnapshotWriter : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
	{
		// The position is taken before the header is written and is passed to the BlockEntry at
		// the end.
		long position = writer.BaseStream.Position;
		BinaryPayloadWriter.WriteHeader(key, writer);
		PrintSettings settings = (PrintSettings)(object)key;
		new BrushWriter2().WriteTo(writer, settings.GetLayout());
		writer.Write(settings.GetLeftMargin());
		writer.Write(settings.GetRightMargin());
		writer.Write(settings.GetTopMargin());
		writer.Write(settings.GetBottomMargin());
		new QuadWriter().WriteTo(writer, settings.GetHeader());
		writer.Write(settings.GetColumns());
		writer.Write(settings.GetRows());
		new StatisticsWriter().WriteBinary(writer, settings.GetFooter());
		new QuadWriter().WriteTo(writer, settings.GetBackground());
		writer.Write((uint)settings.GetOrientation());
		writer.Write(settings.GetDpiX());
		writer.Write(settings.GetDpiY());
		writer.Write(settings.GetPageWidth());
		writer.Write(settings.GetPageHeight());
		writer.Write(settings.GetCopies());
		writer.Write(settings.GetZoom());
		// Orientation is narrowed to 16 bits for ParameterMode, so values above 65535 lose their
		// high bits.
		BlockEntry entry = new BlockEntry(position, settings.GetRevision(), settings.GetDpiX(), settings.GetDpiY(), settings.GetPageWidth(), settings.GetPageHeight(), (ParameterMode)(ushort)(uint)settings.GetOrientation());
		entry.WriteEntry(writer, settings.GetStyle());
		return true;
	}
}
