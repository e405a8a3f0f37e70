/*
 * Reads and writes an OpenType cmap format 12 subtable, whose groups map code point ranges to
 * consecutive glyph ids. Read validates the group count and each group, expands every range into a
 * sorted per-code-point map, and pins U+FFFF to glyph 0. WriteContent emits that map with one
 * single-code group per entry.
 */
using System;

internal sealed partial class Format12CmapTable : IndexedBlock
{
	public static Format12CmapTable Read(BinaryStreamReader2 reader, FontEntry entry)
	{
		reader.BaseStream.Position = entry.GetOffset();
		// Skips the format, reserved and length fields; language and group count follow.
		reader.ReadUInt16Reversed();
		reader.ReadUInt16Reversed();
		reader.ReadInt32Reversed();
		int code;
		SortedValueList<int> map;
		int i;
		int startCode;
		int glyphId;
		int endCode;
		const int maxCodePoint = 0x10FFFF;
		int language = reader.ReadInt32Reversed();
		int groupCount = reader.ReadInt32Reversed();
		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		// Each group takes 12 bytes, so a count larger than the remaining bytes divided by 12
		// cannot fit in the stream.
		if (groupCount < 0 || groupCount > remaining / 12)
		{
			throw new InvalidOperationException("Invalid Format12 'cmap' table group count.");
		}
		long mappedCount = 0;
		map = new SortedValueList<int>();
		for (i = 0; i < groupCount; i++)
		{
			startCode = reader.ReadInt32Reversed();
			endCode = reader.ReadInt32Reversed();
			glyphId = reader.ReadInt32Reversed();
			if (startCode > endCode || startCode < 0 || glyphId < 0 || endCode > maxCodePoint)
			{
				throw new InvalidOperationException("Invalid Format12 'cmap' table entry.");
			}
			// The running total of mapped codes is capped at 0x110000, bounding the map's size
			// even when groups overlap.
			mappedCount += (long)endCode - startCode + 1;
			if (mappedCount > maxCodePoint + 1L)
			{
				throw new InvalidOperationException("Invalid Format12 'cmap' table entry.");
			}
			for (code = startCode; code <= endCode; code++)
			{
				// Glyphs rise with the code: a group 0x41 to 0x43 starting at glyph 36 maps A to
				// 36, B to 37 and C to 38.
				map[code] = glyphId++;
			}
		}
		// Set after all groups, so it overrides any mapping a group gave U+FFFF.
		map[65535] = 0;
		return new Format12CmapTable(entry.GetPlatformId(), entry.GetEncodingId(), map, language);
	}
	public override void WriteContent(BigEndianWriter writer)
	{
		writer.WriteUInt16(12);
		writer.WriteUInt16(0);
		// The length is a 16-byte header plus 12 bytes per group; for 3 entries that is 52.
		writer.WriteUInt32(16 + 12 * GetItems().Count());
		writer.WriteUInt32(GetTertiaryIndex());
		writer.WriteUInt32(GetItems().Count());
		for (int i = 0; i < GetItems().Count(); i++)
		{
			int code = GetItems().KeyAt(i);
			int glyphId = GetItems().ValueAt(i);
			writer.WriteUInt32(code);
			// Start and end are the same code, so every group covers one code point.
			writer.WriteUInt32(code);
			writer.WriteUInt32(glyphId);
		}
	}
}
