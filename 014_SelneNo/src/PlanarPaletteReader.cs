/// <summary>
/// Packs a planar buffer into opaque 32-bit pixels. After 28 leading bytes come count blue bytes,
/// then count green bytes, then count red bytes.
/// </summary>
[Label]
internal sealed class PlanarPaletteReader : PackedImageLoader
{
    public PlanarPaletteReader()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCount()
    {
        return 1033;
    }

    protected override LocaleRecordBase CreateResult()
    {
        return new DefaultLocaleRecord();
    }

    protected override int[] ReadPixels(byte[] points, int count)
    {
        int[] result = new int[count];
        for (int i = 0; i < count; ++i)
        {
            byte blue = points[28 + i];
            byte green = points[28 + i + count];
            byte red = points[28 + i + count * 2];
            // Alpha is fixed at 255, so blue 1, green 2 and red 3 give 0xFF030201.
            result[i] = 255 << 24 | red << 16 | green << 8 | blue;
        }

        return result;
    }
}
