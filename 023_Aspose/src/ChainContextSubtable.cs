/*
 * Holds a chained context subtable's backtrack, input and lookahead coverage tables together with
 * its lookup records, and fills them from a DataReader. All four lists start empty, so the getters
 * return nothing useful until ReadFrom has run.
 */
using System.Collections.Generic;

internal class ChainContextSubtable : Command
{
    protected List<CmapTable> inputGlyphs = new List<CmapTable>();

    protected List<CmapTable> lookaheadGlyphs = new List<CmapTable>();

    protected List<CmapTable> backtrackGlyphs = new List<CmapTable>();

    protected List<LookupRecord> records = new List<LookupRecord>();

    internal ChainContextSubtable(long offset, int format)
        : base(offset, format)
    {
    }

    public List<CmapTable> GetInputGlyphs()
    {
        return inputGlyphs;
    }

    public List<CmapTable> GetLookaheadGlyphs()
    {
        return lookaheadGlyphs;
    }

    public List<CmapTable> GetBacktrackGlyphs()
    {
        return backtrackGlyphs;
    }

    public int GetRecordCount()
    {
        return records.Count;
    }

    public LookupRecord GetRecord(int index)
    {
        return records[index];
    }

    /// <summary>
    /// Returns a new array on each call, so changes to it do not reach records.
    /// </summary>
    public LookupRecord[] GetRecords()
    {
        return records.ToArray();
    }

    internal override string GetSubtableName()
    {
        return ResourceCache.Lookup(596730005);
    }

    internal override void ReadFrom(DataReader reader)
    {
        // Reading starts two bytes past the subtable offset; the reader seeks there only when it
        // is not already in place.
        if (reader.GetPosition() != (long)(ulong)(tableOffset + 2u))
        {
            reader.Seek((long)(tableOffset + 2u));
        }

        // The first offset list read becomes the backtrack coverages, the second the input
        // coverages and the third the lookahead coverages.
        List<ushort> obj = IndexReader.ReadIndexList(reader);
        List<ushort> list = IndexReader.ReadIndexList(reader);
        List<ushort> list2 = IndexReader.ReadIndexList(reader);
        ushort num = reader.ReadUInt16();
        // A record count of 65535 is rejected with a DecodeException that names this subtable.
        if (num == 65535)
        {
            throw new DecodeException(string.Format(ResourceCache.Lookup(596730106), GetSubtableName()));
        }

        for (int i = 0; i < num; i++)
        {
            // Each record is read as two consecutive UInt16 values.
            records.Add(new LookupRecord(reader.ReadUInt16(), reader.ReadUInt16()));
        }

        BoundedCounterBase.Check<LookupRecord>(records, list.Count);
        // Coverage offsets are relative to the subtable offset and are read after the records:
        // input first, then lookahead, then backtrack. Each list keeps the order of its offsets.
        foreach (ushort item in list)
        {
            GetInputGlyphs().Add(IndexReader.ReadTable(new CmapTable(tableOffset, item), reader));
        }

        foreach (ushort item2 in list2)
        {
            GetLookaheadGlyphs().Add(IndexReader.ReadTable(new CmapTable(tableOffset, item2), reader));
        }

        foreach (ushort item3 in obj)
        {
            GetBacktrackGlyphs().Add(IndexReader.ReadTable(new CmapTable(tableOffset, item3), reader));
        }
    }
}
