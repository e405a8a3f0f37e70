/*
 * Parses a CFF charset table into a map from glyph index to identifier and keeps the table's raw
 * bytes so it can be written back unchanged. Read maps glyph 0 to 0, decodes format 0, 1 or 2 to
 * learn the table's size, then rewinds and copies exactly that many bytes for WriteTo and
 * GetDataLength.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class CffCharset
{
	private SortedValueList<int> glyphs;

	private byte[] data;

	public static CffCharset Read(BinaryOffsetReader reader, int glyphCount)
	{
		CffCharset obj = new CffCharset();
		obj.glyphs = new SortedValueList<int>(glyphCount);
		obj.glyphs.Add(0, 0);
		// Saved so the raw bytes can be read again after decoding has measured the table.
		long position = reader.GetBaseStream().Position;
		int pos = ReadFormat(reader, glyphCount, obj);
		reader.GetBaseStream().Position = position;
		obj.data = reader.ReadBytes(pos);
		return obj;
	}

	private static int ReadFormat(BinaryOffsetReader reader, int glyphCount, CffCharset charset)
	{
		return reader.ReadShort() switch
		{
			0 => ReadFormat0(reader, glyphCount, charset), 
			1 => ReadRanges(reader, glyphCount, true, charset), 
			2 => ReadRanges(reader, glyphCount, false, charset), 
			_ => throw new InvalidOperationException("Unknown CFF charset format."), 
		};
	}

	private static int ReadFormat0(BinaryOffsetReader reader, int glyphCount, CffCharset charset)
	{
		for (int i = 1; i < glyphCount; i++)
		{
			charset.GetGlyphs().Add(i, reader.ReadUInt16Direct());
		}
		// One byte for the format plus two per glyph after glyph 0; for 4 glyphs that is 1 + 2 * 3
		// = 7 bytes.
		return 1 + 2 * (glyphCount - 1);
	}

	private static int ReadRanges(BinaryOffsetReader reader, int glyphCount, bool shortCount, CffCharset charset)
	{
		int num = 1;
		int i = 1;
		while (i < glyphCount)
		{
			int num2 = reader.ReadUInt16Direct();
			int count = (shortCount ? (int)reader.ReadShort() : (int)reader.ReadUInt16());
			int j = 0;
			// Each range covers count + 1 glyphs, cut off at glyphCount; a first value of 10 with
			// count 2 gives the next three glyphs 10, 11 and 12.
			for (int num3 = count; j <= num3 && i < glyphCount; j++)
			{
				charset.glyphs.Add(i++, num2 + j);
			}
			// Each range adds two bytes for its first value plus one (format 1) or two (format 2)
			// for its count.
			num += 2 + (shortCount ? 1 : 2);
		}
		return num;
	}

	public void WriteTo(OffsetWriter writer)
	{
		writer.Write(data);
	}

	public int GetDataLength()
	{
		return data.Length;
	}

	public SortedValueList<int> GetGlyphs()
	{
		return glyphs;
	}
}
