using ZenviNor;

/// <summary>
/// The bitmap writer base abstract class with a YCbCr lookup table.
/// </summary>
internal abstract class YCbCrTableBase : RasterBitWriter
{
    /// <summary>
    /// YCbCr to RGB lookup table.
    /// </summary>
    protected int[] lookupTable;

    /// <summary>
    /// YCbCr matrix - Default double[3] { 0.299d, 0.587d, 0.114d }
    /// </summary>
    protected double lumaRed = 0.299d;

    /// <summary>
    /// YCbCr matrix - Default double[3] { 0.299d, 0.587d, 0.114d }
    /// </summary>
    protected double lumaGreen = 0.587d;

    /// <summary>
    /// YCbCr matrix - Default double[3] { 0.299d, 0.587d, 0.114d }
    /// </summary>
    protected double lumaBlue = 0.114d;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="width">Width in pixels.</param>
    /// <param name="height">Height in pixels.</param>
    /// <param name="bitsPerPixel">Bits per pixel.</param>
    /// <param name="boundary">The boundary.</param>
    /// <param name="yCbCrCoefficients">YCbCr coefficients.</param>
    protected YCbCrTableBase(int width, int height, int bitsPerPixel, Rectangle boundary, double[] yCbCrCoefficients)
        : base(width, height, bitsPerPixel, boundary)
    {
        // The lookup table depends on the coefficients, so it is built during construction, and
        // the defaults are used when null is passed.
        SetCoefficients(yCbCrCoefficients);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="width">Width in pixels.</param>
    /// <param name="height">Height in pixels.</param>
    /// <param name="bitsPerPixel">Bits per pixel.</param>
    /// <param name="boundary">The boundary.</param>
    /// <param name="settings">TIFF settings.</param>
    protected YCbCrTableBase(int width, int height, int bitsPerPixel, Rectangle boundary, TiffInfo settings)
        : base(width, height, bitsPerPixel, boundary)
    {
        // A missing TIFF coefficients field leaves the array null, which keeps the default luma
        // weights.
        double[] array = null;
        ZenviNor.FileFormats.Tiff.TiffRational[] coefficients = settings.YCbCrCoefficients;
        if (coefficients != null)
        {
            array = new double[coefficients.Length];
            for (int i = 0; i < coefficients.Length; i++)
            {
                array[i] = coefficients[i].ValueD;
            }
        }
        SetCoefficients(array);
    }

    private void SetCoefficients(double[] coefficients)
    {
        if (coefficients != null)
        {
            // Anything other than exactly three coefficients is rejected before any field is
            // changed.
            if (coefficients.Length != 3)
            {
                throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(string.Format(ResourceStrings2.GetString(-923763661), coefficients.Length));
            }
            lumaRed = coefficients[0];
            lumaGreen = coefficients[1];
            lumaBlue = coefficients[2];
        }
        BuildLookupTable();
    }

    private void BuildLookupTable()
    {
        // Derives the YCbCr-to-RGB factors from the luma weights. With the default weight 0.299
        // for red, redFactor is 1.402.
        double redFactor = 2.0 - 2.0 * lumaRed;
        double greenFromBlue = lumaBlue * (2.0 - 2.0 * lumaBlue) / lumaGreen;
        double greenFromRed = lumaRed * (2.0 - 2.0 * lumaRed) / lumaGreen;
        double blueFactor = 2.0 - 2.0 * lumaBlue;
        // The table holds seven blocks of 256 entries in 16.16 fixed point. The first three hold
        // the luma values, and the last four hold the chroma contributions centred on 128.
        lookupTable = new int[1792];
        for (int i = 0; i < 256; i++)
        {
            lookupTable[i] = 65536 * i;
            lookupTable[i + 256] = 65536 * i;
            lookupTable[i + 512] = 65536 * i;
            lookupTable[i + 768] = ToFixed(redFactor) * (i - 128);
            // The green terms are stored already negated, so that a later step can add all
            // contributions together.
            lookupTable[i + 1024] = -ToFixed(greenFromBlue) * (i - 128);
            lookupTable[i + 1280] = -ToFixed(greenFromRed) * (i - 128);
            lookupTable[i + 1536] = ToFixed(blueFactor) * (i - 128);
        }
    }

    /// <summary>
    /// Rounds to the nearest 16.16 value for non-negative input. For example, 1.402 becomes 91882.
    /// </summary>
    private static int ToFixed(double value)
    {
        int result = (int)(value * 65536.0 + 0.5);
        return result;
    }
}
