/*
 * Holds counters and statistics for a coded block behind get/set pairs, together with two arrays
 * of per-index records that grow on demand. GetCoefficients and GetHistogram first extend the
 * matching array so the requested index exists, then return the record stored there. Repeated
 * calls with the same index therefore return the same instance.
 */
using System;
using System.Collections.Generic;

internal sealed class CodeBlock
{
    private JpegSegmentInfo[] segments;
    private PassInfo[] passes;
    private IList<byte> outputBytes;
    private int scanIndex;
    private int blockCount;
    private int quality;
    private int passCount;
    private uint minBitCount;
    private uint maxBitCount;
    private uint totalBits;
    private uint symbolCount;
    private uint checksum;

    public IList<byte> GetOutputBytes()
    {
        return outputBytes;
    }

    public void SetOutputBytes(IList<byte> value)
    {
        outputBytes = value;
    }

    public int GetScanIndex()
    {
        return scanIndex;
    }

    public void SetScanIndex(int value)
    {
        scanIndex = value;
    }

    public int GetBlockCount()
    {
        return blockCount;
    }

    public void SetBlockCount(int value)
    {
        blockCount = value;
    }

    public int GetQuality()
    {
        return quality;
    }

    public void SetQuality(int value)
    {
        quality = value;
    }

    public int GetPassCount()
    {
        return passCount;
    }

    public void SetPassCount(int value)
    {
        passCount = value;
    }

    public uint GetMinBitCount()
    {
        return minBitCount;
    }

    public void SetMinBitCount(uint value)
    {
        minBitCount = value;
    }

    public uint GetMaxBitCount()
    {
        return maxBitCount;
    }

    public void SetMaxBitCount(uint value)
    {
        maxBitCount = value;
    }

    public uint GetTotalBits()
    {
        return totalBits;
    }

    public void SetTotalBits(uint value)
    {
        totalBits = value;
    }

    public uint GetSymbolCount()
    {
        return symbolCount;
    }

    public void SetSymbolCount(uint value)
    {
        symbolCount = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public JpegSegmentInfo GetCoefficients(int index)
    {
        EnsureSegments(index);
        return segments[index];
    }

    public PassInfo GetHistogram(int index)
    {
        EnsurePasses(index);
        return passes[index];
    }

    /// <summary>
    /// Grows the array to index + 1 and fills only the new slots, keeping earlier records. For
    /// example, a length of 2 and index 4 resizes to 5 and creates records 2, 3 and 4; a length
    /// already above index leaves the array unchanged.
    /// </summary>
    private void EnsureSegments(int index)
    {
        // A null array counts as length 0, so the first call allocates it.
        int start = segments == null ? 0 : segments.Length;
        if (start >= index + 1)
        {
            return;
        }
        Array.Resize(ref segments, index + 1);
        for (int i = start; i <= index; i++)
        {
            segments[i] = new JpegSegmentInfo();
        }
    }

    /// <summary>
    /// Same growth rule as EnsureSegments, applied to the pass records.
    /// </summary>
    private void EnsurePasses(int index)
    {
        int start = passes == null ? 0 : passes.Length;
        if (start >= index + 1)
        {
            return;
        }
        Array.Resize(ref passes, index + 1);
        for (int i = start; i <= index; i++)
        {
            passes[i] = new PassInfo();
        }
    }
}
