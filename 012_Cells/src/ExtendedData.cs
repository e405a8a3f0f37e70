/*
 * Holds up to four optional parts: key entries, groups of cell ranges, raw byte sections and a
 * label. It converts them to and from a flat byte layout. Constructors fill the parts from one
 * kind of source object, and those taking section bytes reorder them so both length prefixes come
 * first. Serialize writes a header flagging the present parts, then each present part in a fixed
 * order, and returns the end offset. GetSerializedSize gives the bytes Serialize needs.
 * Deserialize reads the same order back.
 */
using System;
using System.Collections;

internal sealed class ExtendedData
{
	internal KeyEntry[] Entries;

	internal KeyGroup[] Blocks;

	internal byte[][] Sections;

	internal string Label;

	internal ExtendedData(ChartData chart)
	{
		if (chart.ybp != null)
		{
			Sections = new byte[1][];
			Sections[0] = RearrangeBytes(chart.ybp);
		}
	}

	internal ExtendedData(CellRangeRenderer renderer)
	{
		Blocks = new KeyGroup[1];
		KeyGroup keyGroup = new KeyGroup();
		Blocks[0] = keyGroup;
		keyGroup.Count = 2;
		keyGroup.Items = new CellRange6[1];
		CellRange6 range = default(CellRange6);
		range.bhlw = range.bhlx = renderer.GetStartRow();
		range.bhly = range.bhlz = renderer.GetStartColumn();
		keyGroup.Items[0] = range;
		if (renderer.ImageData != null)
		{
			Sections = new byte[1][];
			Sections[0] = RearrangeBytes(renderer.ImageData);
		}
	}

	internal ExtendedData(RangeGroup group)
	{
		Blocks = new KeyGroup[1];
		KeyGroup keyGroup = new KeyGroup();
		Blocks[0] = keyGroup;
		keyGroup.Count = 2;
		keyGroup.Items = new CellRange6[group.spans.ajxm()];
		for (int i = 0; i < group.spans.ajxm(); i++)
		{
			keyGroup.Items[i] = group.spans[i];
		}
	}

	internal ExtendedData(Cell4 cell)
	{
		// Counts the non-null arrays first so Sections is sized exactly, then fills it in the same
		// order.
		int num = 0;
		if (cell.arqm() != null)
		{
			num++;
		}
		if (cell.arqo() != null)
		{
			num++;
		}
		if (num != 0)
		{
			Sections = new byte[num][];
			num = 0;
			if (cell.arqm() != null)
			{
				Sections[num++] = cell.arqm();
			}
			if (cell.arqo() != null)
			{
				Sections[num++] = cell.arqo();
			}
			for (int i = 0; i < Sections.Length; i++)
			{
				byte[] array = Sections[i];
				byte[] array2 = new byte[array.Length];
				// Same reordering as RearrangeBytes, done inline into a new array: the second
				// length moves to offset 4 and the first data block to offset 8, while the second
				// data block keeps its place.
				int num2 = BitConverter.ToInt32(array, 0);
				int num3 = BitConverter.ToInt32(array, num2 + 4);
				Array.Copy(array, 0, array2, 0, 4);
				Array.Copy(array, num2 + 4, array2, 4, 4);
				Array.Copy(array, 4, array2, 8, num2);
				Array.Copy(array, num2 + 8, array2, num2 + 8, num3);
				Sections[i] = array2;
			}
		}
	}

	internal ExtendedData(ConditionalRule rule)
	{
		if (rule.ayds() && rule.aydt() != null)
		{
			Sections = new byte[1][];
			byte[] array = rule.aydt();
			byte[] array2 = new byte[array.Length];
			int num = BitConverter.ToInt32(array, 0);
			int num2 = BitConverter.ToInt32(array, num + 4);
			Array.Copy(array, 0, array2, 0, 4);
			Array.Copy(array, num + 4, array2, 4, 4);
			Array.Copy(array, 4, array2, 8, num);
			Array.Copy(array, num + 8, array2, num + 8, num2);
			Sections[0] = array2;
		}
	}

	/// <summary>
	/// Input is [len1][data1][len2][data2] with 4-byte lengths; output has the same size as
	/// [len1][len2][data1][data2]. With lengths 3 and 2, len1 stays at 0-3, len2 moves to 4-7,
	/// data1 to 8-10 and data2 to 11-12.
	/// </summary>
	internal static byte[] RearrangeBytes(byte[] data)
	{
		byte[] array = new byte[data.Length];
		int num = BitConverter.ToInt32(data, 0);
		int num2 = BitConverter.ToInt32(data, 4 + num);
		int num3 = 0;
		Array.Copy(data, 0, array, num3, 4);
		num3 += 4;
		Array.Copy(data, 4 + num, array, num3, 4);
		num3 += 4;
		Array.Copy(data, 4, array, num3, num);
		num3 += num;
		if (num2 != 0)
		{
			Array.Copy(data, 8 + num, array, num3, num2);
			num3 += num2;
		}
		return array;
	}

