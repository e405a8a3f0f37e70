/// <summary>
/// Holds int position, size and depth fields with an embedded NativeGlyphInfo, including its
/// padding, and a count.
/// </summary>
internal struct NativeMetricsBlock
{
    public int X;
    public int Y;
    public int Width;
    public int Height;
    public int Left;
    public int Top;
    public int Depth;
    public NativeGlyphInfo Glyph;
    public int Count;
}
