/*
 * Rebuilds a tagged-table binary from three inflated byte sections. The prefix holds a record
 * table whose entries are sliced into typed or raw entries. Some entries are rebuilt from others,
 * and glyph data is decoded from its prefix entry together with the body and trailer sections. The
 * entries are then ordered, laid out 4-byte aligned after a 12-byte header and a 16-byte directory
 * row each, and given checksums. A whole-file adjustment is written inside the Tag03 entry.
 */
using System;
using System.Collections.Generic;

internal sealed class SectionPacker
{
    private byte[] prefix;
    private byte[] body;
    private byte[] trailer;

    public SectionPacker(BinaryContainer container)
    {
        prefix = ByteCodec.Inflate(container.Prefix);
        body = ByteCodec.Inflate(container.Body);
        trailer = ByteCodec.Inflate(container.Trailer);
    }

    public byte[] Build()
    {
        RecordTableHeader header = new RecordTableHeader(prefix);
        ResourceEntryWriter[] entries = ReadEntries(header);
        return WriteEntries(entries);
    }

    /// <summary>
    /// Each record's Length is used as its start in the prefix and its Flags as its byte count. The
    /// word table must be rebuilt before the residual and glyph steps, which cast its slot to
    /// WordTable.
    /// </summary>
    private ResourceEntryWriter[] ReadEntries(RecordTableHeader header)
    {
        ResourceEntryWriter[] entries = new ResourceEntryWriter[(int)header.EntryCount];
        ImageHeader imageHeader = null;
        Directory2 directory = null;
        ImageHeaderBlock headerBlock = null;
        Footer footer = null;
        int wordTableIndex = 0;
        int residualIndex = 0;
        int glyphIndex = 0;
        int offsetsIndex = 0;
        bool hasWordTable = false;
        bool hasResidual = false;
        bool hasGlyphs = false;
        int index = 0;

        foreach (HeaderRecord4 record in header.Entries)
        {
            // Writing the bound as Flags > prefix.Length - Length cannot wrap, because the first
            // test ensures Length ≤ prefix.Length. For example, a 100-byte prefix with Length 90
            // and Flags 20 gives 20 > 10 and throws.
            if (record.Length > (uint)prefix.Length || record.Flags > (uint)prefix.Length - record.Length)
            {
                throw new ArgumentException();
            }

            byte[] data = new byte[(int)record.Flags];
            Buffer.BlockCopy(prefix, (int)record.Length, data, 0, data.Length);

            if (record.Label == FourCharCode.Tag03)
            {
                directory = new Directory2(data);
                entries[index] = directory;
            }
            else if (record.Label == FourCharCode.Tag13)
            {
                // Tag13 only records its slot here; a raw entry fills it, and the glyph step
                // replaces it later.
                offsetsIndex = index;
            }
            else if (record.Label == FourCharCode.Tag10)
            {
                entries[index] = new ResourceEntryWriter(record.Label, DeltaDecoder.DecodeDeltas(data));
            }
            else if (record.Label == FourCharCode.Tag06)
            {
                imageHeader = new ImageHeader(data);
                entries[index] = imageHeader;
            }
            else if (record.Label == FourCharCode.Tag27)
            {
                residualIndex = index;
                hasResidual = true;
            }
            else if (record.Label == FourCharCode.Tag04)
            {
                headerBlock = new ImageHeaderBlock(data);
                entries[index] = headerBlock;
            }
            else if (record.Label == FourCharCode.Tag05)
            {
                wordTableIndex = index;
                hasWordTable = true;
            }
            else if (record.Label == FourCharCode.Tag12)
            {
                hasGlyphs = true;
                glyphIndex = index;
            }
            else if (record.Label == FourCharCode.Tag31)
            {
                entries[index] = new ResourceEntryWriter(record.Label, HintTableRewriter.Rewrite(data));
            }
            else if (record.Label == FourCharCode.Tag08)
            {
                footer = new Footer(data);
                entries[index] = footer;
            }

            // Tags that only record an index, and any unlisted tag, get a raw entry holding their
            // bytes, which later steps read back as Payload.
            if (entries[index] == null)
            {
                entries[index] = new ResourceEntryWriter(record.Label, data);
            }

            index++;
        }

        // The word table is rebuilt from its raw payload using headerBlock's checksum, so a Tag05
        // record needs a Tag04 record.
        if (hasWordTable)
        {
            entries[wordTableIndex] = new WordTable(headerBlock.Checksum, entries[wordTableIndex].Payload);
        }

        // Reconstruction also needs the Tag06 and Tag03 entries, through imageHeader.Flags and
        // directory.Format.
        if (hasResidual)
        {
            entries[residualIndex] = new ResourceEntryWriter(
                FourCharCode.Tag27,
                ResidualCodec.Reconstruct((WordTable)entries[wordTableIndex], entries[residualIndex].Payload, imageHeader.Flags, directory.Format));
        }

        // Runs whether or not a residual entry was present, so a Tag03 record must exist.
        directory.SetTransformed(hasResidual);

        // The glyph bundle replaces the Tag13 and Tag12 slots. It also pushes bounds and maxima
        // into the directory, image header and header block, which are written out later through
        // those same objects.
        if (hasGlyphs)
        {
            GlyphDataDecoder decoder = new GlyphDataDecoder(entries[glyphIndex].Payload, body, trailer);
            GlyphDataDecoder.GlyphBundle bundle = decoder.BuildBundle(imageHeader.Flags, (WordTable)entries[wordTableIndex]);
            entries[offsetsIndex] = new ResourceEntryWriter(FourCharCode.Tag13, bundle.Offsets);
            entries[glyphIndex] = new ResourceEntryWriter(FourCharCode.Tag12, bundle.PackedGlyphs);
            directory.SetOffsetFormat(bundle.IsLongOffsets ? (short)1 : (short)0);
            directory.SetMaxX(bundle.MaxX);
            directory.SetMaxY(bundle.MaxY);
            directory.SetMinX(bundle.MinX);
            directory.SetMinY(bundle.MinY);
            imageHeader.SetSecondSetting(bundle.MaxElements);
            imageHeader.SetFirstSetting(bundle.MaxInstructionLength);
            headerBlock.SetFlags(bundle.MaxAdvance);
            headerBlock.SetPlaneCount(bundle.MinBearing);
            headerBlock.SetStride(bundle.MinAdvance);
            headerBlock.SetCompression(bundle.MaxBearing);

            // The values are only moved outward to fit the bundle. For example, a channel count of
            // 900 with MaxY 800 becomes 800.
            if (headerBlock.GetChannelCount() > bundle.MaxY)
            {
                headerBlock.SetChannelCount(bundle.MaxY);
            }

            if (headerBlock.GetDepth() < bundle.MinY)
            {
                headerBlock.SetDepth(bundle.MinY);
            }
        }

        // A positive footer value is replaced by the directory's MinY, which the glyph step may
        // just have set.
        if (footer.GetValue() > 0)
        {
            footer.SetValue(directory.GetMinY());
        }

        return SortEntries(entries);
    }

