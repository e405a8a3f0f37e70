/*
 * Rebuilds a complete sfnt font from one whose tables carry compact, delta-coded payloads.
 * ConvertFontTables validates the input and parses head, maxp, hhea and hmtx first. It then walks
 * every table and decodes it, hands it to TrueTypeGlyphCodec, drops it, or copies it. The decoders
 * share one pattern: read counts through BinaryStreamReader2, then rebuild each value as a
 * predicted value plus a correction read from the same stream. Payloads whose leading word is a
 * marker value are instead returned through BlockMath.PrependHeader.
 */
using System.IO;

/// <summary>
/// Rebuilds a font whose hdmx, VDMX, dravivio and glyf tables are stored in a compressed form. Every
/// other table is copied unchanged, except loca and head.
/// </summary>
internal sealed class FontTableConverter
{
    /// <summary>
    /// Returns the bytes produced by ResourceArchive.ToArray. Only the glyf branch uses locflags
    /// and dir, which it forwards unchanged to TrueTypeGlyphCodec.WriteFontTables together with the
    /// output archive and the parsed head.
    /// </summary>
    internal static byte[] ConvertFontTables(byte[] rawFont, byte[] locflags, byte[] dir)
    {
        MemoryStream fontStream = new MemoryStream(rawFont);
        FontHeaderTable head;
        MaxProfileTable maxp;
        try
        {
            SfntValidator ttr = new SfntValidator(fontStream);
            ttr.Validate();
            ttr.SelectTable("head");
            head = FontHeaderTable.ReadFrom(ttr.GetReader());
            ttr.SelectTable("maxp");
            maxp = new MaxProfileTable(ttr.GetReader());
            ttr.SelectTable("hhea");
            HheaTable hhea = new HheaTable(ttr.GetReader());
            ttr.SelectTable("hmtx");
            // hmtx needs hhea's NumberOfHMetrics and maxp's NumGlyphs, so those two are parsed
            // first. hmtx itself must exist before the loop because the hdmx branch predicts
            // widths from it.
            NodeTable hmtx = new NodeTable(ttr.GetReader(), hhea.NumberOfHMetrics, maxp.NumGlyphs);
            // The output archive takes the input directory's version, so the rebuilt font keeps
            // the same sfnt version.
            ResourceArchive tth = new ResourceArchive(ttr.GetTableDirectory().GetVersion());
            foreach (RecordHeader3 tt in ttr.GetTables().Values)
            {
                switch (tt.Tag)
                {
                    case "hdmx":
                    {
                        tth.AddTable(tt.Tag, FontTableConverter.DecodeHdmxTable(ttr.GetTableData(tt.Tag), maxp.NumGlyphs, head.UnitsPerEm, hmtx));
                        break;
                    }
                    case "VDMX":
                    {
                        tth.AddTable(tt.Tag, FontTableConverter.DecodeVdmxTable(ttr.GetTableData(tt.Tag)));
                        break;
                    }
                    // The label is compared with tt.Tag by exact string equality, including its
                    // trailing space.
                    case "dravivio ":
                    {
                        tth.AddTable(tt.Tag, FontTableConverter.DecodeDravivioTable(ttr.GetTableData(tt.Tag)));
                        break;
                    }
                    case "glyf":
                    {
                        // This branch adds nothing to tth directly; WriteFontTables receives the
                        // archive and the shared head object and writes into the archive itself.
                        TrueTypeGlyphCodec.WriteFontTables(tth, ttr.GetTableData(tt.Tag), locflags, dir, head);
                        break;
                    }
                    // No AddTable call in this method uses the loca tag, so any loca in the output
                    // has to come from WriteFontTables.
                    case "loca":
                    {
                        break;
                    }
                    // head is skipped here because it is added exactly once, after the loop.
                    case "head":
                    {
                        break;
                    }
                    default:
                    {
                        tth.AddTable(tt.Tag, ttr.GetTableData(tt.Tag));
                        break;
                    }
                }
            }
            // head is serialized only after every table has been processed, so whatever state
            // WriteFontTables leaves in the shared head object is what gets written, and head
            // always ends up as the last table added.
            tth.AddTable("head", head.ToByteArray());
            return tth.ToArray();
        }
        finally
        {
            // Disposal sits in finally so the input stream is released even when validation or a
            // decoder throws.
            fontStream.Dispose();
        }
    }

