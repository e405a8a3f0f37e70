/*
 * Writes a PenRecord as kind, style, flags, kind-specific fields, width, color and then each style
 * entry; when the style entries are null, the output ends after color.
 */
using System.IO;

internal sealed class RecordWriter11 : PixelWriterBase
{
	public RecordWriter11()
	{
	}

	internal override void WriteRecord(BinaryWriter writer, Record4 record)
	{
		PenRecord pen = (PenRecord)(object)record;
		writer.Write((uint)((RecordHeader2)pen).GetKind());
		writer.Write(pen.GetStyle());
		// The ushort cast keeps only the low 16 bits of the flags before they are widened.
		writer.Write((uint)(ushort)pen.GetFlags());
		new QuadRecordWriter().WriteFields(writer, ((RecordHeader2)pen).GetKind());
		writer.Write(pen.GetWidth());
		writer.Write(pen.GetColor());
		if (pen.GetStyleEntries() != null)
		{
			uint[] array = pen.GetStyleEntries();
			foreach (uint entry in array)
			{
				writer.Write(entry);
			}
		}
	}
}