    /// <summary>
    /// Places the first entry found for each listed tag in the listed order, then appends the
    /// entries whose tag was not placed, keeping their input order.
    /// </summary>
    private static ResourceEntryWriter[] SortEntries(ResourceEntryWriter[] entries)
    {
        string[] order = new string[]
        {
            FourCharCode.Tag03, FourCharCode.Tag04, FourCharCode.Tag06, FourCharCode.Tag08,
            FourCharCode.Tag05, FourCharCode.Tag29, FourCharCode.Tag31, FourCharCode.Tag27,
            FourCharCode.Tag02, FourCharCode.Tag11, FourCharCode.Tag14, FourCharCode.Tag10,
            FourCharCode.Tag13, FourCharCode.Tag12, FourCharCode.Tag28, FourCharCode.Tag07,
            FourCharCode.Tag09, FourCharCode.Tag26
        };
        ResourceEntryWriter[] sorted = new ResourceEntryWriter[entries.Length];
        int count = 0;

        for (int i = 0; i < order.Length; i++)
        {
            string label = order[i];
            for (int j = 0; j < entries.Length; j++)
            {
                if (entries[j].EntryHeader.Label == label)
                {
                    sorted[count] = entries[j];
                    count++;
                    break;
                }
            }
        }

        for (int i = 0; i < entries.Length; i++)
        {
            string label = entries[i].EntryHeader.Label;
            bool found = false;
            for (int j = 0; j < count; j++)
            {
                if (label == sorted[j].EntryHeader.Label)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                sorted[count] = entries[i];
                count++;
            }
        }

        return sorted;
    }