    /// <summary>
    /// Decodes one signed 16-bit value per glyph, each stored as a byte-coded difference from the
    /// previous value (starting from 0), and returns the values with two bytes per glyph. A count
    /// of 0 yields an empty array.
    /// </summary>
    internal static byte[] DecodeDravivioTable(byte[] data)
    {
        MemoryStream input = new MemoryStream(data);
        try
        {
            BinaryStreamReader2 rcr = new BinaryStreamReader2(input);
            // The leading count fixes how many values are produced, and the output buffer is
            // presized to two bytes for each value.
            ushort nGlyphs = rcr.ReadUInt16Reversed();
            short nb;
            short n;
            MemoryStream ms = new MemoryStream(nGlyphs * 2);
            try
            {
                BigEndianWriter bew = new BigEndianWriter(ms);
                n = 0;
                for (int i = 0; i < nGlyphs; i++)
                {
                    nb = rcr.ReadUInt8();
                    int sb;
                    int ssb;
                    short bb;
                    byte v;
                    if (nb < 238)
                    {
                        // Codes below 238 are small non-negative steps taken directly: a previous
                        // value of 100 and code 5 give 105.
                        sb = n + nb;
                    }
                    else if (nb >= 248 && nb <= 255)
                    {
                        // Codes 248 to 255 take a second byte for larger positive steps. Code 250
                        // with byte 10 gives v = 2 and a step of 238 * 3 + 10 = 724, so 100
                        // becomes 824.
                        bb = rcr.ReadUInt8();
                        v = (byte)(nb - 248);
                        ssb = (238 * (v + 1)) + bb;
                        sb = n + ssb;
                    }
                    else if (nb >= 239 && nb <= 247)
                    {
                        // Codes 239 to 247 take a second byte for negative steps. Code 240 with
                        // byte 5 gives v = 1 and a step of 238 + 5 = 243, so 100 becomes -143.
                        bb = rcr.ReadUInt8();
                        v = (byte)(nb - 239);
                        ssb = (238 * v) + bb;
                        sb = n + -ssb;
                    }
                    else
                    {
                        // Code 238, the one value below 256 not handled above, is followed by a
                        // full signed 16-bit step.
                        ssb = rcr.ReadInt16Reversed();
                        sb = n + ssb;
                    }

                    // The sum is folded back into the signed 16-bit range. A previous value of
                    // 32000 plus a step of 1000 gives 33000, which becomes 33000 - 65536 = -32536.
                    if (sb < short.MinValue)
                    {
                        sb += 65536;
                    }
                    else if (sb > short.MaxValue)
                    {
                        sb -= 65536;
                    }

                    bew.WriteInt16(sb);
                    // The value just written becomes the base for the next glyph's step.
                    n = (short)sb;
                }

                return ms.ToArray();
            }
            finally
            {
                ms.Dispose();
            }
        }
        finally
        {
            input.Dispose();
        }
    }

    /// <summary>
    /// Rebuilds hdmx by predicting every width with BlockMath.ComputeBlockCount from the device
    /// record, the glyph's hmtx node and unitsPerEm, and then adding a stored correction.
    /// </summary>
    private static byte[] DecodeHdmxTable(byte[] data, ushort numGlyphs, ushort unitsPerEm, NodeTable hmtx)
    {
        MemoryStream input = new MemoryStream(data);
        byte[] result;
        try
        {
            BinaryStreamReader2 rcr = new BinaryStreamReader2(input);
            ushort v = rcr.ReadUInt16Reversed();
            // A leading 0xffff marks a payload that is handed to PrependHeader, with 0xffff - v =
            // 0 as its second argument.
            if (v == 0xffff)
            {
                result = BlockMath.PrependHeader(data, (ushort)(0xffff - v));
            }
            else
            {
                HdmxTable hdmx = new HdmxTable();
                hdmx.format = v;
                // version is filled from the numGlyphs argument, not from a value in the stream.
                hdmx.version = numGlyphs;
                ushort numRecords = rcr.ReadUInt16Reversed();
                // Reading the stored entry size moves the stream on to the per-record byte pairs.
                // ComputeEntrySize is called before the table is serialized.
                hdmx.entrySize = rcr.ReadInt32Reversed();
                hdmx.entries = new HdmxDeviceRecord[numRecords];
                for (int i = 0; i < numRecords; i++)
                {
                    // Each pair gives pixelSize first and maxWidth second.
                    BytePairRecord pair = BytePairRecord.Read(rcr);
                    HdmxDeviceRecord record = new HdmxDeviceRecord();
                    record.maxWidth = pair.Second;
                    record.pixelSize = pair.First;
                    record.widths = new byte[numGlyphs];
                    hdmx.entries[i] = record;
                }

                // The corrections follow the record headers in the same stream, record by record
                // and then glyph by glyph, and DeltaReader continues from that shared position.
                DeltaReader deltas = new DeltaReader(input);
                for (int i = 0; i < numRecords; i++)
                {
                    for (int j = 0; j < numGlyphs; j++)
                    {
                        int width = BlockMath.ComputeBlockCount(hdmx.entries[i], hmtx.GetNode(j), unitsPerEm);
                        short delta = deltas.ReadDelta();
                        // The byte cast keeps the low eight bits. A prediction of 12 with a
                        // correction of -1 stores 11.
                        hdmx.entries[i].widths[j] = (byte)(width + delta);
                    }
                }

                hdmx.ComputeEntrySize();
                result = hdmx.ToByteArray();
            }
        }
        finally
        {
            input.Dispose();
        }

        return result;
    }

