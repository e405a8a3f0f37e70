/*
 * Rebuilds a font file from three compressed byte sections: the first holds a table directory and
 * the table bytes it points into, and the other two feed glyph decoding. Build parses the
 * directory. ReadTables decodes or rebuilds tables by tag and patches header fields from the
 * decoded glyphs. SortTables fixes their file order, and WriteFont lays out the 12-byte header,
 * 16-byte directory entries and 4-byte aligned table bodies with checksums.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Rebuilds a TrueType font file from compressed table data.
/// </summary>
internal sealed class TrueTypeFontWriter
{
    private byte[] tableData;
    private byte[] glyphStreams;
    private byte[] extraStreams;

    public TrueTypeFontWriter(SectionedBytes source)
    {
        tableData = BufferCodec.Decompress(source.leadingBytes);
        glyphStreams = BufferCodec.Decompress(source.middleBytes);
        extraStreams = BufferCodec.Decompress(source.trailingBytes);
    }

    public byte[] Build()
    {
        TableHeader header = new TableHeader(tableData);
        StreamResourceBase[] tables = this.ReadTables(header);
        return WriteFont(tables);
    }

    private StreamResourceBase[] ReadTables(TableHeader header)
    {
        PsdHeader maxProfile = null;
        FontHeadTable headTable = null;
        FontHeaderTable2 metricsHeader = null;
        HeaderBlock2 postTable = null;
        int metricsIndex = 0;
        int transformedIndex = 0;
        int glyphIndex = 0;
        int locationIndex = 0;
        int index = 0;
        bool hasGlyphs = false;
        bool hasTransformedMetrics = false;
        bool hasMetrics = false;
        StreamResourceBase[] tables = new StreamResourceBase[(int)header.EntryCount];

        foreach (StreamHeader entry in header.Entries)
        {
            long entryOffset = entry.Offset;
            long entryLength = entry.Length;
            // An entry whose range falls outside tableData throws before any copy.
            if (entryOffset < 0 || entryLength < 0 || entryOffset + entryLength > tableData.Length)
            {
                throw new ArgumentOutOfRangeException();
            }

            byte[] tableBytes = new byte[(int)entryLength];
            Buffer.BlockCopy(tableData, (int)entryOffset, tableBytes, 0, tableBytes.Length);
            // Known tags are parsed into typed tables or re-encoded. The tags at locationIndex,
            // transformedIndex, metricsIndex and glyphIndex are only remembered here; they get
            // their raw bytes from the null check below and are replaced after the loop.
            if (entry.Tag == FourCcTags.KnownTag03)
            {
                headTable = new FontHeadTable(tableBytes);
                tables[index] = headTable;
            }
            else if (entry.Tag == FourCcTags.KnownTag13)
            {
                locationIndex = index;
            }
            else if (entry.Tag == FourCcTags.KnownTag10)
            {
                tables[index] = new StreamResourceBase(entry.Tag, DeltaDecoder2.DecodeDeltas(tableBytes));
            }
            else if (entry.Tag == FourCcTags.KnownTag06)
            {
                maxProfile = new PsdHeader(tableBytes);
                tables[index] = maxProfile;
            }
            else if (entry.Tag == FourCcTags.KnownTag27)
            {
                transformedIndex = index;
                hasTransformedMetrics = true;
            }
            else if (entry.Tag == FourCcTags.KnownTag04)
            {
                metricsHeader = new FontHeaderTable2(tableBytes);
                tables[index] = metricsHeader;
            }
            else if (entry.Tag == FourCcTags.KnownTag05)
            {
                metricsIndex = index;
                hasMetrics = true;
            }
            else if (entry.Tag == FourCcTags.KnownTag12)
            {
                hasGlyphs = true;
                glyphIndex = index;
            }
            else if (entry.Tag == FourCcTags.KnownTag31)
            {
                tables[index] = new StreamResourceBase(entry.Tag, TableEncoder.Encode(tableBytes));
            }
            else if (entry.Tag == FourCcTags.KnownTag08)
            {
                postTable = new HeaderBlock2(tableBytes);
                tables[index] = postTable;
            }

            if (tables[index] == null)
            {
                tables[index] = new StreamResourceBase(entry.Tag, tableBytes);
            }

            index++;
        }

        // The metrics table becomes an IndexedTransferTable first, because the transformed rebuild
        // and glyph decoding both cast tables[metricsIndex] to that type. It needs the KnownTag04
        // table for its GlyphDataFormat.
        if (hasMetrics)
        {
            tables[metricsIndex] = new IndexedTransferTable(metricsHeader.GlyphDataFormat, tables[metricsIndex].data);
        }

        if (hasTransformedMetrics)
        {
            tables[transformedIndex] = new StreamResourceBase(
                FourCcTags.KnownTag27,
                MetricsRebuilder.Rebuild((IndexedTransferTable)tables[metricsIndex], tables[transformedIndex].data, maxProfile.Reserved, headTable.MetricsFlags));
        }

        // headTable here and postTable below are dereferenced for every input, so entries tagged
        // KnownTag03 and KnownTag08 are expected. maxProfile, from KnownTag06, is needed once
        // metrics are rebuilt or glyphs are decoded.
        headTable.SetTransformed(hasTransformedMetrics);
        if (hasGlyphs)
        {
            // Glyph decoding turns the KnownTag12 entry's data and the two extra streams into new
            // KnownTag13 and KnownTag12 tables.
            ChannelDecoder decoder = new ChannelDecoder(tables[glyphIndex].data, glyphStreams, extraStreams);
            ChannelDecoder.DecodedChannel decoded = decoder.DecodeLayerSet((int)maxProfile.Reserved, (IndexedTransferTable)tables[metricsIndex]);
            tables[locationIndex] = new StreamResourceBase(FourCcTags.KnownTag13, decoded.offsetTable);
            tables[glyphIndex] = new StreamResourceBase(FourCcTags.KnownTag12, decoded.packedRecords);
            // The format flag is 1 when the decoder reports overflow and 0 otherwise; the bounding
            // values come straight from the decoder.
            headTable.IndexToLocFormat(decoded.isOverflow ? (short)1 : (short)0);
            headTable.XMax(decoded.MaxRight);
            headTable.YMax(decoded.MaxBottom);
            headTable.XMin(decoded.MinLeft);
            headTable.YMin(decoded.MinTop);
            maxProfile.ExtraFlagsB(decoded.RasterCount);
            maxProfile.ExtraFlagsA(decoded.MaxTrailerLength);
            metricsHeader.FontRevisionMajor(decoded.MaxY);
            metricsHeader.CreatedHigh(decoded.MinX);
            metricsHeader.CreatedLow(decoded.MinSkew);
            metricsHeader.ModifiedHigh(decoded.MaxX);
            // After these two checks, FontRevisionMajor holds the smaller of MaxY and MaxBottom
            // and FontRevisionMinor is at least MinTop. For example, MaxY 900 with MaxBottom 850
            // leaves 850.
            if (metricsHeader.FontRevisionMajor() > decoded.MaxBottom)
            {
                metricsHeader.FontRevisionMajor(decoded.MaxBottom);
            }

            if (metricsHeader.FontRevisionMinor() < decoded.MinTop)
            {
                metricsHeader.FontRevisionMinor(decoded.MinTop);
            }
        }

        // A positive postTable Bound is replaced by the final YMin; zero or negative values stay.
        if (postTable.Bound() > 0)
        {
            postTable.Bound(headTable.YMin());
        }

        return SortTables(tables);
    }

    private static StreamResourceBase[] SortTables(StreamResourceBase[] tables)
    {
        string[] order = new string[]
        {
            FourCcTags.KnownTag03, FourCcTags.KnownTag04, FourCcTags.KnownTag06, FourCcTags.KnownTag08,
            FourCcTags.KnownTag05, FourCcTags.KnownTag29, FourCcTags.KnownTag31, FourCcTags.KnownTag27,
            FourCcTags.KnownTag02, FourCcTags.KnownTag11, FourCcTags.KnownTag14, FourCcTags.KnownTag10,
            FourCcTags.KnownTag13, FourCcTags.KnownTag12, FourCcTags.KnownTag28, FourCcTags.KnownTag07,
            FourCcTags.KnownTag09, FourCcTags.KnownTag26
        };
        StreamResourceBase[] sorted = new StreamResourceBase[tables.Length];
        int count = 0;
        // Tables whose tag appears in order come first, in that order and one per tag; every other
        // table follows in input order.
        for (int i = 0; i < order.Length; i++)
        {
            string tag = order[i];
            for (int j = 0; j < tables.Length; j++)
            {
                if (tables[j].header.Tag == tag)
                {
                    sorted[count] = tables[j];
                    count++;
                    break;
                }
            }
        }

        for (int i = 0; i < tables.Length; i++)
        {
            string tag = tables[i].header.Tag;
            bool found = false;
            for (int j = 0; j < count; j++)
            {
                if (tag == sorted[j].header.Tag)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                sorted[count] = tables[i];
                count++;
            }
        }

        return sorted;
    }

    private byte[] WriteFont(StreamResourceBase[] tables)
    {
        // File size is the 12-byte header, plus 16 bytes per directory entry, plus each table
        // length rounded up to a multiple of 4. A 10-byte table takes 12.
        int size = 12 + 16 * tables.Length;
        foreach (StreamResourceBase table in tables)
        {
            size += (int)((table.header.Length + 3u) & ~3u);
        }

        byte[] result = new byte[size];
        int offset = 12 + 16 * tables.Length;
        BigEndianReader5 reader = new BigEndianReader5(result);
        foreach (StreamResourceBase table in tables)
        {
            // Offsets are assigned in the sorted order; the padding bytes stay zero from the new
            // array.
            table.header.Offset = (uint)offset;
            reader.SetPosition(offset);
            Buffer.BlockCopy(table.data, 0, result, offset, table.data.Length);
            // The checksum sums big-endian 32-bit words from the table start over its rounded-up
            // length, so a 10-byte table is summed as three words including two padding zeros.
            table.header.Checksum = CalculateChecksum(reader, (int)table.header.Length);
            offset += (int)((table.header.Length + 3u) & ~3u);
        }

        // entrySelector is floor(log2 n) and searchRange is 2 to that power. For 10 tables these
        // are 3 and 8, written as 128, 3 and a range shift of (10 - 8) * 16 = 32.
        ushort entrySelector = (ushort)(Math.Log10(tables.Length) / Math.Log10(2d));
        ushort searchRange = (ushort)Math.Pow(2d, entrySelector);
        BigEndianWriter3 writer = new BigEndianWriter3(result);
        writer.WriteInt32(65536);
        writer.WriteUInt16((ushort)tables.Length);
        writer.WriteUInt16((ushort)(searchRange * 16));
        writer.WriteUInt16(entrySelector);
        writer.WriteUInt16((ushort)((tables.Length - searchRange) * 16));

        FontHeadTable headTable = null;
        // Directory entries are written in ascending order of the tag's integer value rather than
        // table order; a repeated tag makes SortedList.Add throw.
        SortedList<uint, StreamResourceBase> sortedTables = new SortedList<uint, StreamResourceBase>();
        foreach (StreamResourceBase table in tables)
        {
            sortedTables.Add(FourCcTags.FourCcToUInt(table.header.Tag), table);
        }

        foreach (uint key in sortedTables.Keys)
        {
            StreamResourceBase entry = sortedTables[key];
            writer.WriteUInt32(FourCcTags.FourCcToUInt(entry.header.Tag));
            writer.WriteUInt32(entry.header.Checksum);
            writer.WriteUInt32(entry.header.Offset);
            writer.WriteUInt32(entry.header.Length);
            if (entry.header.Tag == FourCcTags.KnownTag03)
            {
                headTable = (FontHeadTable)entry;
            }
        }

        // Once the whole file is in place, the 32-bit field 8 bytes into the KnownTag03 table is
        // set to the constant minus the sum of every word in the file.
        writer.Seek((int)headTable.header.Offset + 8);
        reader.SetPosition(0);
        writer.WriteUInt32(2981146554u - CalculateChecksum(reader, reader.GetLength()));
        return result;
    }

    private static uint CalculateChecksum(BigEndianReader5 reader, int length)
    {
        uint sum = 0u;
        // Reads length rounded up to 4 bytes from the reader's current position.
        for (int i = 0; i < length; i += 4)
        {
            sum += reader.ReadUInt32();
        }

        return sum;
    }
}
