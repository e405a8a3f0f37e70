/// <summary>
/// Combines row, column and span counts and embedded matrix and region values with raw pointers to
/// glyph data, offsets, sizes and indices; the struct neither allocates nor frees that memory.
/// </summary>
internal unsafe struct NativeTableState
{
    public int Rows;
    public int Columns;
    public int RowSpan;
    public int ColSpan;
    public NativeMatrix Cells;
    public int Width;
    public int Height;
    public NativeRegion Borders;
    public int Flags;
    public NativeGlyphInfo* Data;
    public int Count;
    public int* Offsets;
    /// <summary>
    /// Sizes points to 64-bit values, while Offsets and Indices point to ints.
    /// </summary>
    public long* Sizes;
    public int Capacity;
    public int* Indices;
}