    /// <summary>
    /// Rebuilds VDMX. The header and ratio records are copied as they are, and each group's entries
    /// are rebuilt from predictions plus three corrections per entry.
    /// </summary>
    private static byte[] DecodeVdmxTable(byte[] data)
    {
        MemoryStream input = new MemoryStream(data);
        try
        {
            BinaryStreamReader2 rcr = new BinaryStreamReader2(input);
            MemoryStream ms = new MemoryStream();
            try
            {
                ushort version = rcr.ReadUInt16Reversed();
                // 0xffff and 0xfffe mark payloads passed to PrependHeader with 0 or 1 as the
                // second argument. This early return still runs both finally blocks.
                if (version == 0xffff || version == 0xfffe)
                {
                    return BlockMath.PrependHeader(data, (ushort)(0xffff - version));
                }

                BigEndianWriter bew = new BigEndianWriter(ms);
                ushort numRecs = rcr.ReadUInt16Reversed();
                ushort numRatios = rcr.ReadUInt16Reversed();
                bew.WriteUInt16(version);
                bew.WriteUInt16(numRecs);
                bew.WriteUInt16(numRatios);
                // The ratio records are copied verbatim at six bytes each.
                bew.WriteBytes(rcr.ReadBytes(numRatios * 6));
                for (int n = 0; n < numRecs; n++)
                {
                    // Within a group the predicted size starts at 8 and rises by one per entry, so
                    // each flag correction only carries the distance from consecutive sizes.
                    ushort packed = 8;
                    ushort numRecords = rcr.ReadUInt16Reversed();
                    short yMax = rcr.ReadInt16Reversed();
                    short yMin = rcr.ReadInt16Reversed();
                    GlyphBoundsTable group = new GlyphBoundsTable();
                    group.segments = new BinaryRecord[numRecords];
                    // A new DeltaReader is created for each group, after that group's count, yMax
                    // and yMin have been read through rcr from the same stream.
                    DeltaReader deltas = new DeltaReader(input);
                    for (int u = 0; u < numRecords; u++)
                    {
                        group.segments[u] = new BinaryRecord();
                        short paduByte = deltas.ReadDelta();
                        short ph = deltas.ReadDelta();
                        short pv = deltas.ReadDelta();
                        group.segments[u].Flags = (ushort)(packed + paduByte);
                        // Predictions scale yMax and yMin by the size over 2048 with rounding:
                        // size 12 and yMax 1900 give (22800 + 1024) / 2048 = 11. Unary minus
                        // applies before the division, so yMin -500 gives -(-6000 + 1024) / 2048 =
                        // 4976 / 2048 = 2.
                        int tmp = (group.segments[u].Flags * yMax + 1024) / 2048;
                        int tmp2 = -(group.segments[u].Flags * yMin + 1024) / 2048;
                        group.segments[u].OffsetX = (short)(tmp + ph);
                        group.segments[u].OffsetY = (short)(tmp2 + pv);
                        ++packed;
                    }

                    // Each group is written as soon as it is rebuilt, so groups keep their input
                    // order.
                    group.Write(bew);
                }

                return ms.ToArray();
            }
            finally
            {
                ms.Dispose();
            }
        }
        finally
        {
            input.Dispose();
        }
    }
}
