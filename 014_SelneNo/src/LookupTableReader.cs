/*
 * Reads a table from a big-endian stream after seeking to cglm. The table holds a 16-bit length, a
 * 16-bit entry count, length minus one 16-bit indices, and then count pairs of 16-bit values kept
 * as VersionInfo entries. The entries and the length are then passed to
 * RangeTrackerBase.ValidateItems.
 */
using System.Collections.Generic;

internal sealed class LookupTableReader : RangeTrackerBase
{
    private int _length;
    private List<VersionInfo> _entries = new List<VersionInfo>();
    private List<ushort> _indices = new List<ushort>();

    public LookupTableReader()
    {
    }

    public int GetLength()
    {
        return _length;
    }

    public int GetEntryCount()
    {
        return _entries.Count;
    }

    public VersionInfo GetEntry(int index)
    {
        return _entries[index];
    }

    public int GetIndexCount()
    {
        return _indices.Count;
    }

    public ushort GetIndex(int index)
    {
        return _indices[index];
    }

    public ushort[] GetIndices()
    {
        return _indices.ToArray();
    }

    internal override void ReadFrom(BigEndianReader5 reader)
    {
        reader.Seek(cglm);

        _length = reader.ReadUInt16();
        int count = reader.ReadUInt16();

        // A length of 5 reads four indices, while a length of 0 or 1 reads none.
        for (int i = 0; i < _length - 1; i++)
        {
            _indices.Add(reader.ReadUInt16());
        }

        for (int i = 0; i < count; i++)
        {
            ushort x = reader.ReadUInt16();
            ushort y = reader.ReadUInt16();
            _entries.Add(new VersionInfo(x, y));
        }

        RangeTrackerBase.ValidateItems(_entries, _length);
    }
}
