/*
 * Holds YCbCr luma coefficients, which are 0.299, 0.587 and 0.114 unless three replacements are
 * given. From them it builds YCbCrTable: nine blocks of 256 ints, each entry a coefficient scaled
 * by 65536 and multiplied by a component value j. Both constructors go through SetCoefficients,
 * which checks the values and rebuilds the table. The parameterless JSON constructor skips
 * BuildTable and relies on the serialized fields.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract class TiffYCbCrConverterBase : TiffPixelDecoder.TiffScanlineReader
{
    [Newtonsoft.Json.JsonProperty]
    protected int[] YCbCrTable;

    [Newtonsoft.Json.JsonProperty]
    protected double LumaRed = 0.299;

    [Newtonsoft.Json.JsonProperty]
    protected double LumaGreen = 0.587;

    [Newtonsoft.Json.JsonProperty]
    protected double LumaBlue = 0.114;

    protected TiffYCbCrConverterBase(TiffOptions options, int first, int second, int third, int fourth, double[] coefficients, BufferPool2 bufferPool)
        : base(options, first, second, third, fourth, bufferPool)
    {
        SetCoefficients(coefficients);
    }

    protected TiffYCbCrConverterBase(int first, int second, int third, int fourth, TiffOptions options, BufferPool2 bufferPool)
        : base(options, first, second, third, fourth, bufferPool)
    {
        double[] coefficients = null;
        // Null coefficients keep the defaults; otherwise each ValueD is copied.
        var coeff = options.YCbCrCoefficients;
        if (coeff != null)
        {
            coefficients = new double[coeff.Length];
            for (int i = 0; i < coeff.Length; i++)
            {
                coefficients[i] = coeff[i].ValueD;
            }
        }

        SetCoefficients(coefficients);
    }

    [Newtonsoft.Json.JsonConstructor]
    private protected TiffYCbCrConverterBase()
    {
    }

    private void SetCoefficients(double[] coefficients)
    {
        // Only a null array skips the check; an empty array fails the count of three.
        if (coefficients != null)
        {
            if (coefficients.Length != 3)
            {
                throw new TiffImageException(string.Format("YCbCrCoefficients may not be a subset of values [{0}], they must contain exactly 3 values", coefficients.Length));
            }

            LumaRed = coefficients[0];
            LumaGreen = coefficients[1];
            LumaBlue = coefficients[2];
        }

        BuildTable();
    }

    private void BuildTable()
    {
        // The divisors are 2 - 2 × LumaBlue and 2 - 2 × LumaRed. With the defaults these are 1.772
        // and 1.402, which give about 0.1687, 0.3313 and 0.5 for the blue divisor, and 0.5, 0.4187
        // and 0.0813 for the red divisor.
        double LumaRedBlue = LumaRed / (2 - (2 * LumaBlue));
        double LumaGreenBlue = LumaGreen / (2 - (2 * LumaBlue));
        double LumaBlueBlue = (1 - LumaBlue) / (2 - (2 * LumaBlue));
        double LumaRedRed = (1 - LumaRed) / (2 - (2 * LumaRed));
        double LumaGreenRed = LumaGreen / (2 - (2 * LumaRed));
        double LumaBlueRed = LumaBlue / (2 - (2 * LumaRed));
        YCbCrTable = new int[256 * 9];

        // filling 9 tables
        // first 3 tables are multipliers for Luma RGB
        // next 3 is for Cb (Blue table)
        // next 3 is for Cr (Red table)
        for (int j = 0; j < 256; j++)
        {
            // Offsets 0, 256 and 512 hold the luma products; 768, 1024 and 1280 hold the
            // red-divisor factors; 1536, 1792 and 2048 hold the blue-divisor factors, with signs
            // as shown and 8388608 added at 1280 and 2048.
            YCbCrTable[(int)(j)] = ToFixedPoint(LumaRed) * j;
            YCbCrTable[(int)(j + 256)] = ToFixedPoint(LumaGreen) * j;
            YCbCrTable[(int)(j + 512)] = ToFixedPoint(LumaBlue) * j;
            YCbCrTable[(int)(j + 1536)] = -ToFixedPoint(LumaRedBlue) * j;
            YCbCrTable[(int)(j + 1792)] = -ToFixedPoint(LumaGreenBlue) * j;
            YCbCrTable[(int)(j + 2048)] = ToFixedPoint(LumaBlueBlue) * j + 8388608;
            YCbCrTable[(int)(j + 768)] = ToFixedPoint(LumaRedRed) * j;
            YCbCrTable[(int)(j + 1024)] = -ToFixedPoint(LumaGreenRed) * j;
            YCbCrTable[(int)(j + 1280)] = -ToFixedPoint(LumaBlueRed) * j + 8388608;
        }
    }

    private static int ToFixedPoint(double value)
    {
        double multiplier = value;
        // Adds 0.5 before truncating, so a non-negative value rounds to the nearest integer: 0.299
        // × 65536 = 19595.264, which becomes 19595.
        return (int)(multiplier * 65536d + 0.5);
    }
}
