/// <summary>
/// Converts CMYK-plus-alpha samples into packed ARGB ints. For each pixel it reads C, M, Y and K at
/// offsets 0 to 3 and alpha at offset 4, then computes each color as (255 − ink) × (255 − K) / 255.
/// For example, C = 0 and K = 0 gives red 255, and K = 255 gives 0. It packs alpha&lt;&lt;24 |
/// R&lt;&lt;16 | G&lt;&lt;8 | B and advances by bitsPerPixel / 8 bytes. WritePixels throws
/// NotSupportedException when the object was built with a non-null MemoryStream.
/// </summary>
internal sealed class ScanlineArgbDecoder : BitPackedPixelWriter
{
    private readonly int bytesPerPixel;
    private System.IO.MemoryStream stream;
    public ScanlineArgbDecoder(System.IO.MemoryStream memoryStream, int bitsPerPixel, int samplesPerPixel, int bitsPerSample, SelneNo.Rectangle area) : base(bitsPerPixel, samplesPerPixel, bitsPerSample, area)
    {
        bytesPerPixel = bitsPerPixel / 8;
        stream = memoryStream;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int unused, int count)
    {
        int i, black;
        int[] pixels = (int[])destination;
        if (stream != null)
        {
            throw new System.NotSupportedException(StringTable.GetString(1522756016));
        }
        for (i = 0; i < count; i++)
        {
            int cyan = source[sourceIndex];
            int magenta = source[sourceIndex + 1];
            int yellow = source[sourceIndex + 2];
            black = source[sourceIndex + 3];
            byte alpha = source[sourceIndex + 4];
            int red = (255 - cyan) * (255 - black) / 255;
            int green = (255 - magenta) * (255 - black) / 255;
            int blue = (255 - yellow) * (255 - black) / 255;
            int pixel = alpha << 24 | red << 16 | green << 8 | blue;
            pixels[destinationIndex++] = pixel;
            sourceIndex += bytesPerPixel;
        }
    }
}
