/*
 * Decodes palette-indexed TIFF pixels. The ColorTransform pulls each raw sample from the data and
 * advances pixelStartIdx, and the sample's first value indexes the color table. Row starts and
 * pixel runs are passed to the same transform.
 */
using SelneNo;

internal sealed class TiffPaletteDecoder2 : PackedPixelReader
{
    private readonly int[] palette;
    private readonly ColorTransform transform;

    public TiffPaletteDecoder2(int w, int h, int bitDepth, int[] colorTable, Rectangle bounds, ColorTransform decoder)
        : base(w, h, bitDepth, bounds)
    {
        palette = colorTable;
        transform = decoder;
    }

    protected override void CopyPixels(object target, ref int rowStartIdx, byte[] data, int pixelStartIdx, int pixelIdx, int count)
    {
        var intArray = (int[])target;
        for (int i = 0; i < count; i++)
        {
            var raw = transform.__n6e499eaf7821eee481fc6611(data, ref pixelStartIdx);
            // Writes one palette entry per pixel and advances rowStartIdx past it.
            intArray[rowStartIdx++] = palette[raw[0]];
        }
    }

    protected override void OnNewRow()
    {
        transform.__nb081d2a52c5724a4753e150d();
    }

    protected override void OnPixelRun(byte[] data, int start, int length, int bitDepth)
        => transform.__n56b0a28815f46eacb260c2b0(data, start, length, bitDepth);
}
