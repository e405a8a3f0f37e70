/*
 * Turns the current cross-reference chunk of an archive stream into byte arrays or strings.
 * AdvanceHeader advances the reader and records the current header. The filter, range and segment
 * tables are found through indices on the xref chunk and opened from the xref table at the current
 * chunk index. ApplyPreFilters yields one decoded copy per filter, while ApplyFilterChain and
 * DecodeStrings yield one item per byte range. Each of these falls back to the input alone when
 * its table is empty or absent.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class RecordParser5 : ArchiveReader3
{
    private HeaderInfo2 currentHeader;

    public RecordParser5(Stream stream) : base(stream)
    {
    }

    /// <summary>
    /// After Perform, a chunk of kind 8 needs nothing more. Otherwise the chunk's own offset is
    /// used if the table holds it and accepts it for this index; if not, an offset is searched by
    /// index. For example, offset 5 stores 6 as the next reference and registers header (index, 6).
    /// When no usable offset is found, the method throws.
    /// </summary>
    public void AdvanceHeader()
    {
        Perform();

        if (GetXrefChunk().GetKind() == 8)
        {
            return;
        }

        int chunkId = GetXrefChunk().GetInternalOffset();
        if (!GetXrefTable().HasCash(chunkId) || !GetXrefTable().HasReferenceResize(GetChunkIndex(), chunkId))
            chunkId = GetXrefTable().SearchOffsetByIndex(GetChunkIndex());
        if (GetXrefTable().HasCash(chunkId))
        {
            SetCurrentHeader(GetXrefChunk());

            int nextoffset = chunkId + 1;
            GetXrefTable().ReferenceResize(GetChunkIndex(), nextoffset);

            InsertDocumentCashDictionaryEntry(new HeaderInfo2(GetChunkIndex(), nextoffset));
            return;
        }

        throw new InvalidOperationException(StringTable2.Lookup(-2076929179));
    }

    /// <summary>
    /// Every filter decodes the original data, not the previous filter's output, so the list holds
    /// one independent result per filter in table order.
    /// </summary>
    public List<byte[]> ApplyPreFilters(byte[] data)
    {
        List<byte[]> result = new List<byte[]>();
        List<FilterDescriptor> filters = ReadFilters();
        if (filters.Count > 0)
        {
            foreach (FilterDescriptor filter in filters)
            {
                byte[] rawData = filter.Decode(data);

                result.Add(rawData);
            }
        }
        else
        {
            result.Add(data);
        }

        return result;
    }

    /// <summary>
    /// Builds one assembled array per byte range; with no ranges, the input array itself is the
    /// only item.
    /// </summary>
    public List<byte[]> ApplyFilterChain(byte[] data)
    {
        List<byte[]> result = new List<byte[]>();
        ByteRange[] ranges = ReadByteRanges();
        DataSegment[] segments = ReadDataSegments();
        if (ranges.Length != 0)
        {
            foreach (ByteRange range in ranges)
            {
                ByteBuffer buffer = AssembleBuffer(data, range, segments);
                result.Add(buffer.ToByteArray());
            }

            return result;
        }
        else
        {
            result.Add(data);
        }

        return result;
    }

    /// <summary>
    /// The full text, decoded with the chunk's encoding, is parsed before any range is read, so
    /// each range's ReadText sees the parsed rules. Without ranges, the whole text is the single
    /// result.
    /// </summary>
    public string[] DecodeStrings(byte[] data, bool nameResolve)
    {
        ByteRange[] ranges = ReadByteRanges();
        int i;
        DataSegment[] segments = ReadDataSegments();
        string rawText = GetXrefChunk().GetEncoding().GetString(data);
        RuleParser parser = new RuleParser(ranges, segments, GetXrefChunk().GetEncoding());

        parser.Parse(rawText);

        if (ranges.Length != 0)
        {
            string[] texts = new string[ranges.Length];

            for (i = 0; i < ranges.Length; i++)
            {
                ByteRange range = ranges[i];
                ByteBuffer buffer = AssembleBuffer(data, range, segments);
                texts[i] = range.ReadText(buffer, parser, nameResolve);
            }

            return texts;
        }

        return new string[]
        {
            rawText
        };
    }

    /// <summary>
    /// Returns an empty list when the xref table lacks the filter table index. Otherwise the record
    /// must start with the expected value, 4 bytes are skipped, and a positive count gives the
    /// number of descriptors read from the same reader.
    /// </summary>
    private List<FilterDescriptor> ReadFilters()
    {
        List<FilterDescriptor> filters = new List<FilterDescriptor>();
        if (!GetXrefTable().HasCash(GetXrefChunk().GetFilterTableIndex()))
        {
            return filters;
        }

        RecordReader5 reader = GetXrefTable().OpenRecord(GetChunkIndex(), GetXrefChunk().GetFilterTableIndex());
        reader.ExpectValue(1178882900u);
        reader.SkipBytes(4);
        for (int count = reader.ReadPositiveInt(), i = 0; i < count; i++)
        {
            FilterDescriptor filter = new FilterDescriptor(reader);
            filters.Add(filter);
        }

        return filters;
    }

    /// <summary>
    /// A directory record at the range table index gives how many property-table records follow it,
    /// at index + 1 + i. Every item across them becomes a range with ranges.Count as its first
    /// argument, so those values run 0, 1, 2 over all tables.
    /// </summary>
    private ByteRange[] ReadByteRanges()
    {
        if (!GetXrefTable().HasCash(GetXrefChunk().GetRangeTableIndex()))
        {
            return new ByteRange[0];
        }

        int i;
        TableDirectory directory = new TableDirectory(GetXrefTable().OpenRecord(GetChunkIndex(), GetXrefChunk().GetRangeTableIndex()));
        List<ByteRange> ranges = new List<ByteRange>();
        for (i = 0; i < directory.TableOffset(); i++)
        {
            PropertyTable table = new PropertyTable(GetXrefTable().OpenRecord(GetChunkIndex(), GetXrefChunk().GetRangeTableIndex() + 1 + i), directory.TableLength(), directory.Entries());
            foreach (PropertyItem item in table.GetItems())
            {
                ByteRange range = new ByteRange(ranges.Count, item.GetValue(), item.GetLength(), item.GetAttributes());
                ranges.Add(range);
            }
        }

        return ranges.ToArray();
    }

    /// <summary>
    /// Uses the same layout as the range table. Each key must parse as an integer, and each item's
    /// index must equal its position in the combined list, so indices run 0, 1, 2 without gaps; any
    /// violation throws.
    /// </summary>
    private DataSegment[] ReadDataSegments()
    {
        if (!GetXrefTable().HasCash(GetXrefChunk().GetSegmentTableIndex()))
        {
            return new DataSegment[0];
        }

        int i;
        TableDirectory directory = new TableDirectory(GetXrefTable().OpenRecord(GetChunkIndex(), GetXrefChunk().GetSegmentTableIndex()));
        List<DataSegment> segments = new List<DataSegment>();
        for (i = 0; i < directory.TableOffset(); i++)
        {
            PropertyTable table = new PropertyTable(GetXrefTable().OpenRecord(GetChunkIndex(), GetXrefChunk().GetSegmentTableIndex() + 1 + i), directory.TableLength(), directory.Entries());
            foreach (PropertyItem item in table.GetItems())
            {
                int id = NumberFormatter3.TryParseInt(item.GetKey());
                if (id == int.MinValue)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076929105));
                }

                DataSegment segment = new DataSegment(id, item.GetPosition(), item.GetLength(), item.GetAttributes());
                int expectedIndex = segments.Count;
                if (item.GetIndex() != expectedIndex)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076929032));
                }

                segments.Add(segment);
            }
        }

        return segments.ToArray();
    }

    /// <summary>
    /// Every segment whose flags equal the range's offset is written into the buffer, and the count
    /// of such segments must equal the range's length. For example, a range of length 2 needs
    /// exactly two matches or it throws.
    /// </summary>
    private static ByteBuffer AssembleBuffer(byte[] data, ByteRange range, DataSegment[] segments)
    {
        ByteBuffer buffer = new ByteBuffer(range.ExtractBytes(data));
        int written = 0;
        foreach (DataSegment segment in segments)
        {
            if (segment.GetFlags() == range.GetOffset())
            {
                range.WriteRange(buffer, data, segment);
                written++;
            }
        }

        if (written != range.GetLength())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076929521));
        }

        return buffer;
    }

    public HeaderInfo2 GetCurrentHeader()
    {
        return currentHeader;
    }

    public void SetCurrentHeader(HeaderInfo2 header)
    {
        currentHeader = header;
    }
}
