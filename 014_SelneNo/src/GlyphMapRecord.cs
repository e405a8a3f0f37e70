/*
 * Parses a font table into a FontMetrics grid of signed values, each keyed by a pair of indices.
 * ReadBody seeks to the data start, reads a subtable count, stores each triple from format-0
 * subtables through SetCellValue, and reads past every other subtable. GetTable calls Load before
 * returning the grid. AssignFrom uses GetTable, so the source is loaded before its nested map is
 * copied.
 */
using System.Collections.Generic;

internal sealed class GlyphMapRecord : DataBlock4
{
	private FontMetrics metrics;

	internal GlyphMapRecord(LayoutContext context, uint first, uint second, uint third) : base(context, first, second, third)
	{
	}

	internal GlyphMapRecord(FontFile file, TrueTypeFont font) : base(file, font)
	{
		this.metrics = new FontMetrics(this.GetContainer().GetLayout());
	}

	public static string DescribeKind()
	{
		return StringTable.GetString(1523050512);
	}

	public FontMetrics GetTable()
	{
		Load();
		return this.metrics;
	}

	internal override void ReadFields(BigEndianReader5 reader)
	{
		base.ReadFields(reader);
	}

	internal override void ReadBody(BigEndianReader5 reader)
	{
		base.ReadBody(reader);
		// A fresh grid replaces the earlier one, so a second read does not mix old pairs with new
		// ones.
		this.metrics = new FontMetrics(this.GetContainer().GetLayout());
		reader.Seek(GetDataStart());
		reader.ReadUInt16();
		ushort num = reader.ReadUInt16();
		for (int i = 0; i < (int)num; i++)
		{
			reader.ReadUInt16();
			// The length covers the whole subtable, including its own six-byte header.
			ushort length = reader.ReadUInt16();
			ushort num2 = reader.ReadUInt16();
			// The high byte of this field selects the format; only format 0 pairs are stored,
			// others are skipped by reading past their data.
			int num3 = (int)((num2 & 65280) >> 8);
			if (num3 == 0)
			{
				uint count = (uint)reader.ReadUInt16();
				reader.ReadUInt16();
				reader.ReadUInt16();
				reader.ReadUInt16();
				for (int j = 0; j < (int)count; j++)
				{
					ushort bitIndex = reader.ReadUInt16();
					ushort bitIndex2 = reader.ReadUInt16();
					short value = reader.ReadShortValue();
					this.metrics.SetCellValue(new UIntValue((uint)bitIndex), new UIntValue((uint)bitIndex2), (int)value);
				}
			}
			else
			{
				// The loop starts at 6 because three header words are already read. For example,
				// length 14 reads words at offsets 6, 8, 10 and 12, which ends at byte 14.
				for (int k = 6; k + 1 < (int)length; k += 2)
				{
					reader.ReadUInt16();
				}
			}
		}
	}

	internal override void AssignFrom(DataBlock4 source)
	{
		// A null source leaves this record unchanged, while a source of another type throws.
		if (source == null)
		{
			return;
		}
		GlyphMapRecord other = source as GlyphMapRecord;
		if (other == null)
		{
			throw new ExceptionBase(StringTable.GetString(1522882341));
		}
		NestedMap brca = this.metrics.brca;
		NestedMap brca2 = other.GetTable().brca;
		brca.Clear();
		foreach (int key in brca2.Keys)
		{
			Dictionary<int, MapEntry> item = brca2[key];
			// Each inner dictionary is rebuilt, so the two records never share a row dictionary.
			Dictionary<int, MapEntry> dictionary = new Dictionary<int, MapEntry>();
			foreach (int key2 in item.Keys)
			{
				dictionary.Add(key2, item[key2]);
			}
			brca.Add(key, dictionary);
		}
	}
}
