/// <summary>
/// Builds YCbCr-to-RGB lookup tables when initialized, after taking JpegDecoder's primary defaults
/// as the pixel source. Each of the four tables has 256 entries, and index i stands for chroma i −
/// 128. Coefficients use 16.16 fixed point; for example, ToFixed(1.402) is 91881. crToRed and
/// cbToBlue are shifted back with a 32768 rounding term. The green tables stay scaled, and only
/// cbToGreen carries the 32768, so index 128 holds 0 and 32768 respectively.
/// </summary>
internal abstract class YuvToRgbConverter : PixelFormatConverter
{
    protected PixelBuffer4 pixelSource;
    protected int[] cbToBlue;
    protected int[] cbToGreen;
    protected int[] crToGreen;
    protected int[] crToRed;

    protected override void OnInitialized()
    {
        this.pixelSource = JpegDecoder.GetPrimaryDefaults();
        this.BuildTables();
    }

    private static int ToFixed(double value)
    {
        return (int)(value * 65536d + 0.5);
    }

    private void BuildTables()
    {
        this.crToRed = new int[256];
        this.cbToBlue = new int[256];
        this.crToGreen = new int[256];
        this.cbToGreen = new int[256];
        int index = 0;
        int offset = -128;
        while (index < 256)
        {
            this.crToRed[index] = IntMath2.ShiftRight(ToFixed(1.402) * offset + 32768, 16);
            this.cbToBlue[index] = IntMath2.ShiftRight(ToFixed(1.772) * offset + 32768, 16);
            this.crToGreen[index] = -ToFixed(0.71414) * offset;
            this.cbToGreen[index] = -ToFixed(0.34414) * offset + 32768;
            index++;
            offset++;
        }
    }
}
