/// <summary>
/// Fills a lookup table's input array from header data and then derives its reverse array. The
/// mapping offset in the header chooses the source: above 2, it is a position in the stream holding
/// either one entry per index or runs of consecutive values; 0, 1 or 2 select one of three registry
/// services that map each index. The reverse array then takes each input value back to an index.
/// </summary>
internal sealed class SymbolTableBuilder
{
    private OffsetStreamReader reader;

    private CodeSource source;

    public SymbolTableBuilder(CodeSource source, OffsetStreamReader reader)
    {
        this.reader = reader;
        this.source = source;
    }

    public void BuildTable(ColorLookupTable2 table)
    {
        // The input table has one slot per entry counted in the header.
        int glyphCount = source.GetHeader().GetTableInfo().GetEntryCount();

        table.SetInputTable(new ushort[glyphCount]);

        int maxValue;

        if (source.GetHeader().GetMapping().GetOffset() > 2)
        {
            // custom table stored in the data at the given offset
            reader.SeekTo(source.GetHeader().GetMapping().GetOffset());
            // The format byte picks the encoding; a format other than 0, 1 or 2 reads nothing and
            // leaves every entry 0.
            byte format = reader.ReadByteOrThrow();
            switch (format)
            {
                // Reading starts at index 1, so entry 0 always stays 0.
                case 0:
                    {
                        // one entry per glyph
                        for (var idx = 1; idx < glyphCount; idx++)
                        { table.GetInputTable()[idx] = reader.ReadUInt16BigEndian(); }
                    }
                    break;
                case 1:
                case 2:

                    // ranges of consecutive entries
                    {
                        // Filling starts at index 1 here too, leaving entry 0 at 0.
                        var cg = 1;

                        while (cg < glyphCount)
                        {
                            ushort unicharIndex;
                            int rangeLeft;

                            unicharIndex = reader.ReadUInt16BigEndianRaw();

                            // Format 1 stores the run length in one byte, format 2 in a 16-bit
                            // value.
                            if (format == 1)
                            {
                                rangeLeft = reader.ReadByteOrThrow();
                            }
                            else
                            {
                                rangeLeft = reader.ReadUInt16BigEndianRaw();
                            }

                            var j = 0;
                            // A run fills rangeLeft + 1 entries with rising values. For example,
                            // start 65 and rangeLeft 2 set entries 1, 2 and 3 to 65, 66 and 67,
                            // stopping early at the entry count.
                            while (cg < glyphCount && j <= rangeLeft)
                            {
                                table.GetInputTable()[cg] = unicharIndex;
                                j++;
                                cg++;
                                unicharIndex++;
                            }
                        }
                        break;
                    }
            }
        }
        else
        {

            // Each index is cast to byte before mapping, so indexes above 255 wrap; an offset
            // outside 0 to 2 at this point leaves the table zero-filled.
            switch ((int)source.GetHeader().GetMapping().GetOffset())
            {
                case 0:
                    for (var i = 0; i < glyphCount; i++)
                    {
                        table.GetInputTable()[i] = ComponentRegistry.GetInstance().GetTertiaryService().Map((byte)i);
                    }

                    break;

                case 1:
                    for (var i = 0; i < glyphCount; i++)
                    {
                        table.GetInputTable()[i] = ComponentRegistry.GetInstance().GetPrimaryService().Map((byte)i);

                    }
                    break;

                case 2:

                    for (var i = 0; i < glyphCount; i++)
                    {
                        table.GetInputTable()[i] = ComponentRegistry.GetInstance().GetSecondaryService().Map((byte)i);
                    }

                    break;
            }
        }

        // build the reverse table
        maxValue = 0;

        for (var idx = 0; idx < glyphCount; idx++)
            if (table.GetInputTable()[idx] > maxValue)
            {
                maxValue = table.GetInputTable()[idx];
            }

        // The reverse array is one longer than the largest input value, so that value is a valid
        // index: inputs {0, 65, 66, 67} give length 68.
        maxValue++;
        table.SetOutputTable(new ushort[maxValue]);

        for (var idx = 0; idx < maxValue; idx++)
        {
            table.GetOutputTable()[idx] = 0;
        }

        // When two indexes share a value, the later index wins; values that no index produces map
        // to 0.
        for (var idx = 0; idx < glyphCount; idx++)
        {
            table.GetOutputTable()[table.GetInputTable()[idx]] = (ushort)idx;
        }
    }
}