	/// <summary>
	/// Null without blocks; otherwise every range of every block is passed in order to ajxj on a
	/// new SequenceMatcher, and blocks with null Items add nothing.
	/// </summary>
	internal SequenceMatcher BuildCollection()
	{
		if (Blocks == null)
		{
			return null;
		}
		SequenceMatcher result = new SequenceMatcher(4);
		for (int i = 0; i < Blocks.Length; i++)
		{
			KeyGroup keyGroup = Blocks[i];
			if (keyGroup.Items != null)
			{
				for (int j = 0; j < keyGroup.Items.Length; j++)
				{
					result.ajxj(keyGroup.Items[j]);
				}
			}
		}
		return result;
	}

	internal ArrayList GetEntryValues()
	{
		if (Entries == null)
		{
			return null;
		}
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < Entries.Length; i++)
		{
			arrayList.Add(Entries[i].acyn);
		}
		return arrayList;
	}

	/// <summary>
	/// Bit 1 marks entries, 2 blocks, 4 sections and 8 the label; Deserialize reads the parts in
	/// this same order.
	/// </summary>
	internal byte GetPresenceFlags()
	{
		byte b = 0;
		if (Entries != null)
		{
			b = (byte)(b | 1u);
		}
		if (Blocks != null)
		{
			b = (byte)(b | 2u);
		}
		if (Sections != null)
		{
			b = (byte)(b | 4u);
		}
		if (Label != null)
		{
			b = (byte)(b | 8u);
		}
		return b;
	}

	/// <summary>
	/// Reads the flag byte, skips the other three header bytes, then each flagged part. Sections
	/// come back as [len1][data1][len2][data2], the order before RearrangeBytes. When the second
	/// length is zero, the section's last 4 bytes stay zero.
	/// </summary>
	internal int Deserialize(byte[] data, int offset)
	{
		int num = offset;
		byte b = data[num];
		num += 4;
		if ((b & 1) != 0)
		{
			int num2 = BitConverter.ToInt32(data, num);
			num += 4;
			// Counts are checked against the remaining bytes before allocating, so a bad count
			// throws instead of sizing a huge array; 20 is a 4-byte int plus 16 bytes of bounds.
			CheckAvailable(data, num, num2, 20);
			Entries = new KeyEntry[num2];
			for (int i = 0; i < num2; i++)
			{
				KeyEntry entry = new KeyEntry();
				entry.acym = BitConverter.ToInt32(data, num);
				num += 4;
				entry.acyn = BinaryCodec.ReadBounds(data, num);
				num += 16;
				Entries[i] = entry;
			}
		}
		if ((b & 2) != 0)
		{
			int num3 = BitConverter.ToInt32(data, num);
			num += 4;
			// 8 covers only each group's two header ints; range bytes are checked separately
			// below.
			CheckAvailable(data, num, num3, 8);
			Blocks = new KeyGroup[num3];
			for (int j = 0; j < num3; j++)
			{
				KeyGroup keyGroup = new KeyGroup();
				Blocks[j] = keyGroup;
				keyGroup.Count = BitConverter.ToInt32(data, num);
				num += 4;
				int num4 = BitConverter.ToInt32(data, num);
				num += 4;
				if (num4 <= 0)
				{
					continue;
				}
				CheckAvailable(data, num, num4, 16);
				keyGroup.Items = new CellRange6[num4];
				for (int k = 0; k < num4; k++)
				{
					CellRange6 range = default(CellRange6);
					range.bhlw = BitConverter.ToInt32(data, num);
					range.bhlx = BitConverter.ToInt32(data, num + 4);
					range.bhly = BitConverter.ToInt32(data, num + 8);
					range.bhlz = BitConverter.ToInt32(data, num + 12);
					keyGroup.Items[k] = range;
					num += 16;
				}
			}
		}
		if ((b & 4) != 0)
		{
			int num5 = BitConverter.ToInt32(data, num);
			num += 4;
			CheckAvailable(data, num, num5, 12);
			Sections = new byte[num5][];
			for (int l = 0; l < num5; l++)
			{
				// Skips the 4-byte prefix that Serialize writes before each section.
				num += 4;
				int num6 = BitConverter.ToInt32(data, num);
				int num7 = BitConverter.ToInt32(data, num + 4);
				num += 8;
				CheckAvailable(data, num, num6, 1);
				CheckAvailable(data, num + num6, num7, 1);
				byte[] array = new byte[num6 + num7 + 8];
				Sections[l] = array;
				int num8 = 0;
				Array.Copy(BitConverter.GetBytes(num6), 0, array, num8, 4);
				num8 += 4;
				Array.Copy(data, num, array, num8, num6);
				num += num6;
				num8 += num6;
				if (num7 != 0)
				{
					Array.Copy(BitConverter.GetBytes(num7), 0, array, num8, 4);
					num8 += 4;
					Array.Copy(data, num, array, num8, num7);
					num += num7;
					num8 += num7;
				}
			}
		}
		if ((b & 8) != 0)
		{
			Label = BinaryCodec.ReadBoundedString(data, num);
			// Advances two bytes per character plus two, the size GetSerializedSize counts for the
			// label.
			num += Label.Length * 2 + 2;
		}
		return num;
	}

	/// <summary>
	/// count is a long so count * itemSize cannot overflow; a negative count or an offset past the
	/// end also throws.
	/// </summary>
	private static void CheckAvailable(byte[] data, int offset, long count, int itemSize)
	{
		if (count < 0 || offset < 0 || offset > data.Length || count * itemSize > data.Length - (long)offset)
		{
			throw new ArgumentOutOfRangeException("data");
		}
	}

	/// <summary>
	/// Counts the layout Serialize writes: 4 header bytes, 20 per entry, 8 per group plus 16 per
	/// range, 4 per section prefix, and the label at two bytes per character plus two. Size the
	/// array passed to Serialize with this.
	/// </summary>
	internal int GetSerializedSize()
	{
		int num = 4;
		if (Entries != null)
		{
			num += 4 + Entries.Length * 20;
		}
		if (Blocks != null)
		{
			num += 4;
			for (int i = 0; i < Blocks.Length; i++)
			{
				num += 8 + ((Blocks[i].Items != null) ? Blocks[i].Items.Length : 0) * 16;
			}
		}
		if (Sections != null)
		{
			num += 4;
			for (int j = 0; j < Sections.Length; j++)
			{
				num += Sections[j].Length + 4;
			}
		}
		if (Label != null)
		{
			num += Label.Length * 2 + 2;
		}
		return num;
	}

	internal int Serialize(byte[] data, int offset)
	{
		int num = offset;
		// Only the first header byte is written; the other three keep whatever the array held.
		data[num] = GetPresenceFlags();
		num += 4;
		if (Entries != null)
		{
			Array.Copy(BitConverter.GetBytes(Entries.Length), 0, data, num, 4);
			num += 4;
			for (int j = 0; j < Entries.Length; j++)
			{
				KeyEntry entry = Entries[j];
				Array.Copy(BitConverter.GetBytes(entry.acym), 0, data, num, 4);
				num += 4;
				BinaryCodec.WriteBounds(entry.acyn, data, num);
				num += 16;
			}
		}
		if (Blocks != null)
		{
			Array.Copy(BitConverter.GetBytes(Blocks.Length), 0, data, num, 4);
			num += 4;
			for (int k = 0; k < Blocks.Length; k++)
			{
				KeyGroup keyGroup = Blocks[k];
				int itemCount = (keyGroup.Items != null) ? keyGroup.Items.Length : 0;
				Array.Copy(BitConverter.GetBytes(keyGroup.Count), 0, data, num, 4);
				num += 4;
				Array.Copy(BitConverter.GetBytes(itemCount), 0, data, num, 4);
				num += 4;
				for (int j = 0; j < itemCount; j++)
				{
					BinaryCodec.WriteBounds(keyGroup.Items[j], data, num);
					num += 16;
				}
			}
		}
		if (Sections != null)
		{
			Array.Copy(BitConverter.GetBytes(Sections.Length), 0, data, num, 4);
			num += 4;
			for (int i = 0; i < Sections.Length; i++)
			{
				// Each section gets a 4-byte prefix with 2 in its first byte, and the section
				// bytes follow unchanged.
				data[num] = 2;
				num += 4;
				byte[] array = Sections[i];
				Array.Copy(array, 0, data, num, array.Length);
				num += array.Length;
			}
		}
		if (Label != null)
		{
			num = BinaryCodec.WriteNullableString(data, num, Label);
		}
		return num;
	}
}
