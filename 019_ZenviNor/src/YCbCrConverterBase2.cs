/*
 * Base for TIFF decoders that convert YCbCr. It holds the three luma weights and a fixed-point
 * lookup table derived from them. Both constructors end in SetCoefficients, which replaces the
 * default weights when coefficients are supplied and always rebuilds the table. One constructor
 * takes plain doubles; the other converts the TIFF rationals from the options.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff;

internal abstract class YCbCrConverterBase2 : PaletteRowEncoder.TiffDecoderBase
{
    protected int[] Table;

    protected double LumaRed = 0.299;

    protected double LumaGreen = 0.587;

    protected double LumaBlue = 0.114;

    protected YCbCrConverterBase2(TiffImageOptions tag, int x, int y, int w, int h, double[] a, CacheNode imageFileDirectory) : base(tag, x, y, w, h, imageFileDirectory)
    {
        SetCoefficients(a);
    }

    protected YCbCrConverterBase2(int x, int y, int w, int h, TiffImageOptions tag, CacheNode imageFileDirectory) : base(tag, x, y, w, h, imageFileDirectory)
    {
        double[] array2 = null;
        TiffRational[] array3 = tag.GetYcbcrCoefficients();
        // When the options have no coefficients, array2 stays null and the default weights remain.
        if (array3 != null)
        {
            array2 = new double[array3.Length];
            for (int num2 = 0; num2 < array3.Length; num2++)
            {
                array2[num2] = array3[num2].ValueD;
            }
        }
        SetCoefficients(array2);
    }

    private void SetCoefficients(double[] coefficients)
    {
        if (coefficients != null)
        {
            // Exactly three values are required; any other count throws TiffImageException
            // reporting that count.
            if (coefficients.Length != 3)
            {
                throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923763661), coefficients.Length));
            }
            LumaRed = coefficients[0];
            LumaGreen = coefficients[1];
            LumaBlue = coefficients[2];
        }
        BuildTable();
    }

    private void BuildTable()
    {
        // With the default weights, 2 - 2 × 0.114 = 1.772, so num2 ≈ 0.1687, num3 ≈ 0.3313 and
        // num4 = 0.5. Likewise 2 - 2 × 0.299 = 1.402 gives a2 = 0.5, num5 ≈ 0.4187 and num6 ≈
        // 0.0813.
        double num2 = LumaRed / (2.0 - 2.0 * LumaBlue);
        double num3 = LumaGreen / (2.0 - 2.0 * LumaBlue);
        double num4 = (1.0 - LumaBlue) / (2.0 - 2.0 * LumaBlue);
        double a2 = (1.0 - LumaRed) / (2.0 - 2.0 * LumaRed);
        double num5 = LumaGreen / (2.0 - 2.0 * LumaRed);
        double num6 = LumaBlue / (2.0 - 2.0 * LumaRed);
        // Nine 256-entry blocks, each entry being a weight times the index. Blocks 0, 256 and 512
        // use the three luma weights. Blocks 768 to 1280 use the weights divided by 2 - 2 ×
        // LumaRed, and blocks 1536 to 2048 those divided by 2 - 2 × LumaBlue. The last block of
        // each group adds 8388608, which is 128 × 65536. With the defaults, ToFixedPoint(0.299) =
        // 19595, so Table[100] = 1959500.
        Table = new int[2304];
        for (int num7 = 0; num7 < 256; num7++)
        {
            Table[num7] = ToFixedPoint(LumaRed) * num7;
            Table[num7 + 256] = ToFixedPoint(LumaGreen) * num7;
            Table[num7 + 512] = ToFixedPoint(LumaBlue) * num7;
            Table[num7 + 1536] = -ToFixedPoint(num2) * num7;
            Table[num7 + 1792] = -ToFixedPoint(num3) * num7;
            Table[num7 + 2048] = ToFixedPoint(num4) * num7 + 8388608;
            Table[num7 + 768] = ToFixedPoint(a2) * num7;
            Table[num7 + 1024] = -ToFixedPoint(num5) * num7;
            Table[num7 + 1280] = -ToFixedPoint(num6) * num7 + 8388608;
        }
    }

    /// <summary>
    /// Converts to 16.16 fixed point by adding 0.5 and truncating, which rounds non-negative values
    /// to the nearest step; 0.5 becomes 32768 and 0.299 becomes 19595.
    /// </summary>
    private static int ToFixedPoint(double value)
    {
        return (int)(value * 65536.0 + 0.5);
    }
}
