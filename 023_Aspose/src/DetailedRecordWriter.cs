/*
 * Serializes a layout cell in a fixed order: the common entry fields, then line, column, color,
 * alignment and border flags, width, height, an optional brush array and the label.
 */
using System.IO;
using System.Text;

sealed class DetailedRecordWriter : EntryWriterBase
{
	public DetailedRecordWriter()
	{
	}

	internal override bool WriteRecord(ReadContext context, BinaryWriter writer)
	{
		EntryWriterBase.WriteCommon(context, writer);
		LayoutCell cell = (LayoutCell)context;

		writer.Write(cell.GetLine());
		writer.Write(cell.GetColumn());

		writer.Write(cell.GetColor());

		writer.Write((uint)cell.GetAlignment());

		writer.Write((uint)cell.GetBorder());

		writer.Write(cell.GetWidth());

		writer.Write(cell.GetHeight());

		// The brush array is present only when the alignment has no ETO_NO_RECT flag.
		if ((cell.GetAlignment() & AlignmentKind.ETO_NO_RECT) == 0)
		{
			new CountedArrayWriter().WriteArray(writer, cell.GetBrush());
		}

		// The label is written as raw UTF-16 little-endian bytes, with no length prefix or
		// terminator.
		byte[] title = Encoding.Unicode.GetBytes(cell.GetLabel());
		writer.Write(title);
		return true;
	}
}
