/// <summary>
/// Fills 256-entry code tables from a CFF encoding: forwardTable maps a character code to a glyph
/// index, and inverseTable maps it to a string ID from the charset. An encoding offset above 1 is
/// read from the stream as format 0 or 1 and may be followed by supplements. Offsets 0 and 1 select
/// predefined encodings, whose string IDs come from service caches and are then matched against the
/// charset.
/// </summary>
internal sealed class PaletteMapBuilder
{
	private BinaryStreamReader2 reader;
	private CffFont font;

	public PaletteMapBuilder(CffFont font, BinaryStreamReader2 reader)
	{
		this.reader = reader;
		this.font = font;
	}

	public void BuildColorMap(ColorLookupTables tables)
	{
		int glyphCount = this.font.GetPrimaryFont().GetCharStrings().GetCount();
		if (this.font.GetPrimaryFont().GetTopDictionary().GetEncodingOffset() > 1L)
		{
			this.reader.SeekToOffset(this.font.GetPrimaryFont().GetTopDictionary().GetEncodingOffset());
			byte format = this.reader.ReadByte();
			byte baseFormat = (byte)(format & 127);
			if (baseFormat == 0)
			{
				byte codeCount = this.reader.ReadByte();
				// Format 0 lists one code per glyph, starting at glyph 1; codes for glyphs at or
				// beyond the glyph count are read but ignored.
				for (int index = 1; index <= codeCount; index++)
				{
					byte code = this.reader.ReadByte();
					if (index < glyphCount)
					{
						tables.forwardTable[code] = (byte)index;
						tables.inverseTable[code] = this.font.GetPrimaryFont().GetCharset().GetStringIds()[index];
					}
				}
			}
			else if (baseFormat == 1)
			{
				byte rangeCount = this.reader.ReadByte();
				ushort glyph = 1;
				for (int range = 0; range < rangeCount; range++)
				{
					byte first = this.reader.ReadByte();
					byte codesLeft = this.reader.ReadByte();
					// Each range covers first through first+codesLeft: first 65 and codesLeft 2
					// give codes 65, 66 and 67 to the next three glyphs. The glyph counter also
					// advances for skipped codes.
					for (int offset = 0; offset < codesLeft + 1; offset++)
					{
						int code = first + offset;
						if (code <= 255 && glyph < glyphCount)
						{
							tables.forwardTable[code] = glyph;
							tables.inverseTable[code] = this.font.GetPrimaryFont().GetCharset().GetStringIds()[glyph];
						}
						glyph++;
					}
				}
			}

			// The high bit of the format byte flags supplements, each of which ties one more code
			// to a string ID. The glyph for that code is found by a linear charset search from
			// glyph 0.
			if ((format & 128) != 0)
			{
				byte supplementCount = this.reader.ReadByte();
				for (int index = 0; index < supplementCount; index++)
				{
					byte code = this.reader.ReadByte();
					ushort stringId = this.reader.ReadUInt16();
					tables.inverseTable[code] = stringId;
					for (ushort glyph = 0; glyph < glyphCount; glyph++)
					{
						if (this.font.GetPrimaryFont().GetCharset().GetStringIds()[glyph] == stringId)
						{
							tables.forwardTable[code] = glyph;
							break;
						}
					}
				}
				return;
			}
		}
		else
		{
			switch ((int)this.font.GetPrimaryFont().GetTopDictionary().GetEncodingOffset())
			{
				case 0:
					for (int code = 0; code <= 255; code++)
					{
						tables.inverseTable[code] = ServiceLocator2.GetInstance().GetEtCache().GetStringId((byte)code);
					}
					break;
				case 1:
					for (int code = 0; code <= 255; code++)
					{
						tables.inverseTable[code] = ServiceLocator2.GetInstance().GetHjiCache().GetStringId((byte)code);
					}
					break;
			}

			// Each code with a nonzero string ID gets the first glyph from 1 whose charset ID
			// matches; if no glyph matches, both entries are reset to 0.
			for (int code = 0; code <= 255; code++)
			{
				if (tables.inverseTable[code] != 0)
				{
					bool found = false;
					for (ushort glyph = 1; glyph < glyphCount; glyph++)
					{
						if (this.font.GetPrimaryFont().GetCharset().GetStringIds()[glyph] == tables.inverseTable[code])
						{
							tables.forwardTable[code] = glyph;
							found = true;
							break;
						}
					}
					if (!found)
					{
						tables.forwardTable[code] = 0;
						tables.inverseTable[code] = 0;
					}
				}
			}
		}
	}
}
