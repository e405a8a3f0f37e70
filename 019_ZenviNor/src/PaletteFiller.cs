/// <summary>
/// Fills the code tables of a CodeTables object from a font's palette. forwardTable maps a byte
/// code to a palette index, and valueTable maps it to the palette's code at that index. When the
/// descriptor's mapping offset is above 1, the mapping is read from the stream at that offset.
/// Offsets 0 and 1 instead take values from one of two registry stores and then look each value up
/// in the palette. The reader and font are fixed at construction and shared by every FillPalette
/// call.
/// </summary>
internal sealed class PaletteFiller
{
    private EntryStreamReader reader;

    private TextFont3 font;

    public PaletteFiller(TextFont3 font, EntryStreamReader reader)
    {
        this.reader = reader;
        this.font = font;
    }

    public void FillPalette(CodeTables tables)
    {
        int colorCount = font.GetPalette().GetSize().GetValue();
        long offset = font.GetDescriptor().GetMapping().Offset;
        // Only offsets greater than 1 are treated as stream positions; 0, 1 and negatives take the
        // else branch.
        if (offset > 1L)
        {
            reader.SeekTo(offset);
            byte flags = reader.ReadByteOrThrow();
            // The low seven bits select the layout, and the top bit, tested later, signals a
            // trailing override list. For example, flags 0x81 gives mode 1 followed by overrides,
            // while a mode other than 0 or 1 reads no layout data at all.
            byte mode = (byte)(flags & 127);
            if (mode == 0)
            {
                byte count = reader.ReadByteOrThrow();
                // Mode 0 lists codes one by one, and the n-th code gets palette index n. Counting
                // starts at 1, so index 0 is never assigned here. Codes whose index reaches
                // colorCount are still read, which keeps the stream position correct, but they are
                // ignored.
                for (int index = 1; index <= count; index++)
                {
                    byte code = reader.ReadByteOrThrow();
                    if (index < colorCount)
                    {
                        tables.forwardTable[code] = (byte)index;
                        tables.valueTable[code] = font.GetPalette().GetTable().GetCodes()[index];
                    }
                }
            }
            else if (mode == 1)
            {
                byte rangeCount = reader.ReadByteOrThrow();
                ushort index = 1;
                // Mode 1 lists runs as a start code and a length, and each run covers length + 1
                // codes. The palette index keeps counting across runs. For example, runs (10,2)
                // then (50,0) map codes 10, 11 and 12 to indexes 1, 2 and 3, and code 50 to index
                // 4.
                for (int range = 0; range < rangeCount; range++)
                {
                    byte start = reader.ReadByteOrThrow();
                    byte length = reader.ReadByteOrThrow();
                    for (int step = 0; step < length + 1; step++)
                    {
                        int position = start + step;
                        // start + step can exceed 255. Such positions, and indexes at or beyond
                        // colorCount, are skipped but still advance index.
                        if (position <= 255 && index < colorCount)
                        {
                            tables.forwardTable[position] = index;
                            tables.valueTable[position] = font.GetPalette().GetTable().GetCodes()[index];
                        }
                        index++;
                    }
                }
            }

            if ((flags & 128) != 0)
            {
                byte overrideCount = reader.ReadByteOrThrow();
                for (int entry = 0; entry < overrideCount; entry++)
                {
                    byte code = reader.ReadByteOrThrow();
                    // Each override sets the value directly and then searches the palette from
                    // index 0. If the value is absent, forwardTable keeps whatever it held for
                    // that code.
                    ushort value = reader.ReadUInt16BigEndian();
                    tables.valueTable[code] = value;
                    for (ushort index = 0; index < colorCount; index++)
                    {
                        if (font.GetPalette().GetTable().GetCodes()[index] == value)
                        {
                            tables.forwardTable[code] = index;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // Any other offset at or below 1, such as a negative one, fills nothing here; only the
            // lookup loop below runs, using the tables' existing contents.
            switch ((int)offset)
            {
                case 0:
                    for (int code = 0; code <= 255; code++)
                    {
                        tables.valueTable[code] = ServiceRegistry.GetInstance().GetQuinaryStore().GetCode((byte)code);
                    }
                    break;
                case 1:
                    for (int code = 0; code <= 255; code++)
                    {
                        tables.valueTable[code] = ServiceRegistry.GetInstance().GetQuaternaryStore().GetCode((byte)code);
                    }
                    break;
            }

            // Each nonzero value is resolved to the first palette index from 1 upward that holds
            // it. A value with no match clears both entries, so every code ends up either fully
            // mapped or zeroed.
            for (int code = 0; code <= 255; code++)
            {
                if (tables.valueTable[code] != 0)
                {
                    bool found = false;
                    for (ushort index = 1; index < colorCount; index++)
                    {
                        if (font.GetPalette().GetTable().GetCodes()[index] == tables.valueTable[code])
                        {
                            tables.forwardTable[code] = index;
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        tables.forwardTable[code] = 0;
                        tables.valueTable[code] = 0;
                    }
                }
            }
        }
    }
}
