/*
 * Parses an index record from a fixed stream offset. The record holds two ushort lists, a counted
 * run of extra indices and a list of ushort pairs. The parsed pairs are checked against the stored
 * extra count. The accessors expose counts and array copies of what ReadBody filled in.
 */
using System.Collections.Generic;

internal sealed class SegmentIndex : DwfRecordBase
{
    /// <summary>
    /// Null until ReadBody runs, so CountFirstIndices and ToFirstIndexArray need ReadBody first;
    /// the same holds for secondIndices.
    /// </summary>
    private List<ushort> firstIndices;
    private List<ushort> secondIndices;
    private List<ushort> extraIndices = new List<ushort>();
    private List<UShortPair> segments = new List<UShortPair>();

    internal SegmentIndex(long offset) : base(offset)
    {
    }

    public int CountFirstIndices()
    {
        return firstIndices.Count;
    }

    public ushort[] ToFirstIndexArray()
    {
        return firstIndices.ToArray();
    }

    /// <summary>
    /// The count written in the stream is one more than the number of values stored, so this
    /// returns that stored count.
    /// </summary>
    public int ExtraIndexCount()
    {
        return extraIndices.Count + 1;
    }

    public ushort[] ToExtraIndexArray()
    {
        return extraIndices.ToArray();
    }

    public int CountSecondIndices()
    {
        return secondIndices.Count;
    }

    public ushort[] ToSecondIndexArray()
    {
        return secondIndices.ToArray();
    }

    public int SegmentCount()
    {
        return segments.Count;
    }

    public UShortPair GetSegment(int index)
    {
        return segments[index];
    }

    public UShortPair[] ToSegmentArray()
    {
        return segments.ToArray();
    }

    internal override void ReadBody(BinaryStreamReader3 reader)
    {
        reader.SetPosition(startOffset);
        firstIndices = ReadShortList(reader);
        ushort extraCount = reader.ReadUInt16();
        // A stored count of 4 reads 3 values; a count of 0 reads none, and ExtraIndexCount still
        // reports 1.
        for (int i = 0; i < extraCount - 1; i++)
        {
            // extraIndices and segments are appended to and never cleared, so a second ReadBody
            // adds to the earlier results.
            extraIndices.Add(reader.ReadUInt16());
        }
        secondIndices = ReadShortList(reader);
        ushort segmentCount = reader.ReadUInt16();
        for (int i = 0; i < segmentCount; i++)
        {
            segments.Add(new UShortPair(reader.ReadUInt16(), reader.ReadUInt16()));
        }
        // The check runs only after every pair is read and uses the count as stored in the stream.
        RangeElementBase.ValidateItemBounds(segments, ExtraIndexCount());
    }
}
