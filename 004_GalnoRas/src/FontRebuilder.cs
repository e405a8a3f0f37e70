/*
 * Repacking runs in one pass. The font is loaded and validated, and head, maxp, hhea and hmtx are
 * read for units per em, glyph count and per-glyph metrics. Each table record then goes into a
 * ResourceArchive: re-encoded, emptied for loca, routed through GlyphTableWriter for glyf, or
 * copied as is. The archive bytes become the first block of the returned set. The hdmx and VDMX
 * encoders predict each value and write the signed difference with BitWriter3. They return the raw
 * table behind a BlockMath.PrependHeader marker once their output would outgrow the input.
 */
using System;
using System.IO;

/// <summary>
/// Repacks an sfnt font into a smaller archive. hdmx, VDMX and dravivio get their own encoders, and the
/// glyph data goes into a separate block set.
/// </summary>
internal sealed class FontRebuilder
{
    internal static ByteBlocks RebuildFont(System.Byte[] fontData)
    {
        // The stream over the input bytes is disposed in the finally block on every path,
        // including the early null return.
        System.IO.MemoryStream input = new System.IO.MemoryStream(fontData);
        try
        {
            SfntValidator font = new SfntValidator(input);
            // A font that fails to load yields null rather than an empty block set.
            if (!font.Load())
            {
                return null;
            }
            font.Validate("head");
            FontHeaderTable head = FontHeaderTable.ReadFrom(font.GetReader());
            font.Validate("maxp");
            MaxProfileTable maxp = new MaxProfileTable(font.GetReader());
            font.Validate("hhea");
            HheaTable hhea = new HheaTable(font.GetReader());
            font.Validate("hmtx");
            // Per-glyph metrics come from hmtx, sized by the hhea metric count and the maxp glyph
            // count; the hdmx encoder uses them to predict widths.
            NodeTable metrics = new NodeTable(font.GetReader(), hhea.NumberOfHMetrics, maxp.NumGlyphs);
            ResourceArchive archive = new ResourceArchive(font.GetTableDirectory().GetVersion());
            // Starts empty, so a font without glyf returns a set whose only content is the archive
            // stored after the loop.
            ByteBlocks blocks = new ByteBlocks();
            foreach (RecordHeader3 record in font.GetTables().Values)
            {
                System.String tag = record.Tag;
                switch (tag)
                {
                    case "hdmx":
                        System.Byte[] bytes = FontRebuilder.EncodeGlyphs(font.GetTableData(tag), maxp.NumGlyphs, head.UnitsPerEm, metrics);
                        archive.AddTable(tag, bytes);
                        continue;
                    case "VDMX":
                        archive.AddTable(tag, FontRebuilder.RebuildVdmx(font.GetTableData(tag)));
                        continue;
                    case "dravivio ":
                        archive.AddTable(tag, FontRebuilder.CompressDravivio(font.GetTableData(tag)));
                        continue;
                    case "loca":
                        archive.AddTable(tag, new byte[0]);
                        continue;
                    case "glyf":
                        // The glyph block set replaces blocks; its first block is stored here as
                        // the glyf table data, before the step after the loop overwrites that slot
                        // with the archive.
                        blocks = GlyphTableWriter.BuildLocaTable(font, head.HasShortOffsets());
                        archive.AddTable(tag, blocks.GetFirstBlock());
                        continue;
                }
                archive.AddTable(tag, font.GetTableData(tag));
            }
            // Must run after the loop, because the archive is complete only once every table has
            // been added.
            blocks.SetFirstBlock(archive.ToArray());
            return blocks;
        }
        finally
        {
            ((System.IDisposable)input).Dispose();
        }
    }

