/// <summary>
/// Converts RGB pixel rows to one gray byte per pixel, wrapping a raw data loader and selecting the
/// grayscale format. A static table stores 0.299, 0.587 and 0.114 times each channel value in 16.16
/// fixed point; ConvertRow adds the red entry (0-255), green (256-511) and blue (512-767), then
/// shifts by 16. The blue block also carries 32768, half a unit, so the shift rounds to nearest:
/// for white the weights 19595, 38470 and 7471 total 65536, and (65536 × 255 + 32768) &gt;&gt; 16
/// is 255. Int pixels take red, green and blue from bits 16-23, 8-15 and 0-7.
/// </summary>
internal sealed class GrayscaleConverter2 : PartialPixelLoader5
{
    private static readonly int[] _rgb2gray;
    
    public GrayscaleConverter2(SelneNo.IPartialRawDataLoader dataLoader): base()
    {
        this.wrappedLoader = dataLoader;
        this._format = SelneNo.PixelDataFormat.Grayscale;
    }

    static GrayscaleConverter2()
    {
        int[] rgb2gray = new int[2048];

        for (int i = 0; i <= 255; i++)
        {
            rgb2gray[i] = Fix(0.299) * i;
            rgb2gray[i + 256] = Fix(0.587) * i;
            rgb2gray[i + 512] = Fix(0.114) * i + 32768;

            rgb2gray[i + 768] = -Fix(0.1687400000) * i;
            rgb2gray[i + 1024] = -Fix(0.3312600000) * i;
            rgb2gray[i + 1280] = Fix(0.5) * i + 8388608 + 32768 - 1;

            rgb2gray[i + 1536] = -Fix(0.4186900000) * i;
            rgb2gray[i + 1792] = -Fix(0.0813100000) * i;
        }

        _rgb2gray = rgb2gray;
    }

    protected override byte GetBytesPerPixel()
    {
        return 1;
    }
    
    protected override void ConvertRow(byte[] srcRgb24, byte[] destGray8)
    {
        var destIndex = 0;
        var conversionTable = _rgb2gray;
        for (int i = 0; i < srcRgb24.Length; i += 3)
        {
            byte r = srcRgb24[i];
            byte g = srcRgb24[i + 1];
            byte b = srcRgb24[i + 2];
            destGray8[destIndex++] = (byte)((conversionTable[r] + conversionTable[g + 256] + conversionTable[b + 512]) >> 16);
        }
    }

    protected override void ConvertRow(int[] srcRgb32, int startIndex, int count, byte[] destGray8, int destIndex = 0)
    {
        int destCursor = destIndex;
        var dest = destGray8;
        var conversionTable = _rgb2gray;
        for (int i = startIndex; i < startIndex + count; i++)
        {
            int c32BppArgb = srcRgb32[i];
            int r = (c32BppArgb >> 16) & 0xff;
            int g = (c32BppArgb >> 8) & 0xff;
            int b = (c32BppArgb >> 0) & 0xff;
            dest[destCursor++] = (byte)((conversionTable[r] + conversionTable[g + 256] + conversionTable[b + 512]) >> 16);
        }
    }

    /// <summary>
    /// Represents a double value as a fixed 16:16 point.
    /// </summary>
    /// <param name="val">Value as a double.</param>
    /// <returns>Value as a fixed 16:16 point.</returns>
    private static int Fix(double val)
    {
        return (int)((val * 65536.0) + 0.5);
    }
}
