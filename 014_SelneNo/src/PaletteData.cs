/*
 * Loads a table of 16-bit indices and start/end code ranges from its Offset and exposes them by
 * position; the lists stay empty until Read runs.
 */
using System.Collections.Generic;

internal sealed class PaletteData : RangeInitializer
{
    private int numberOfItems;
    private List<CodeRange> ranges = new List<CodeRange>();
    private List<ushort> indices = new List<ushort>();

    public PaletteData()
    {
    }

    public int GetCount()
    {
        return numberOfItems;
    }

    public int GetEntryCount()
    {
        return ranges.Count;
    }

    public CodeRange GetEntry(int index)
    {
        return ranges[index];
    }

    public int GetIndexCount()
    {
        return indices.Count;
    }

    public ushort GetIndex(int index)
    {
        return indices[index];
    }

    public ushort[] ToIndexArray()
    {
        return indices.ToArray();
    }

    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(Offset);
        numberOfItems = reader.ReadUInt16();
        int rangeCount = reader.ReadUInt16();
        // Reads one index fewer than numberOfItems: 5 gives 4 indices, and 0 or 1 gives none. The
        // ranges follow as start/end pairs, and ValidateOffsets checks them against numberOfItems.
        for (int i = 0; i < numberOfItems - 1; i++)
        {
            indices.Add(reader.ReadUInt16());
        }

        for (int i = 0; i < rangeCount; i++)
        {
            ushort start = reader.ReadUInt16();
            ushort end = reader.ReadUInt16();
            ranges.Add(new CodeRange(start, end));
        }

        RangeInitializer.ValidateOffsets(ranges, numberOfItems);
    }
}