    private byte[] WriteEntries(ResourceEntryWriter[] entries)
    {
        // Each payload is padded to a multiple of 4; for example, 13 bytes takes (13+3)&~3 = 16.
        int totalSize = 12 + 16 * entries.Length;
        foreach (ResourceEntryWriter entry in entries)
        {
            totalSize += (int)((entry.EntryHeader.Flags + 3u) & ~3u);
        }

        byte[] output = new byte[totalSize];
        int position = 12 + 16 * entries.Length;
        BigEndianReader4 reader = new BigEndianReader4(output);

        foreach (ResourceEntryWriter entry in entries)
        {
            // Length receives the payload's start and Offset its checksum. The directory rows
            // below therefore carry tag, checksum, start and size.
            entry.EntryHeader.Length = (uint)position;
            reader.SetPosition(position);
            Buffer.BlockCopy(entry.Payload, 0, output, position, entry.Payload.Length);
            // The padding bytes are still zero from the fresh array, so summing the rounded-up
            // size (a 6-byte payload reads two words) adds nothing extra.
            entry.EntryHeader.Offset = ComputeChecksum(reader, (int)entry.EntryHeader.Flags);
            position += (int)((entry.EntryHeader.Flags + 3u) & ~3u);
        }

        // entrySelector is floor(log2(count)) and searchRange the largest power of two not above
        // count. For example, 11 entries give selector 3 and range 8, written as 128, 3 and
        // (11-8)*16 = 48.
        ushort entrySelector = (ushort)(Math.Log10((double)entries.Length) / Math.Log10(2d));
        ushort searchRange = (ushort)Math.Pow(2d, (double)entrySelector);
        BigEndianWriter2 writer = new BigEndianWriter2(output);
        writer.WriteInt32(65536);
        writer.WriteUInt16((ushort)entries.Length);
        writer.WriteUInt16((ushort)(searchRange * 16));
        writer.WriteUInt16(entrySelector);
        writer.WriteUInt16((ushort)((entries.Length - searchRange) * 16));

        Directory2 directory = null;
        // Directory rows are written in ascending order of the tag's integer value, independent of
        // payload order; a repeated tag makes SortedList.Add throw.
        SortedList<uint, ResourceEntryWriter> byTag = new SortedList<uint, ResourceEntryWriter>();
        foreach (ResourceEntryWriter entry in entries)
        {
            byTag.Add(FourCharCode.FourCcToUInt(entry.EntryHeader.Label), entry);
        }

        foreach (uint key in byTag.Keys)
        {
            ResourceEntryWriter entry = byTag[key];
            writer.WriteUInt32(FourCharCode.FourCcToUInt(entry.EntryHeader.Label));
            writer.WriteUInt32(entry.EntryHeader.Offset);
            writer.WriteUInt32(entry.EntryHeader.Length);
            writer.WriteUInt32(entry.EntryHeader.Flags);
            if (entry.EntryHeader.Label == FourCharCode.Tag03)
            {
                directory = (Directory2)entry;
            }
        }

        // Writes, at byte 8 of the Tag03 payload, the constant minus the wrapping 32-bit sum of
        // the whole output as it stands.
        writer.SetPosition((int)directory.EntryHeader.Length + 8);
        reader.SetPosition(0);
        writer.WriteUInt32(2981146554u - ComputeChecksum(reader, reader.GetLength()));
        return output;
    }

    /// <summary>
    /// Adds big-endian words from the reader's current position with uint wraparound, rounding
    /// length up to whole words, so the caller sets the position first.
    /// </summary>
    private static uint ComputeChecksum(BigEndianReader4 reader, int length)
    {
        uint sum = 0u;
        for (int i = 0; i < length; i += 4)
        {
            sum += reader.ReadUInt32();
        }

        return sum;
    }
}
