internal sealed partial class YuvToRgbConverter : PixelRowConverterBase
{
    /// <summary>
    /// Fills eight 256-entry tables of 16.16 fixed-point products, one per coefficient of the RGB
    /// to Y, Cb, Cr formulas. ConvertScanline then needs only three lookups and a shift per output
    /// byte.
    /// </summary>
    protected override void Initialize()
    {
        this.coefficientTable = new int[2048];
        for (int a = 0; a <= 255; a++)
        {
            this.coefficientTable[a] = YuvToRgbConverter.ToFixedPoint(0.299) * a;
            this.coefficientTable[a + 256] = YuvToRgbConverter.ToFixedPoint(0.587) * a;
            // The blue-to-Y table also carries 32768, one half, so the shift by 16 rounds Y.
            this.coefficientTable[a + 512] = YuvToRgbConverter.ToFixedPoint(0.114) * a + 32768;
            this.coefficientTable[a + 768] = -YuvToRgbConverter.ToFixedPoint(0.16874) * a;
            this.coefficientTable[a + 1024] = -YuvToRgbConverter.ToFixedPoint(0.33126) * a;
            // 8388608 is 128 in 16.16 and centres the chroma, and 32768 - 1 rounds just under a
            // half. Cb's blue term and Cr's red term share this table, since both coefficients are
            // 0.5.
            this.coefficientTable[a + 1280] = YuvToRgbConverter.ToFixedPoint(0.5) * a + 8388608 + 32768 - 1;
            this.coefficientTable[a + 1536] = -YuvToRgbConverter.ToFixedPoint(0.41869) * a;
            this.coefficientTable[a + 1792] = -YuvToRgbConverter.ToFixedPoint(0.08131) * a;
        }
        return;
    }

    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceRow = sourceOffset + this.ackr * row;
            int target = row * destinationStride + destinationOffset;
            int i = sourceRow;
            for (int x = 0; x < width; x++)
            {
                byte red = source[i++];
                byte green = source[i++];
                byte blue = source[i++];
                // Gray 100 gives Y 100 and Cb and Cr 128, because the Y coefficients sum to 65536
                // and each chroma set sums to 0.
                destination[target++] = (byte)(this.coefficientTable[(int)red] + this.coefficientTable[(int)(green + 256)] + this.coefficientTable[(int)(blue + 512)] >> 16);
                destination[target++] = (byte)(this.coefficientTable[(int)(red + 768)] + this.coefficientTable[(int)(green + 1024)] + this.coefficientTable[(int)(blue + 1280)] >> 16);
                destination[target++] = (byte)(this.coefficientTable[(int)(red + 1280)] + this.coefficientTable[(int)(green + 1536)] + this.coefficientTable[(int)(blue + 1792)] >> 16);
            }
        }
        return;
    }

    /// <summary>
    /// Rounds to the nearest 1/65536: 0.299 becomes 19595.
    /// </summary>
    private static int ToFixedPoint(double value)
    {
        int result = (int)(value * 65536.0 + 0.5);
        return result;
    }
}
