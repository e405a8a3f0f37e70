/*
 * Writes a glyph offset table for a font, with one running offset per glyph and a final end
 * offset. The values are 16-bit when the format field is 0 and 32-bit otherwise. GetDataLength
 * returns the matching byte size.
 */
using System.Collections.Generic;

internal sealed class CoordinateTableRecord : TiffTagEntry
{
	public CoordinateTableRecord(Dictionary<string, object> values)
		: base(ResourceStrings2.GetString(-923530440))
	{
		Values = values;
	}

	public override void WriteValues(ByteBufferWriter writer, FontModel font)
	{
		SegmentData[] segments = (SegmentData[])font.GetTables()[ResourceStrings2.GetString(-923530445)][ResourceStrings2.GetString(-923526203)];
		uint offset = 0u;
		short format = (short)font[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526183)];
		// The 16-bit form stores offsets halved. Segment lengths 10 and 6 write 0, 5, 8, and each
		// halved length is truncated by the uint cast, so a length of 7 adds 3.
		double scale = ((format == 0) ? 0.5 : 1.0);
		int count = font.GetGlyphs().Length;
		for (int i = 0; i < count; i++)
		{
			if (format != 0)
			{
				writer.WriteUInt32(offset, null);
			}
			else
			{
				writer.WriteUInt16((ushort)offset, null);
			}
			offset += (uint)((double)segments[i].GetSecondIndex() * scale);
		}
		if (format != 0)
		{
			writer.WriteUInt32(offset, null);
		}
		else
		{
			writer.WriteUInt16((ushort)offset, null);
		}
	}

	public override uint GetDataLength(FontModel font)
	{
		// The count is the glyph count plus one for the end entry. For example, 3 glyphs in the
		// 16-bit form take 4 × 2 = 8 bytes.
		int count = font.GetGlyphs().Length + 1;
		if ((short)font.GetTables()[ResourceStrings2.GetString(-923530704)][ResourceStrings2.GetString(-923526183)] == 0)
		{
			return (uint)(count * 2);
		}
		return (uint)(count * 4);
	}
}
