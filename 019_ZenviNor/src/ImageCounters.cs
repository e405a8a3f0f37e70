// ReSharper disable once CheckNamespace

using System;
using System.Collections.Generic;

/// <summary>
/// A mutable holder for four integer counters and four dictionaries keyed by UInt32, with plain get
/// and set accessors that do no validation. Each setter stores the dictionary reference it is
/// given. IsEmpty is true only when all four integers are zero and all four dictionaries are null,
/// so an allocated but empty dictionary already makes the holder non-empty. A fresh instance starts
/// out empty, because every field keeps its default value until a setter runs.
/// </summary>
internal sealed class ImageCounters
{
    private int pointCount;

    private int rowCount;

    private int lastIndex;

    private int columnCount;

    private Dictionary<UInt32, int> tagIndexes;

    private Dictionary<UInt32, int> tagOffsets;

    private Dictionary<UInt32, int> tagLengths;

    private Dictionary<UInt32, int> tagFlags;

    public bool IsEmpty()
    {
        return GetPointCount() == 0
               && GetRowCount() == 0
               && GetLastIndex() == 0
               && GetColumnCount() == 0
               && GetTagIndexes() == null
               && GetTagOffsets() == null
               && GetTagLengths() == null
               && GetTagFlags() == null;
    }

    public int GetPointCount()
    {
        return pointCount;
    }

    public void SetPointCount(int value)
    {
        pointCount = value;
    }

    public int GetRowCount()
    {
        return rowCount;
    }

    public void SetRowCount(int value)
    {
        rowCount = value;
    }

    public int GetLastIndex()
    {
        return lastIndex;
    }

    public void SetLastIndex(int value)
    {
        lastIndex = value;
    }

    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }

    public Dictionary<UInt32,int> GetTagIndexes()
    {
        return tagIndexes;
    }

    public void SetTagIndexes(Dictionary<UInt32, int> value)
    {
        tagIndexes = value;
    }

    public Dictionary<UInt32,int> GetTagOffsets()
    {
        return tagOffsets;
    }

    public void SetTagOffsets(Dictionary<UInt32, int> value)
    {
        tagOffsets = value;
    }

    public Dictionary<UInt32,int> GetTagLengths()
    {
        return tagLengths;
    }

    public void SetTagLengths(Dictionary<UInt32, int> value)
    {
        tagLengths = value;
    }

    public Dictionary<UInt32,int> GetTagFlags()
    {
        return tagFlags;
    }

    public void SetTagFlags(Dictionary<UInt32, int> value)
    {
        tagFlags = value;
    }
}
