/// <summary>
/// Fills a ByteTranslationTable for all 256 byte codes. forwardMap gets a glyph index, and
/// reverseMap gets the matching entry from the source's cvci array. If the source's cvsj value is
/// greater than 1, it is used as a stream position, and a compact table is read there in one of two
/// formats, with an optional supplement list. A value of 0 or 1 instead selects a built-in
/// 256-entry set of values from a registry service. Each nonzero value is then matched back to the
/// first glyph (from 1) with an equal cvci entry. Glyph indices are always checked against
/// glyphCount before being stored.
/// </summary>
internal sealed class PaletteDecoder3
{
    private OffsetStreamReader reader;
    private CodeSource source;

    // Constructors
    public PaletteDecoder3(CodeSource source, OffsetStreamReader reader)
    {
        this.reader = reader;
        this.source = source;
    }

    // Methods
    public void LoadColorTable(ByteTranslationTable table)
    {
        int index;
        ushort code;
        int offset;
        ushort glyph;
        int i, j;
        int glyphCount = source.axdi().askc().cwrq();
        // Values 0 and 1 name built-in mappings; only values above 1 are treated as a stream
        // position.
        if (source.axdi().asjx().cvsj() > 1L)
        {
            reader.SeekTo(source.axdi().asjx().cvsj());
            byte header = reader.ReadByteOrThrow();
            // The low seven bits choose the format. The top bit, tested after the switch, says
            // whether a supplement list follows.
            byte format = (byte)(header & 127);
            switch (format)
            {
                case 0:
                {
                    byte count = reader.ReadByteOrThrow();
                    // Format 0 lists one code byte per glyph, starting at glyph 1. A code whose
                    // glyph number reaches glyphCount is still read, so the stream stays aligned,
                    // but it is not stored.
                    for (code = 1; code <= count; code++)
                    {
                        byte charCode = reader.ReadByteOrThrow();
                        if (code < glyphCount)
                        {
                            table.forwardMap[(int)charCode] = code;
                            table.reverseMap[(int)charCode] = source.axdi().askg().cvci()[(int)code];
                        }
                    }

                    break;
                }

                case 1:
                {
                    byte rangeCount = reader.ReadByteOrThrow();
                    ushort glyphIndex = 1;
                    for (int range = 0; range < rangeCount; range++)
                    {
                        byte firstCode = reader.ReadByteOrThrow();
                        byte rangeLength = reader.ReadByteOrThrow();
                        // Each range covers rangeLength+1 consecutive codes, so first code 32 with
                        // length 2 assigns codes 32, 33 and 34. glyphIndex carries over from range
                        // to range.
                        for (offset = 0; offset < rangeLength + 1; offset++)
                        {
                            if (glyphIndex < glyphCount)
                            {
                                table.forwardMap[firstCode + offset] = glyphIndex;
                                table.reverseMap[firstCode + offset] = source.axdi().askg().cvci()[(int)glyphIndex];
                            }
                            // The counter advances even past glyphCount, so later ranges stay
                            // aligned with the stream while their entries are skipped.
                            glyphIndex++;
                        }
                    }

                    break;
                }
            }

            // Each supplement sets reverseMap to an explicit big-endian 16-bit value. It points
            // forwardMap at the first glyph, searched from 0, whose cvci entry equals that value;
            // with no match, forwardMap keeps its previous entry.
            if ((header & 128) != 0)
            {
                byte supplementCount = reader.ReadByteOrThrow();
                for (int supplement = 0; supplement < supplementCount; supplement++)
                {
                    byte supplementCode = reader.ReadByteOrThrow();
                    ushort mappedCode = reader.ReadUInt16BigEndian();
                    table.reverseMap[(int)supplementCode] = mappedCode;
                    for (glyph = 0; glyph < glyphCount; glyph++)
                    {
                        if (source.axdi().askg().cvci()[(int)glyph] == mappedCode)
                        {
                            table.forwardMap[(int)supplementCode] = glyph;
                            break;
                        }
                    }
                }

                return;
            }
        }
        else
        {
            // Only 0 and 1 fill reverseMap here; any other value leaves reverseMap as it was
            // before the matching loop below.
            switch ((int)source.axdi().asjx().cvsj())
            {
                case 0:
                {
                    for (i = 0; i <= 255; i++)
                    {
                        table.reverseMap[i] = ComponentRegistry.GetInstance().GetQuinaryService().djdn((byte)i);
                    }

                    break;
                }

                case 1:
                {
                    for (j = 0; j <= 255; j++)
                    {
                        table.reverseMap[j] = ComponentRegistry.GetInstance().GetQuaternaryService().djdn((byte)j);
                    }

                    break;
                }
            }

            for (index = 0; index <= 255; index++)
            {
                // Zero entries are skipped. A nonzero value with no matching glyph from 1 to
                // glyphCount-1 clears both maps for that code to 0.
                if (table.reverseMap[index] != 0)
                {
                    bool found = false;
                    for (ushort candidate = 1; candidate < glyphCount; candidate++)
                    {
                        if (source.axdi().askg().cvci()[(int)candidate] == table.reverseMap[index])
                        {
                            table.forwardMap[index] = candidate;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        table.forwardMap[index] = 0;
                        table.reverseMap[index] = 0;
                    }
                }
            }
        }
    }
}
