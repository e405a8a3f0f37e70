/*
 * Wraps a raw pixel byte buffer for two readers: LoadRawPixels passes it with the default alpha
 * and bounds to RawDataConverter2, which writes rows into a caller buffer, and ReadArgb32Pixels
 * passes it to BitPackedPixelReader, which returns ARGB32 values through a palette.
 */
using SelneNo;

internal class RawPixelSource : ImageDataSource2
{
    private byte[] pixelData;

    public virtual byte[] GetPixelData()
    {
        return pixelData;
    }

    public virtual void SetPixelData(byte[] a) => pixelData = a;

    public override void LoadRawPixels(Rectangle a, byte[] b, Rectangle c, RawDataSettings settings, object state, ConversionFlags flags)
    {
        var defaultAlpha = GetDefaultAlpha();
        // Reads through the virtual getter, so a subclass can supply a different buffer.
        var data = GetPixelData();
        var converter = new RawDataConverter2(defaultAlpha, data, GetBounds(), settings, state, flags);
        converter.WritePixelRows(a, b, c);
    }

    public override int[] ReadArgb32Pixels(Rectangle a, IColorPalette palette)
    {
        var defaultAlpha = GetDefaultAlpha();
        var data = GetPixelData();
        var reader = new BitPackedPixelReader(defaultAlpha, data, GetBounds(), palette);
        var pixels = reader.GetPixelRow(a);
        return pixels;
    }
}
