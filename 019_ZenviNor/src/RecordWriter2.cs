/*
 * Writes a color table record: its table through a brush writer, the entry count, each entry
 * through a brush record writer, then its trailing data, and always reports success.
 */
using System.IO;

internal sealed class RecordWriter2
{
	internal bool WriteRecord(RecordWithTarget record, BinaryWriter writer)
	{
		ColorTableRecord2 colorTableRecord = (ColorTableRecord2)record;
		new BrushWriter2().WriteTo(writer, colorTableRecord.GetColorTable());
		writer.Write(colorTableRecord.GetCount());
		foreach (CompositeKey6 item in colorTableRecord.GetEntries())
		{
			new BrushRecordWriter().WriteBinary(writer, item);
		}
		writer.Write(colorTableRecord.GetData());
		return true;
	}
}
