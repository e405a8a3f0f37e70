/// <summary>
/// Holds the counts, segments, offsets and lengths of a glyph table.
/// </summary>
internal sealed class GlyphTable2 : IDeepCopy
{
    /// <summary>
    /// The ten unsigned counters here, tableSize included, are exactly the values ResetCounts
    /// clears. The three arrays below are not touched by it.
    /// </summary>
    private uint vertexCount;
    private uint indexCount;
    private uint edgeCount;
    private uint pointCount;
    private uint curveCount;
    private uint contourCount;
    private uint lineCount;
    private uint hintCount;
    private uint flagCount;
    private uint tableSize;
    /// <summary>
    /// The arrays are null until set and are held by reference, so each setter shares the caller's
    /// array.
    /// </summary>
    private OffsetPair3[] segments;
    private uint[] offsets;
    private uint[] lengths;

    public uint GetVertexCount()
    {
        return vertexCount;
    }

    public void SetVertexCount(uint value)
    {
        vertexCount = value;
    }

    public uint GetIndexCount()
    {
        return indexCount;
    }

    public void SetIndexCount(uint value)
    {
        indexCount = value;
    }

    public uint GetEdgeCount()
    {
        return edgeCount;
    }

    public void SetEdgeCount(uint value)
    {
        edgeCount = value;
    }

    public uint GetPointCount()
    {
        return pointCount;
    }

    public void SetPointCount(uint value)
    {
        pointCount = value;
    }

    public uint GetCurveCount()
    {
        return curveCount;
    }

    public void SetCurveCount(uint value)
    {
        curveCount = value;
    }

    public uint GetContourCount()
    {
        return contourCount;
    }

    public void SetContourCount(uint value)
    {
        contourCount = value;
    }

    public uint GetLineCount()
    {
        return lineCount;
    }

    public void SetLineCount(uint value)
    {
        lineCount = value;
    }

    public OffsetPair3[] GetSegments()
    {
        return segments;
    }

    public void SetSegments(OffsetPair3[] value)
    {
        segments = value;
    }

    public uint GetHintCount()
    {
        return hintCount;
    }

    public void SetHintCount(uint value)
    {
        hintCount = value;
    }

    public uint GetFlagCount()
    {
        return flagCount;
    }

    public void SetFlagCount(uint value)
    {
        flagCount = value;
    }

    public uint[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(uint[] value)
    {
        offsets = value;
    }

    public uint[] GetLengths()
    {
        return lengths;
    }

    public void SetLengths(uint[] value)
    {
        lengths = value;
    }

    public uint GetTableSize()
    {
        return tableSize;
    }

    public void SetTableSize(uint value)
    {
        tableSize = value;
    }

    /// <summary>
    /// Sets all counts and the table size to zero.
    /// </summary>
    public void ResetCounts()
    {
        // Segments, offsets and lengths keep their contents, so a reset table still reports its
        // old arrays.
        curveCount = 0u;
        pointCount = 0u;
        edgeCount = 0u;
        vertexCount = 0u;
        tableSize = 0u;
        hintCount = 0u;
        indexCount = 0u;
        lineCount = 0u;
        flagCount = 0u;
        contourCount = 0u;
    }

    public object Clone()
    {
        // MemberwiseClone copies the counters by value but the arrays only by reference. The three
        // array fields are replaced below so the copy does not share them with this table.
        var copy = (GlyphTable2)MemberwiseClone();
        // Both lengths and offsets must be set, because a null one makes .Length throw a
        // NullReferenceException.
        var lengthCount = lengths.Length;
        var offsetCount = offsets.Length;
        copy.lengths = new uint[lengthCount];
        copy.offsets = new uint[offsetCount];
        // Buffer.BlockCopy counts bytes, not elements, hence the multiply by sizeof(uint): 5
        // lengths copy 20 bytes.
        System.Buffer.BlockCopy(lengths, 0, copy.lengths, 0, lengthCount * sizeof(uint));
        System.Buffer.BlockCopy(offsets, 0, copy.offsets, 0, offsetCount * sizeof(uint));
        // Segments go through GeometryCopyHelper.CloneArray, so how deep that copy goes is decided
        // by the helper.
        copy.segments = GeometryCopyHelper.CloneArray(segments);
        return copy;
    }
}
