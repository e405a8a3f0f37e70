/// <summary>
/// Reads pixels stored as three planes of n bytes each, starting at offset 28. Pixel i takes its
/// low byte from 28+i, its middle byte from 28+i+n and its high color byte from 28+i+2n, with full
/// alpha. For example, with n=4, pixel 1 reads offsets 29, 33 and 37. The data must hold at least
/// 28+3n bytes.
/// </summary>
[StringValue]
internal sealed class PlanarRgbDecoder : ThumbnailDecoder
{
    public override int GetVersion()
    {
        return 1033;
    }
    protected override ThumbnailResource __nbd614b6bedc65535a4392408()
    {
        return new DefaultOptions();
    }
    protected override int[] ReadPlanarPixels(byte[] data, int pixelCount)
    {
        int[] pixels = new int[pixelCount];
        int index = 0;
        while (index < pixelCount)
        {
            byte first = data[28 + index];
            byte second = data[28 + index + pixelCount];
            byte third = data[28 + index + pixelCount * 2];
            pixels[index] = -16777216 | third << 16 | second << 8 | first;
            index++;
        }
        return pixels;
    }
}
