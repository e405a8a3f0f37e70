/// <summary>
/// Converts samples to two bytes each.
/// </summary>
internal sealed class SixteenBitPixelConverter : ScanlineDecoder
{
    /// <summary>
    /// Initializes a new instance of the SixteenBitPixelConverter class.
    /// </summary>
    /// <param name="sink">Output byte sink.</param>
    public SixteenBitPixelConverter(ByteSink sink) : base(sink)
    {
    }

    /// <summary>
    /// Number of bytes per sample.
    /// </summary>
    public override int GetSamplesPerPixel()
    {
        // Returns 2, matching the two bytes each sample is packed into.
        return 2;
    }

    /// <summary>
    /// Converts samples to bytes.
    /// </summary>
    /// <param name="lines">Samples.</param>
    protected override byte[] ConvertToBytes(int[] lines)
    {
        int num = lines.Length;
        // Two bytes per sample, so 100 samples need a 200-byte row.
        byte[] array = this.rowBuffer.c(num << 1);
        PackSamples(lines, 0, array, 0, num);
        return array;
    }
}
