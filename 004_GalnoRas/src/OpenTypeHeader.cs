/*
 * Holds an OpenType table-directory header: the version, the table count and three binary-search
 * fields. Read fills every field through byte-reversed reads. Write emits the stored version and
 * table count, then recomputes the search fields from the table count rather than writing the
 * values it read. IsValid accepts only the two listed versions, and only with at least one table.
 */
using System;

internal sealed class OpenTypeHeader
{
    private int _version;
    private ushort _numTables;
    private ushort _searchRange;
    private ushort _entrySelector;
    private ushort _rangeShift;

    public static OpenTypeHeader Read(BinaryStreamReader2 reader)
    {
        var header = new OpenTypeHeader();
        header.SetVersion(reader.ReadInt32Reversed());
        header.SetNumTables(reader.ReadUInt16Reversed());
        header.SetEntrySelector(reader.ReadUInt16Reversed());
        header.SetSearchRange(reader.ReadUInt16Reversed());
        header.SetRangeShift(reader.ReadUInt16Reversed());
        return header;
    }

    public void Write(BigEndianWriter writer)
    {
        writer.WriteInt32(GetVersion());
        writer.WriteUInt16(GetNumTables());
        // For 12 tables, entrySelector = floor(log2 12) = 3, searchRange = 2^3 * 16 = 128, and
        // rangeShift = 12 * 16 - 128 = 64.
        int entrySelector = (int)Math.Floor(Math.Log(GetNumTables(), 2d));
        int searchRange = (int)Math.Pow(2d, entrySelector) * 16;
        int rangeShift = GetNumTables() * 16 - searchRange;
        writer.WriteUInt16(searchRange);
        writer.WriteUInt16(entrySelector);
        writer.WriteUInt16(rangeShift);
    }

    public int GetVersion()
    {
        return _version;
    }

    public void SetVersion(int version)
    {
        _version = version;
    }

    public ushort GetNumTables()
    {
        return _numTables;
    }

    public void SetNumTables(ushort numTables)
    {
        _numTables = numTables;
    }

    public bool IsValid()
    {
        // TrueType outlines (1.0) or CFF outlines ("OTTO")
        if (GetVersion() == 0x00010000 || GetVersion() == 0x4F54544F)
        {
            return GetNumTables() > 0;
        }

        return false;
    }

    internal ushort GetSearchRange()
    {
        return _searchRange;
    }

    private void SetSearchRange(ushort searchRange)
    {
        _searchRange = searchRange;
    }

    internal ushort GetEntrySelector()
    {
        return _entrySelector;
    }

    private void SetEntrySelector(ushort entrySelector)
    {
        _entrySelector = entrySelector;
    }

    internal ushort GetRangeShift()
    {
        return _rangeShift;
    }

    private void SetRangeShift(ushort rangeShift)
    {
        _rangeShift = rangeShift;
    }
}
