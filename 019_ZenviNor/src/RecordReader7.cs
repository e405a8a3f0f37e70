/// <summary>
/// Reads color-table records after a record header and looks up text by key. ReadRecords seeks past
/// twice the header length and reads tables until their summed counts reach Size minus Length. Each
/// table adds its header count, scaled by PowerOfTwo(0), plus one, so at least one table is read.
/// The stream position is always restored. FindValue returns the text of the first
/// PixelDataIrregularSourceDest table whose key matches, or an empty string.
/// </summary>
internal sealed class RecordReader7
{
	public static ColorTable2[] ReadRecords(System.IO.BinaryReader reader, FlaggedRecord record, bool flag)
	{
		ColorTable2[] array = System.Array.Empty<ColorTable2>();
		long position = reader.BaseStream.Position;
		int expected = (int)(record.Size - record.Length);
		if (expected == 0)
		{
			reader.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
			return array;
		}
		reader.BaseStream.Seek(record.StreamPosition + 2 * record.Length, System.IO.SeekOrigin.Begin);
		int total = 0;
		int exponent = 0;
		do
		{
			System.Array.Resize(ref array, array.Length + 1);
			array[array.Length - 1] = new ColorTable2().Read(reader, flag);
			exponent = 0;
			int step = array[array.Length - 1].header.dmqt() * Utilities.PowerOfTwo(exponent);
			if (exponent == 0)
			{
				total += step + 1;
			}
			else
			{
				total += step;
			}
		}
		while (total < expected);
		reader.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
		return array;
	}

	public static string FindValue(ColorTable2[] tables, NameKey2 key)
	{
		for (int i = 0; i < tables.Length; i++)
		{
			if (tables[i].GetKind() == brh.PixelDataIrregularSourceDest)
			{
				TextRecord12 textRecord = new TextRecord12(tables[i], tables[i].data);
				if (textRecord.erkm == key)
				{
					return textRecord.erko;
				}
			}
		}
		return string.Empty;
	}
}
