/*
 * Base for YCbCr readers that builds a fixed-point YCbCr-to-RGB lookup table from three luma
 * coefficients. The coefficients are passed in directly or taken from the header's ColorMatrix,
 * and default to 0.299, 0.587 and 0.114 when none are given. Anything other than exactly three
 * values throws TiffImageException before the table is built.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;

/// <summary>
/// Common abstraction for YCbCr photometrics implementations.
/// </summary>
internal abstract class YCbCrConverter2 : PackedPixelReader
{
    #region Fields

    /// <summary>
    /// Seven blocks of 256 entries in 16.16 fixed point: three blocks of i × 65536, then four
    /// chroma products centered on 128.
    /// </summary>
    protected int[] ColorConversion;
    protected double LumaRed = 0.299;
    protected double LumaGreen = 0.587;
    protected double LumaBlue = 0.114;
    #endregion

    #region Constructors

    protected YCbCrConverter2(int photometricInterpretation, int rowsPerStrip, int samplesPerPixel, Rectangle compressedImageSize, double[] coefficients)
        : base(photometricInterpretation, rowsPerStrip, samplesPerPixel, compressedImageSize)
    {
        InitializeYCbCrProperties(coefficients);
    }

    protected YCbCrConverter2(int photometricInterpretation, int rowsPerStrip, int samplesPerPixel, Rectangle compressedImageSize, TiffOptionsSnapshot header)
        : base(photometricInterpretation, rowsPerStrip, samplesPerPixel, compressedImageSize)
    {
        double[] coefficients = null;
        // Each matrix entry's ValueD is copied in order. A null matrix keeps the defaults.
        var colorMatrix = header.ColorMatrix;
        if (colorMatrix != null)
        {
            coefficients = new double[colorMatrix.Length];
            for (int i = 0; i < colorMatrix.Length; i++)
            {
                coefficients[i] = colorMatrix[i].ValueD;
            }
        }

        InitializeYCbCrProperties(coefficients);
    }
    #endregion

    #region Private Methods

    private void InitializeYCbCrProperties(double[] coefficients)
    {
        if (coefficients != null)
        {
            if (coefficients.Length == 3)
            {
                LumaRed = coefficients[0];
                LumaGreen = coefficients[1];
                LumaBlue = coefficients[2];
            }
            else
            {
                throw new TiffImageException($"Invalid value. Expecting 3 elements in TiffTag.YCBCRCOEFFICIENTS. {coefficients.Length} element(s) found.");
            }
        }

        YCbCrToRgbConversion();
    }

    private void YCbCrToRgbConversion()
    {
        int i;
        double[] coef = new double[4];

        coef[0] = 2.0 - (2.0 * LumaRed);
        // With the default values this is 0.114 × 1.772 / 0.587 ≈ 0.344, and the next line gives
        // about 0.714.
        coef[1] = LumaBlue * (2.0 - (2.0 * LumaBlue)) / LumaGreen;
        coef[2] = LumaRed * (2.0 - (2.0 * LumaRed)) / LumaGreen;
        coef[3] = 2.0 - (2.0 * LumaBlue);

        ColorConversion = new int[256 * 7];

        // precalculate tables for a less-expensive commutative
        // operation (commutative between integers) later once we know the
        // RGBvalue... also offset by 128 (255-127) as working with
        // negative numbers...
        for (i = 0; i < 256; i++)
        {
            ColorConversion[i] = 65536 * i;
            ColorConversion[i + 256] = 65536 * i;
            ColorConversion[i + 512] = 65536 * i;
            // With the default LumaRed, coef[0] is 1.402 and ToFix gives 91881, so entry 768 + 255
            // holds 91881 × 127.
            ColorConversion[i + 768] = ToFix(coef[0]) * (i - 128);
            ColorConversion[i + 1024] = -ToFix(coef[1]) * (i - 128);
            ColorConversion[i + 1280] = -ToFix(coef[2]) * (i - 128);
            ColorConversion[i + 1536] = ToFix(coef[3]) * (i - 128);
        }
    }

    private static int ToFix(double x)
    {
        return (int)((x * 65536) + 0.5);
    }
    #endregion
}
