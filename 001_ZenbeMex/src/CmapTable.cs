/*
 * Reads a font's cmap table, keeps one subtable to stand for it, and writes such a table back out.
 * ReadTable checks the version and reads every encoding record, peeking at each subtable's format
 * on the way. CreateFromRecords then walks a fixed preference list and hands the first matching
 * record to IndexedRangeTable, Format4Reader or Format2Reader, wrapping the key/value mappings in
 * a concrete subclass. BuildGlyphMap joins those mappings with per-glyph bounds into a
 * ListLevelCache. WriteTo lays out the header, the records and the subclass-supplied subtable
 * bytes, computing each offset from the byte lengths before it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Base class for font character-to-glyph mapping tables.
/// </summary>
internal abstract class CmapTable : CmapBase
{
    /// <summary>
    /// Key/value pairs that BuildGlyphMap turns into aliases from each key to a glyph index;
    /// SetMappings replaces the whole set.
    /// </summary>
    public Deferred<int> Mappings;

    /// <summary>
    /// Subtable format number supplied by the subclass at construction.
    /// </summary>
    protected readonly int Format;

    public static CmapTable ReadTable(BinaryDataReader reader)
    {
        // The first uint16 is the table version; any value other than 0 is rejected before the
        // record count is read.
        if (reader.ReadUInt16() != 0)
            throw new InvalidOperationException(StringTable.GetString(1247144702));

        int count = reader.ReadUInt16();
        CmapRecord[] records = ReadRecords(reader, count);
        return CreateFromRecords(reader, records);
    }

    protected CmapTable(Deferred<int> mappings, int format)
    {
        Mappings = mappings;
        Format = format;
    }

    private static CmapRecord[] ReadRecords(BinaryDataReader reader, int count)
    {
        // The version and count fields take 2 bytes each, so the table start lies 4 bytes back,
        // and every record's subtable offset is relative to that start.
        long tableOffset = reader.Stream.Position - 4;
        CmapRecord[] records = new CmapRecord[count];

        for (int i = 0; i < count; i++)
        {
            int platformId = reader.ReadUInt16();
            int encodingId = reader.ReadUInt16();
            int subtableOffset = reader.ReadUInt32();
            long recordEnd = reader.Stream.Position;
            long subtablePosition = tableOffset + subtableOffset;
            // Seeks to the subtable only to read its leading format field, then restores the
            // position to the next 8-byte record so the loop keeps reading records in sequence.
            reader.Stream.Position = subtablePosition;
            int format = reader.ReadUInt16();
            reader.Stream.Position = recordEnd;
            records[i] = new CmapRecord(platformId, encodingId, format, subtablePosition);
        }

        return records;
    }

    private static CmapTable CreateFromRecords(BinaryDataReader reader, CmapRecord[] records)
    {
        // Preference order, first hit wins: platform 3/encoding 10/format 12, then 3/0/4, then
        // 3/1/4, then platform 0 with format 4, then platform 3 with format 2.
        CmapRecord record = FindRecord(records, 3, 10, 12);
        if (record != null)
        {
            IndexedRangeTable rangeTable = IndexedRangeTable.ReadFrom(reader, record);
            return new RangeCmapTable(rangeTable.GetMappings(), rangeTable.GetFormat());
        }

        record = FindRecord(records, 3, 0, 4);
        if (record != null)
        {
            Format4Reader subtable = Format4Reader.Read(reader, record);
            return new EncodedCmapTable(subtable.GetMappings(), subtable.GetFormat(), record.GetPlatformId(), record.GetEncodingId());
        }

        record = FindRecord(records, 3, 1, 4);
        if (record != null)
        {
            Format4Reader subtable = Format4Reader.Read(reader, record);
            return new EncodedCmapTable(subtable.GetMappings(), subtable.GetFormat(), record.GetPlatformId(), record.GetEncodingId());
        }

        // This overload and the next match on platform and format only, and the tables they build
        // are tagged as platform 3, encoding 1 whatever the record's own ids are.
        record = FindRecord(records, 0, 4);
        if (record != null)
        {
            Format4Reader subtable = Format4Reader.Read(reader, record);
            return new EncodedCmapTable(subtable.GetMappings(), subtable.GetFormat(), 3, 1);
        }

        record = FindRecord(records, 3, 2);
        if (record != null)
        {
            Format2Reader subtable = Format2Reader.Read(reader, record);
            return new EncodedCmapTable(subtable.GetMappings(), subtable.GetFormat(), 3, 1);
        }

        // Reached when no record matches any entry in the list, so a font with only other
        // subtables cannot be loaded.
        throw new InvalidOperationException(StringTable.GetString(1247144657));
    }

    private static CmapRecord FindRecord(CmapRecord[] records, int platformId, int encodingId, int format)
    {
        foreach (CmapRecord record in records)
            if (record.GetPlatformId() == platformId && record.GetEncodingId() == encodingId && record.GetFormat() == format)
                return record;

        return null;
    }

    private static CmapRecord FindRecord(CmapRecord[] records, int platformId, int format)
    {
        foreach (CmapRecord record in records)
            if (record.GetPlatformId() == platformId && record.GetFormat() == format)
                return record;

        return null;
    }

    /// <summary>
    /// Builds the glyph map from the given entries and the character mappings of this table.
    /// </summary>
    public ListLevelCache BuildGlyphMap(RowSource source, CellMarginSource offsets, int count)
    {
        // One primary entry per glyph 0..count-1; when offsets is null, the last two bounds values
        // repeat the entry's own two values.
        ListLevelCache result = new ListLevelCache(count);

        for (int i = 0; i < count; ++i)
        {
            CellResult entry = source.GetEntry(i);
            ColumnBounds bounds;

            if (offsets != null)
            {
                CellSpacingPair pair = offsets.GetEntry(i);
                bounds = new ColumnBounds(i, entry.GetFirstValue(), entry.GetSecondValue(), pair.First, pair.Second);
            }
            else
            {
                bounds = new ColumnBounds(i, entry.GetFirstValue(), entry.GetSecondValue(), entry.GetFirstValue(), entry.GetSecondValue());
            }

            result.StorePrimary(bounds);
        }

        // The default comes from glyph 0's entry, and key ushort.MaxValue is aliased to glyph 0
        // before the table's own mappings are applied.
        result.SetDefault(result.GetPrimary(0));

        result.Alias(ushort.MaxValue, 0);

        for (int j = 0; j < Mappings.GetCount(); ++j)
        {
            int key = Mappings.GetKey(j);
            // Mapped indices outside 0..count-1 are dropped: with count 300, a pair mapping to
            // index 500 adds no alias.
            int index = Mappings.GetValue(j);

            // Ignore invalid indices.
            if (index >= 0 && index < count)
                result.Alias(key, index);
        }

        return result;
    }

    public void SetMappings(Deferred<int> mappings)
    {
        this.Mappings = mappings;
    }

    internal override void WriteTo(BinaryWriter2 writer)
    {
        // Every subtable is serialized first so its byte length is known before the record offsets
        // are written.
        EncodedBlock[] entries = this.GetEntries();
        List<byte[]> entryData = new List<byte[]>();

        for (int n = 0; n < entries.Length; ++n)
            entryData.Add(entries[n].ToBytes());

        writer.WriteUInt16(0);
        writer.WriteUInt16(entries.Length);

        // Offsets count from the table start: 4 header bytes plus 8 per record. With 2 entries
        // whose first subtable is 100 bytes long, the offsets are 20 and 120.
        int offset = 4 + 8 * entries.Length;
        for (int i = 0; i < entries.Length; i++)
        {
            writer.WriteUInt16(entries[i].GetPlatformId());
            writer.WriteUInt16(entries[i].GetEncodingId());
            writer.Write((uint)offset);
            offset += entryData[i].Length;
        }

        for (int i = 0; i < entries.Length; i++)
            writer.Write(entryData[i]);
    }

    protected abstract EncodedBlock[] GetEntries();

    public abstract bool IsCompact();

    /// <summary>
    /// Reads the encoding records without reading the subtables.
    /// </summary>
    internal static CmapRecord[] ReadRecordTable(BinaryDataReader reader)
    {
        // Same header check as ReadTable; the reader must sit at the table start.
        if (reader.ReadUInt16() != 0)
            throw new InvalidOperationException(StringTable.GetString(1247144702));

        int count = reader.ReadUInt16();
        return ReadRecords(reader, count);
    }
}
