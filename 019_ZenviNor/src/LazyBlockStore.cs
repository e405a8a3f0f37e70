/*
 * Holds a byte payload with counts, offsets, steps and a limit behind plain accessors, plus two
 * object arrays that grow on demand. GetEntry and GetPoint create or extend their array so that
 * index i exists, and fill each new slot with a fresh default object. Slots therefore are never
 * null, and an object handed out once is returned again for the same index. The payload list is
 * stored as the reference passed in.
 */
using System;
using System.Collections.Generic;

internal sealed class LazyBlockStore
{
    private FileHeaderInfo2[] entries;
    private SampleStatistics[] points;
    private IList<byte> payload;
    private int rowCount;
    private int columnCount;
    private int depthCount;
    private int levelCount;
    private uint offsetA;
    private uint offsetB;
    private uint stepA;
    private uint stepB;
    private uint limit;

    public IList<byte> GetPayload() => payload;
    public void SetPayload(IList<byte> val) => payload = val;

    public int GetRowCount() => rowCount;
    public void SetRowCount(int val) => rowCount = val;
    public int GetColumnCount() => columnCount;
    public void SetColumnCount(int val) => columnCount = val;
    public int GetDepthCount() => depthCount;
    public void SetDepthCount(int val) => depthCount = val;
    public int GetLevelCount() => levelCount;
    public void SetLevelCount(int val) => levelCount = val;

    public uint GetOffsetA() => offsetA;
    public void SetOffsetA(uint val) => offsetA = val;
    public uint GetOffsetB() => offsetB;
    public void SetOffsetB(uint val) => offsetB = val;
    public uint GetStepA() => stepA;
    public void SetStepA(uint val) => stepA = val;
    public uint GetStepB() => stepB;
    public void SetStepB(uint val) => stepB = val;
    public uint GetLimit() => limit;
    public void SetLimit(uint val) => limit = val;

    /// <summary>
    /// The index must be non-negative; any larger index simply grows the array.
    /// </summary>
    public FileHeaderInfo2 GetEntry(int i)
    {
        EnsureEntries(i);
        return entries[i];
    }

    public SampleStatistics GetPoint(int i)
    {
        EnsurePoints(i);
        return points[i];
    }

    private void EnsureEntries(int i)
    {
        // The first call allocates slots 0 through i and fills every one of them.
        if (entries is null)
        {
            entries = new FileHeaderInfo2[i + 1];
            for (int c = 0; c <= i; c++)
            {
                entries[c] = new FileHeaderInfo2();
            }
        }
        else if (entries.Length < i + 1)
        {
            int l = entries.Length;
            // Array.Resize keeps the existing object references, so earlier slots stay the same
            // instances. For example, length 3 and i = 5 give length 6 with only slots 3 to 5 new.
            Array.Resize(ref entries, i + 1);
            for (int c = l; c <= i; c++)
            {
                entries[c] = new FileHeaderInfo2();
            }
        }
    }

    private void EnsurePoints(int i)
    {
        if (points is null)
        {
            points = new SampleStatistics[i + 1];
            for (int c = 0; c <= i; c++)
            {
                points[c] = new SampleStatistics();
            }
        }
        else if (points.Length < i + 1)
        {
            int l = points.Length;
            Array.Resize(ref points, i + 1);
            for (int c = l; c <= i; c++)
            {
                points[c] = new SampleStatistics();
            }
        }
    }
}
