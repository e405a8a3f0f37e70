namespace SelneNo.FileFormats.Png
{
    /// <summary>
    /// The filter a PNG scan line is stored with; the numbers are those of the filter byte leading each line, and Adaptive
    /// (choosing a filter per line) follows them.
    /// </summary>
    public enum PngFilterType
    {
        None = 0,
        Sub = 1,
        Up = 2,
        Avg = 3,
        Paeth = 4,
        Adaptive = 5
    }
}