    /// <summary>
    /// Delta-codes dravivio values. Output is a 16-bit count, then one code per value: a single byte
    /// 0..237 for small non-negative deltas, a prefix byte plus a remainder byte for magnitudes up
    /// to 2141, or 238 followed by the raw 16-bit delta. An odd trailing input byte is ignored by
    /// the halving.
    /// </summary>
    internal static System.Byte[] CompressDravivio(System.Byte[] data)
    {
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(data))
        {
            BinaryStreamReader2 reader = new BinaryStreamReader2(input);
            using (System.IO.MemoryStream output = new System.IO.MemoryStream())
            {
                BigEndianWriter writer = new BigEndianWriter(output);
                int count = data.Length / 2;
                writer.WriteInt16(count);
                int previous = 0;
                for (int i = 0; i < count; i++)
                {
                    // Each value is diffed against the previous one, starting from 0. Example:
                    // values 100 then 400 give deltas 100 and 300; 100 is written as the single
                    // byte 100, and 300 has quotient 1 and is written as 248 then 62.
                    short value = reader.ReadInt16Reversed();
                    int delta = value - previous;
                    previous = (int)value;
                    bool negative = delta < 0;
                    int magnitude = negative ? 0 - delta : delta;
                    int quotient = magnitude / 238;
                    if (quotient <= 8 && delta != -32768)
                    {
                        // Negative deltas use prefixes 239..247 for quotients 0..8, then the
                        // remainder byte; for example -5 becomes 239, 5.
                        if (negative)
                        {
                            int prefix = 239 + quotient;
                            writer.WriteByte((byte)prefix);
                            magnitude -= quotient * 238;
                            writer.WriteByte((byte)magnitude);
                            continue;
                        }
                        // Positive deltas of 238 or more use prefixes 248..255 for quotients 1..8;
                        // below 238 only the remainder byte is written.
                        if (quotient > 0)
                        {
                            int prefix = 248 + quotient - 1;
                            writer.WriteByte((byte)prefix);
                            magnitude -= quotient * 238;
                        }
                        writer.WriteByte((byte)magnitude);
                        continue;
                    }
                    // Deltas whose quotient is above 8, that is whose magnitude is above 2141,
                    // fall through to the escape byte and a 16-bit delta.
                    writer.WriteByte(238);
                    writer.WriteInt16(delta);
                }
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Re-encodes hdmx: the table header and every device record header are written unchanged. Then
    /// each width is written as its difference from a width that BlockMath.ComputeBlockCount
    /// predicts from the record, the glyph's metric node and units per em.
    /// </summary>
    internal static System.Byte[] EncodeGlyphs(System.Byte[] data, System.UInt16 glyphCount, System.UInt16 unitsPerEm, NodeTable metrics)
    {
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(data))
        {
            HdmxTable table = HdmxTable.Read(new BinaryStreamReader2(input), (int)glyphCount);
            using (System.IO.MemoryStream output = new System.IO.MemoryStream())
            {
                BigEndianWriter writer = new BigEndianWriter(output);
                table.WriteHeader(writer);
                for (int i = 0; i < table.entries.Length; i++)
                {
                    table.entries[i].WriteHeader(writer);
                }
                // The bit writer appends to the same output stream, so all headers must be written
                // before it starts.
                BitWriter3 bits = new BitWriter3(output);
                int bitCount = 0;
                for (int i = 0; i < table.entries.Length; i++)
                {
                    HdmxDeviceRecord record = table.entries[i];
                    for (int j = 0; j < record.widths.Length; j++)
                    {
                        byte width = record.widths[j];
                        int predicted = BlockMath.ComputeBlockCount(table.entries[i], metrics.GetNode(j), unitsPerEm);
                        int delta = (int)width - predicted;
                        // The size estimate is 8 bytes plus the bits so far plus |delta| + 2,
                        // rounded up to bytes; with 700 bits and delta 3 that is 8 + 89 = 97,
                        // allowed for a 100-byte input. Once it exceeds the input length, the
                        // original bytes are returned behind a header of 0xffff minus the format.
                        if (8 + (bitCount + System.Math.Abs(delta) + 2 + 7) / 8 > data.Length)
                        {
                            return BlockMath.PrependHeader(data, (System.UInt16)(0xffff - table.format));
                        }
                        // WriteRunLength returns the bits it used, which feed the next size check.
                        bitCount += bits.WriteRunLength((short)delta);
                    }
                }
                bits.WriteEndMarker();
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Rebuilds VDMX: the version, record and ratio counts, the 4-byte ratio entries and the group
    /// offsets are copied unchanged, then each group is re-encoded by WriteGroup.
    /// </summary>
    internal static System.Byte[] RebuildVdmx(System.Byte[] data)
    {
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(data))
        {
            BinaryStreamReader2 reader = new BinaryStreamReader2(input);
            System.UInt16 version = reader.ReadUInt16Reversed();
            System.UInt16 recordCount = reader.ReadUInt16Reversed();
            System.UInt16 ratioCount = reader.ReadUInt16Reversed();
            using (System.IO.MemoryStream output = new System.IO.MemoryStream())
            {
                BigEndianWriter writer = new BigEndianWriter(output);
                writer.WriteUInt16(version);
                writer.WriteUInt16(recordCount);
                writer.WriteUInt16(ratioCount);
                writer.WriteBytes(reader.ReadBytes(4 * ratioCount));
                System.UInt16[] offsets = new System.UInt16[(int)ratioCount];
                for (int i = 0; i < ratioCount; i++)
                {
                    offsets[i] = reader.ReadUInt16Reversed();
                    writer.WriteUInt16(offsets[i]);
                }
                GlyphBoundsTable[] groups = new GlyphBoundsTable[(int)ratioCount];
                for (int i = 0; i < ratioCount; i++)
                {
                    // Offsets are used as absolute positions within the table data; the offsets
                    // already copied to the output still hold these input positions.
                    reader.BaseStream.Position = (long)offsets[i];
                    groups[i] = GlyphBoundsTable.Read(reader);
                }
                for (int i = 0; i < ratioCount; i++)
                {
                    FontRebuilder.WriteGroup(writer, groups[i]);
                    // Checked after each group: once the output is longer than the input, the raw
                    // table is returned behind a header of 0xffff minus the version, e.g. 0xfffe
                    // for version 1.
                    if (output.Position > data.Length)
                    {
                        return BlockMath.PrependHeader(data, (System.UInt16)(0xffff - version));
                    }
                }
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Writes the record count and the group's X and Y origins, then three bit codes per record.
    /// The expected height starts at 8 and grows by one per record, so record i is compared with 8
    /// + i.
    /// </summary>
    private static void WriteGroup(BigEndianWriter writer, GlyphBoundsTable group)
    {
        writer.WriteUInt16(group.segments.Length);
        writer.WriteInt16(group.GetOriginX());
        writer.WriteInt16(group.GetOriginY());
        System.UInt16 height = 8;
        // The writer's stream is cast to MemoryStream, so this works only when the BigEndianWriter
        // wraps one.
        BitWriter3 bits = new BitWriter3((System.IO.MemoryStream)(object)writer.GetStream());
        foreach (BinaryRecord record in group.segments)
        {
            FontRebuilder.WriteRecord(bits, record, group, (int)height);
            height = (ushort)((int)height + 1);
        }
        bits.WriteEndMarker();
    }

    private static void WriteRecord(BitWriter3 bits, BinaryRecord record, GlyphBoundsTable group, int height)
    {
        // Predicted X is Flags times origin X divided by 2048, rounded by first adding 1024; e.g.
        // Flags 10 with origin 1000 gives 11024 / 2048 = 5. Predicted Y is the same formula on
        // origin Y, negated.
        int predictedX = (record.Flags * group.GetOriginX() + 1024) / 2048;
        int predictedY = -((record.Flags * group.GetOriginY() + 1024) / 2048);
        int heightDelta = record.Flags - height;
        int xDelta = record.OffsetX - predictedX;
        int yDelta = record.OffsetY - predictedY;
        // The three differences are cast to short before encoding, so only their low 16 bits are
        // passed on.
        bits.WriteRunLength((short)heightDelta);
        bits.WriteRunLength((short)xDelta);
        bits.WriteRunLength((short)yDelta);
    }
}
