/*
 * Stores the three luma weights and builds a fixed-point lookup table from them for YCbCr TIFF
 * strips. The weights come from an explicit array or from the options' YCbCrCoefficients. They
 * default to 0.299, 0.587 and 0.114 when neither is given. Both constructors end in
 * SetCoefficients, which rebuilds the table.
 */
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff;
using SelneNo.ImageOptions;

[Configuration(FormatKind.Serializable)]
internal abstract class YCbCrTiffConverter : TiffDecoderBase.TiffStripReaderBase
{
    [Serialized]
    protected int[] conversionTable;

    [Serialized]
    protected double lumaRed = 0.299;

    [Serialized]
    protected double lumaGreen = 0.587;

    [Serialized]
    protected double lumaBlue = 0.114;

    protected YCbCrTiffConverter(TiffOptions options, int first, int second, int third, int fourth, double[] coefficients, MemoryTracker tracker)
        : base(options, first, second, third, fourth, tracker)
    {
        SetCoefficients(coefficients);
    }

    protected YCbCrTiffConverter(int first, int second, int third, int fourth, TiffOptions options, MemoryTracker tracker)
        : base(options, first, second, third, fourth, tracker)
    {
        // A null rational array leaves the defaults in place, while an empty one becomes a
        // zero-length array and is rejected.
        double[] coefficients = null;
        TiffRational[] rationals = options.YCbCrCoefficients;
        if (rationals != null)
        {
            coefficients = new double[rationals.Length];
            for (int i = 0; i < rationals.Length; i++)
            {
                coefficients[i] = rationals[i].ValueD;
            }
        }
        SetCoefficients(coefficients);
    }

    /// <summary>
    /// Used by deserialization, which restores the serialized table as well, so nothing is rebuilt
    /// here.
    /// </summary>
    [DefaultConstructor]
    private protected YCbCrTiffConverter()
    {
    }

    private void SetCoefficients(double[] coefficients)
    {
        if (coefficients != null)
        {
            // Exactly three weights are accepted; any other count throws a TiffImageException that
            // reports the count received.
            if (coefficients.Length != 3)
            {
                throw new TiffImageException(string.Format(StringTable.GetString(1522755689), coefficients.Length));
            }
            this.lumaRed = coefficients[0];
            this.lumaGreen = coefficients[1];
            this.lumaBlue = coefficients[2];
        }
        BuildConversionTable();
    }

    private void BuildConversionTable()
    {
        // With the defaults, blueDivisor is 1.772 and redDivisor is 1.402. That makes the Cb
        // factors about 0.1687, 0.3313 and 0.5 and the Cr factors 0.5, 0.4187 and 0.0813.
        double blueDivisor = 2d - 2d * this.lumaBlue;
        double redDivisor = 2d - 2d * this.lumaRed;
        double cbRed = this.lumaRed / blueDivisor;
        double cbGreen = this.lumaGreen / blueDivisor;
        double cbBlue = (1d - this.lumaBlue) / blueDivisor;
        double crRed = (1d - this.lumaRed) / redDivisor;
        double crGreen = this.lumaGreen / redDivisor;
        double crBlue = this.lumaBlue / redDivisor;
        // Nine blocks of 256 entries each, indexed by a channel value 0–255. The blocks hold luma
        // red, green and blue, then the three Cr factors from 768 and the three Cb factors from
        // 1536. The factors that are subtracted are stored negated.
        this.conversionTable = new int[2304];
        for (int i = 0; i < 256; i++)
        {
            this.conversionTable[i] = ToFixed(this.lumaRed) * i;
            this.conversionTable[i + 256] = ToFixed(this.lumaGreen) * i;
            this.conversionTable[i + 512] = ToFixed(this.lumaBlue) * i;
            this.conversionTable[i + 1536] = -ToFixed(cbRed) * i;
            this.conversionTable[i + 1792] = -ToFixed(cbGreen) * i;
            // 8388608 is 128 × 65536, so the last entry of each chroma triple also adds the 128
            // offset in fixed point.
            this.conversionTable[i + 2048] = ToFixed(cbBlue) * i + 8388608;
            this.conversionTable[i + 768] = ToFixed(crRed) * i;
            this.conversionTable[i + 1024] = -ToFixed(crGreen) * i;
            this.conversionTable[i + 1280] = -ToFixed(crBlue) * i + 8388608;
        }
    }

    private static int ToFixed(double value)
    {
        // Converts to 16.16 fixed point by scaling by 65536 and rounding half up through
        // truncation: 0.299 gives 19595.264 + 0.5, which becomes 19595.
        return (int)(value * 65536d + 0.5);
    }
}
