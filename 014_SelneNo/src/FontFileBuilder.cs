/*
 * Rebuilds a font file from three compressed parts: the payload holds a table directory and the
 * table bytes, and the other two parts feed only the table rebuild. ReadTables slices each table
 * out of the payload, decodes or wraps some by tag, and patches header fields from a rebuild
 * result. SortTables fixes the body order, and WriteFont lays out a 12-byte header, 16-byte
 * directory entries and 4-byte-aligned tables with checksums.
 */
using System;
using System.Collections.Generic;

internal sealed class FontFileBuilder
{
	private byte[] payload;

	private byte[] data;

	private byte[] trailer;

	public FontFileBuilder(SplitImageData source)
	{
		payload = ByteCodec.Decompress(source.Payload);
		data = ByteCodec.Decompress(source.Data);
		trailer = ByteCodec.Decompress(source.Trailer);
	}

	public byte[] BuildFont()
	{
		FontTableDirectory directory = new FontTableDirectory(payload);
		FontTable[] fields = ReadTables(directory);
		return WriteFont(fields);
	}

	/// <summary>
	/// Slots follow directory order, with pig used as a table's length and pif as its payload
	/// offset. Tags ValidTag13, 27, 05 and 12 first only note their slot and keep raw bytes; they
	/// are replaced after the loop, so the header, metrics and file-header tables they need are
	/// read whatever the directory order.
	/// </summary>
	private FontTable[] ReadTables(FontTableDirectory directory)
	{
		FontTable[] array = new FontTable[directory.NumTables];
		MetricsTable metrics = null;
		ImageHeader2 header = null;
		FileHeader2 fileHeader = null;
		NameIndexTable nameIndex = null;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		int num5 = 0;
		int num4 = 0;
		foreach (CmapEncodingRecord chunk in directory.Tables)
		{
			int num6 = (int)chunk.pig;
			byte[] array2 = new byte[num6];
			Buffer.BlockCopy(payload, (int)chunk.pif, array2, 0, array2.Length);
			if (chunk.pid == FourCcCodes.ValidTag03)
			{
				header = new ImageHeader2(array2);
				array[num4] = header;
			}
			else if (chunk.pid == FourCcCodes.ValidTag13)
			{
				num5 = num4;
			}
			else if (chunk.pid == FourCcCodes.ValidTag10)
			{
				array[num4] = new FontTable(chunk.pid, DeltaDecoder.Decode(array2));
			}
			else if (chunk.pid == FourCcCodes.ValidTag06)
			{
				metrics = new MetricsTable(array2);
				array[num4] = metrics;
			}
			else if (chunk.pid == FourCcCodes.ValidTag27)
			{
				num = num4;
				flag = true;
			}
			else if (chunk.pid == FourCcCodes.ValidTag04)
			{
				fileHeader = new FileHeader2(array2);
				array[num4] = fileHeader;
			}
			else if (chunk.pid == FourCcCodes.ValidTag05)
			{
				num2 = num4;
				flag2 = true;
			}
			else if (chunk.pid == FourCcCodes.ValidTag12)
			{
				flag3 = true;
				num3 = num4;
			}
			else if (chunk.pid == FourCcCodes.ValidTag31)
			{
				array[num4] = new FontTable(chunk.pid, TableDecoder.Decode(array2));
			}
			else if (chunk.pid == FourCcCodes.ValidTag08)
			{
				nameIndex = new NameIndexTable(array2);
				array[num4] = nameIndex;
			}
			if (array[num4] == null)
			{
				array[num4] = new FontTable(chunk.pid, array2);
			}
			num4++;
		}
		// The ValidTag05 slot becomes a WordTable built from the file header's aihe value; the
		// ValidTag27 step and the rebuild below cast that slot, so this runs first.
		if (flag2)
		{
			array[num2] = new WordTable(fileHeader.aihe, array[num2].ayvu);
		}
		if (flag)
		{
			array[num] = new FontTable(FourCcCodes.ValidTag27, ImageEncoder.ProcessPixelData((WordTable)array[num2], array[num].ayvu, metrics.tvd, header.Units));
		}
		header.SetMasked(flag);
		if (flag3)
		{
			// The rebuilder takes the ValidTag12 bytes plus the data and trailer parts, and
			// returns new ValidTag13 and ValidTag12 contents along with the values copied into the
			// three header objects below.
			TableRebuilder rebuilder = new TableRebuilder(array[num3].ayvu, data, trailer);
			TableRebuilder.sb result = rebuilder.sez(metrics.tvd, (WordTable)array[num2]);
			array[num5] = new FontTable(FourCcCodes.ValidTag13, result.sgd);
			array[num3] = new FontTable(FourCcCodes.ValidTag12, result.sgb);
			header.SetSpacing(result.sgc ? ((short)1) : ((short)0));
			header.SetExtentX(result.sge);
			header.SetExtentY(result.sgf);
			header.SetOriginX(result.sgg);
			header.SetOriginY(result.sgh);
			metrics.tvu(result.sgj);
			metrics.tvs(result.sgi);
			fileHeader.SetTag(result.sgm);
			fileHeader.SetCode(result.sgk);
			fileHeader.SetExtent(result.sgl);
			fileHeader.SetWeight(result.sgn);
			// Index only moves down and Count only moves up: an index of 500 with sgf 300 becomes
			// 300, while a count already above sgh is kept.
			if (fileHeader.GetIndex() > result.sgf)
			{
				fileHeader.SetIndex(result.sgf);
			}
			if (fileHeader.GetCount() < result.sgh)
			{
				fileHeader.SetCount(result.sgh);
			}
		}
		if (nameIndex.ajxc() > 0)
		{
			nameIndex.ajxd(header.GetOriginY());
		}
		return SortTables(array);
	}

