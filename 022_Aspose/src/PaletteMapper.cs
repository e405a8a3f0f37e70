/// <summary>
/// Maps character codes of a font encoding to glyph indices.
/// </summary>
internal sealed class PaletteMapper
{
    private OffsetStreamReader reader;
    private CffFont font;

    public PaletteMapper(CffFont font, OffsetStreamReader reader)
    {
        this.reader = reader;
        this.font = font;
    }

    /// <summary>
    /// For codes 0 to 255, fills tables.InputCurve with a glyph index and tables.OutputCurve with
    /// that glyph's charset code. An encoding offset above 1 points at an encoding stored in the
    /// stream; 0 and 1 select the tables from GetStandardEncoding and GetExpertEncoding.
    /// </summary>
    public void ReadIndexMap(ColorCurveTables tables)
    {
        int glyphCount = font.GetGlyphSet().GetCharStrings().GetCount();
        if (font.GetGlyphSet().GetEncoding().GetOffset() > 1L)
        {
            reader.Seek(font.GetGlyphSet().GetEncoding().GetOffset());
            byte format = reader.ReadUInt8();
            // The low seven bits give the format and bit 128 marks a supplement list after it. A
            // format other than 0 or 1 reads nothing before the supplement check.
            byte formatCode = (byte)(format & 127);
            switch (formatCode)
            {
                case 0:
                    {
                        byte codeCount = reader.ReadUInt8();
                        // Format 0 lists one code per glyph, starting at glyph 1. Codes for glyphs
                        // at or past glyphCount are still read, which keeps the stream position
                        // right, but they are dropped.
                        for (int glyph = 1; glyph <= codeCount; glyph++)
                        {
                            byte code = reader.ReadUInt8();
                            if (glyph < glyphCount)
                            {
                                tables.InputCurve[(int)code] = (ushort)glyph;
                                tables.OutputCurve[(int)code] = font.GetGlyphSet().GetCharset().GetCodes()[glyph];
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        byte rangeCount = reader.ReadUInt8();
                        ushort glyph = 1;
                        // Format 1 gives ranges of a first code and an extra count, each covering
                        // left + 1 consecutive codes with consecutive glyphs. For example, ranges
                        // (65, 2) and (97, 0) map codes 65, 66, 67 to glyphs 1, 2, 3 and code 97
                        // to glyph 4.
                        for (int range = 0; range < rangeCount; range++)
                        {
                            byte first = reader.ReadUInt8();
                            byte left = reader.ReadUInt8();
                            for (int i = 0; i < left + 1; i++)
                            {
                                if (glyph < glyphCount)
                                {
                                    tables.InputCurve[first + i] = glyph;
                                    tables.OutputCurve[first + i] = font.GetGlyphSet().GetCharset().GetCodes()[(int)glyph];
                                }
                                glyph++;
                            }
                        }
                        break;
                    }
            }

            if ((format & 128) != 0)
            {
                byte supplementCount = reader.ReadUInt8();
                for (int i = 0; i < supplementCount; i++)
                {
                    byte code = reader.ReadUInt8();
                    // Each supplement entry sets its code's OutputCurve to the read value
                    // directly, and its InputCurve to the first glyph, counting from 0, whose
                    // charset code matches. With no match, the InputCurve entry keeps its old
                    // value.
                    ushort sid = reader.ReadUShortBigEndian();
                    tables.OutputCurve[(int)code] = sid;
                    for (ushort glyph = 0; glyph < glyphCount; glyph++)
                    {
                        if (font.GetGlyphSet().GetCharset().GetCodes()[(int)glyph] == sid)
                        {
                            tables.InputCurve[(int)code] = glyph;
                            break;
                        }
                    }
                }

                return;
            }
        }
        else
        {
            // Offsets 0 and 1 fill OutputCurve from the predefined tables; any other value of 1 or
            // less fills nothing here.
            switch ((int)font.GetGlyphSet().GetEncoding().GetOffset())
            {
                case 0:
                    for (int code = 0; code <= 255; code++)
                    {
                        tables.OutputCurve[code] = StandardEncodings.GetInstance().GetStandardEncoding().GetCode((byte)code);
                    }
                    break;
                case 1:
                    for (int code = 0; code <= 255; code++)
                    {
                        tables.OutputCurve[code] = StandardEncodings.GetInstance().GetExpertEncoding().GetCode((byte)code);
                    }
                    break;
            }

            // Each non-zero code is looked up in the charset from glyph 1 on; a code with no
            // matching glyph has both entries reset to 0.
            for (int code = 0; code <= 255; code++)
            {
                if (tables.OutputCurve[code] != 0)
                {
                    bool found = false;
                    for (ushort glyph = 1; glyph < glyphCount; glyph++)
                    {
                        if (font.GetGlyphSet().GetCharset().GetCodes()[(int)glyph] == tables.OutputCurve[code])
                        {
                            tables.InputCurve[code] = glyph;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        tables.InputCurve[code] = 0;
                        tables.OutputCurve[code] = 0;
                    }
                }
            }
        }
    }
}
