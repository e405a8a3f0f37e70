/*
 * Base for TIFF scanline writers that turn RGB into YCbCr through one precomputed fixed-point
 * table. The channel weights default to 0.299, 0.587 and 0.114. Exactly three coefficients, given
 * directly or read from the output options as rationals, can replace them. Both constructors end
 * in Initialize, which builds the table once.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.ImageOptions;

internal abstract class BaseYCbCrConverter : TiffWriterFactory.ScanlineWriter
{
    /// <summary>
    /// Nine 256-entry segments, each entry a weight times the byte value scaled by 65536: 0–767
    /// hold the red, green and blue luma parts, 768–1535 the red, green and blue parts of Cr, and
    /// 1536–2303 those of Cb. The blue segment of each chroma group also adds 0x800000, which is
    /// 128 at this scale.
    /// </summary>
    protected int[] LookupTable;

    protected double RedWeight = 0.299;
    protected double GreenWeight = 0.587;
    protected double BlueWeight = 0.114;

    protected BaseYCbCrConverter(TiffOptions outputOptions, int width, int height, int bitsPerSample, int samplesPerPixel, double[] yCbCrCoefficients, BlockKind blockKind)
        : base(outputOptions, width, height, bitsPerSample, samplesPerPixel, blockKind)
    {
        Initialize(yCbCrCoefficients);
    }

    protected BaseYCbCrConverter(int width, int height, int bitsPerSample, int samplesPerPixel, TiffOptions outputOptions, BlockKind blockKind)
        : base(outputOptions, width, height, bitsPerSample, samplesPerPixel, blockKind)
    {
        double[] coefficients = null;
        Aspose.PSD.FileFormats.Tiff.TiffRational[] ycbcrCoefficients = outputOptions.YCbCrCoefficients;
        if (ycbcrCoefficients != null)
        {
            coefficients = new double[ycbcrCoefficients.Length];
            for (int i = 0; i < ycbcrCoefficients.Length; i++)
            {
                coefficients[i] = ycbcrCoefficients[i].ValueD;
            }
        }

        Initialize(coefficients);
    }

    private void Initialize(double[] yCbCrCoefficients)
    {
        if (yCbCrCoefficients != null)
        {
            // Any count other than three is rejected before a weight changes, so a partial set
            // never mixes with the defaults.
            if (yCbCrCoefficients.Length != 3)
            {
                throw new TiffImageException(string.Format(StringTable.DecodeString(2109695664), yCbCrCoefficients.Length));
            }
            RedWeight = yCbCrCoefficients[0];
            GreenWeight = yCbCrCoefficients[1];
            BlueWeight = yCbCrCoefficients[2];
        }

        BuildLookupTable();
    }

    private void BuildLookupTable()
    {
        int i;

        // With the default weights the divisor 2 − 2 × 0.114 is 1.772, so ccb ≈ 0.1687 and ccg is
        // exactly 0.5; ccd is likewise 0.5.
        double ccb = RedWeight / (2 - (2 * BlueWeight));
        double ccc = GreenWeight / (2 - (2 * BlueWeight));
        double ccg = ((1 - BlueWeight) / (2 - (2 * BlueWeight)));

        double ccd = (1 - RedWeight) / (2 - (2 * RedWeight));
        double cce = GreenWeight / (2 - (2 * RedWeight));
        double ccf = BlueWeight / (2 - (2 * RedWeight));

        LookupTable = new int[256 * 9];
        for (i = 0; i < 256; i++)
        {
            LookupTable[i] = (ToFixed(RedWeight) * i);
            LookupTable[256 + i] = (ToFixed(GreenWeight) * i);
            LookupTable[512 + i] = (ToFixed(BlueWeight) * i);
            LookupTable[1536 + i] = -(ToFixed(ccb) * i);
            LookupTable[1792 + i] = -(ToFixed(ccc) * i);
            LookupTable[2048 + i] = (ToFixed(ccg) * i + 0x800000);
            LookupTable[768 + i] = (ToFixed(ccd) * i);
            LookupTable[1024 + i] = -(ToFixed(cce) * i);
            LookupTable[1280 + i] = -(ToFixed(ccf) * i) + 0x800000;
        }
    }

    private static int ToFixed(double a)
    {
        // Rounds to 16.16 fixed point; e.g. 0.299 becomes 19595, so LookupTable[255] is 19595 ×
        // 255 = 4996725.
        return (int)(a * 65536 + 0.5);
    }
}