	/// <summary>
	/// Tables matching the 18 listed tags come first in list order, taking the first table for each
	/// tag; every table whose tag was not placed then follows in input order.
	/// </summary>
	private static FontTable[] SortTables(FontTable[] fields)
	{
		string[] array = new string[18]
		{
			FourCcCodes.ValidTag03, FourCcCodes.ValidTag04, FourCcCodes.ValidTag06, FourCcCodes.ValidTag08, FourCcCodes.ValidTag05, FourCcCodes.ValidTag29, FourCcCodes.ValidTag31, FourCcCodes.ValidTag27, FourCcCodes.ValidTag02, FourCcCodes.ValidTag11,
			FourCcCodes.ValidTag14, FourCcCodes.ValidTag10, FourCcCodes.ValidTag13, FourCcCodes.ValidTag12, FourCcCodes.ValidTag28, FourCcCodes.ValidTag07, FourCcCodes.ValidTag09, FourCcCodes.ValidTag26
		};
		FontTable[] array2 = new FontTable[fields.Length];
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			string b = array[i];
			for (int j = 0; j < fields.Length; j++)
			{
				if (fields[j].ayvt.pid == b)
				{
					array2[num] = fields[j];
					num++;
					break;
				}
			}
		}
		for (int k = 0; k < fields.Length; k++)
		{
			string text = fields[k].ayvt.pid;
			bool flag = false;
			for (int l = 0; l < num; l++)
			{
				if (text == array2[l].ayvt.pid)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				array2[num] = fields[k];
				num++;
			}
		}
		return array2;
	}

	private byte[] WriteFont(FontTable[] fields)
	{
		int num = 12 + 16 * fields.Length;
		foreach (FontTable obj in fields)
		{
			// Each table is padded to a multiple of 4: a length of 13 gives (13 + 3) & -4 = 16.
			num += (int)(obj.ayvt.pig + 4 - 1 & -4);
		}
		byte[] array = new byte[num];
		int num2 = 12 + 16 * fields.Length;
		BigEndianReader reader = new BigEndianReader(array);
		foreach (FontTable obj2 in fields)
		{
			obj2.ayvt.pif = (uint)num2;
			reader.SetPosition(num2);
			Buffer.BlockCopy(obj2.ayvu, 0, array, num2, obj2.ayvu.Length);
			// The checksum reads whole big-endian words from the table start, so a 13-byte table
			// sums 4 words, the last ending in zero padding from the new buffer.
			obj2.ayvt.pie = ComputeChecksum(reader, (int)obj2.ayvt.pig);
			num2 += (int)(obj2.ayvt.pig + 4 - 1 & -4);
		}
		// With 18 tables num3 is 4 and num4 is 16, so the header gets 256, 4 and a final field of
		// (18 - 16) * 16 = 32.
		ushort num3 = (ushort)(Math.Log10(fields.Length) / Math.Log10(2.0));
		ushort num4 = (ushort)Math.Pow(2.0, num3);
		ByteBufferWriter writer = new ByteBufferWriter(array);
		writer.WriteInt32(65536);
		writer.WriteUInt16((ushort)fields.Length);
		writer.WriteUInt16((ushort)(num4 * 16));
		writer.WriteUInt16(num3);
		writer.WriteUInt16((ushort)((fields.Length - num4) * 16));
		ImageHeader2 header = null;
		// Directory entries go out in ascending numeric tag order, independent of the body order
		// from SortTables; SortedList.Add throws on a repeated tag.
		SortedList<uint, FontTable> sortedList = new SortedList<uint, FontTable>();
		foreach (FontTable obj3 in fields)
		{
			sortedList.Add(FourCcCodes.ParseFourCc(obj3.ayvt.pid), obj3);
		}
		foreach (uint key in sortedList.Keys)
		{
			FontTable table = sortedList[key];
			writer.WriteUInt32(FourCcCodes.ParseFourCc(table.ayvt.pid));
			writer.WriteUInt32(table.ayvt.pie);
			writer.WriteUInt32(table.ayvt.pif);
			writer.WriteUInt32(table.ayvt.pig);
			if (table.ayvt.pid == FourCcCodes.ValidTag03)
			{
				header = (ImageHeader2)table;
			}
		}
		// The constant minus the wrapped 32-bit sum of the whole buffer is stored 8 bytes into the
		// ValidTag03 table, once all offsets and directory entries are written.
		writer.SetPosition((int)header.ayvt.pif + 8);
		reader.SetPosition(0);
		writer.WriteUInt32(2981146554u - ComputeChecksum(reader, reader.GetLength()));
		return array;
	}

	/// <summary>
	/// Sums ceil(size / 4) words from the reader's current position with unchecked uint wraparound,
	/// so callers must position the reader first.
	/// </summary>
	private static uint ComputeChecksum(BigEndianReader reader, int size)
	{
		uint num = 0u;
		for (int i = 0; i < size; i += 4)
		{
			num += reader.ReadUInt32();
		}
		return num;
	}
}
