/*
 * Keeps path segments in insertion order with indexed reading, a total of all segment data
 * lengths, and shortcuts to the last segment and its last operand.
 */
using System.Collections.Generic;

/// <summary>
/// Ordered list of path segments.
/// </summary>
internal sealed class SegmentList
{
    private readonly List<PathSegment> segments = new List<PathSegment>();

    public SegmentList()
    {
    }

    internal PathSegment Last()
    {
        // On an empty list this indexes -1 and throws, as does GetLastOperand.
        return this[Count() - 1];
    }

    internal void Add(PathSegment segment)
    {
        segments.Add(segment);
    }

    internal void Clear()
    {
        segments.Clear();
    }

    internal int Count()
    {
        return segments.Count;
    }

    internal int GetTotalLength()
    {
        int total = 0;
        for (int i = 0; i < Count(); i++)
        {
            // Sums each segment's data length; an empty list gives 0.
            total += this[i].GetData().Length;
        }
        return total;
    }

    internal OperandValue GetLastOperand()
    {
        return Last().GetCommand().GetOperands().GetLast();
    }

    internal PathSegment this[int index]
    {
        get
        {
            return segments[index];
        }
    }
}
