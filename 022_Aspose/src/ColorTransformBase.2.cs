/// <summary>
/// Builds integer lookup tables for turning luma/chroma samples into RGB. The weights default to
/// 0.299, 0.587 and 0.114, or come from three coefficients passed in directly or read from the TIFF
/// options. Both constructors run the base reader setup first and then Initialize, so LookupTable
/// is filled before any subclass uses it.
/// </summary>
internal abstract class ColorTransformBase : PackedBitReader {
    protected int[] LookupTable;
    protected double RedWeight = 0.299;
    protected double GreenWeight = 0.587;
    protected double BlueWeight = 0.114;
    protected ColorTransformBase(int bitsPerSample, int samplesPerPixel, int stride, Aspose.PSD.Rectangle bounds, double[] coefficients) : base(bitsPerSample, samplesPerPixel, stride, bounds) {
        this.Initialize(coefficients);
    }
    protected ColorTransformBase(int bitsPerSample, int samplesPerPixel, int stride, Aspose.PSD.Rectangle bounds, TiffOptionsSnapshot options) : base(bitsPerSample, samplesPerPixel, stride, bounds) {
        double[] coefficients = null;
        Aspose.PSD.FileFormats.Tiff.TiffRational[] rationals = options.yCbCrCoefficients;
        if (rationals != null) {
            coefficients = new double[rationals.Length];
            for (int i = 0; i < rationals.Length; i++) {
                coefficients[i] = rationals[i].ValueD;
            }
        }
        this.Initialize(coefficients);
    }
    /// <summary>
    /// A null coefficient array keeps the defaults. Any length other than 3 throws
    /// TiffImageException, and only then is the table rebuilt.
    /// </summary>
    private void Initialize(double[] coefficients) {
        if (coefficients != null) {
            if (coefficients.Length != 3) {
                throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(string.Format(StringTable.DecodeString(2109695664), (object)coefficients.Length));
            }
            RedWeight = coefficients[0];
            GreenWeight = coefficients[1];
            BlueWeight = coefficients[2];
        }
        this.BuildLookupTable();
    }
    /// <summary>
    /// Seven 256-entry sections in 16.16 fixed point: three identity scalings of i, then four
    /// chroma terms centred on 128. With the default red weight, crToRed = 2 - 0.598 = 1.402.
    /// </summary>
    private void BuildLookupTable() {
        int i;
        double crToRed = 2d - 2d * RedWeight;
        double cbToGreen = BlueWeight * (2d - 2d * BlueWeight) / GreenWeight;
        double crToGreen = RedWeight * (2d - 2d * RedWeight) / GreenWeight;
        double cbToBlue = 2d - 2d * BlueWeight;
        // 1792 = 7 × 256; section k starts at index 256k.
        LookupTable = new int[1792];
        for (i = 0; i < 256; i++) {
            LookupTable[i] = 65536 * i;
            LookupTable[i + 256] = 65536 * i;
            LookupTable[i + 512] = 65536 * i;
            LookupTable[i + 768] = ToFixed(crToRed) * (i - 128);
            LookupTable[i + 1024] = -ToFixed(cbToGreen) * (i - 128);
            LookupTable[i + 1280] = -ToFixed(crToGreen) * (i - 128);
            LookupTable[i + 1536] = ToFixed(cbToBlue) * (i - 128);
        }
    }
    /// <summary>
    /// Converts to 16.16 fixed point, rounding by adding 0.5 before the truncating cast: 1.402 ×
    /// 65536 = 91881.47, which becomes 91881.
    /// </summary>
    private static int ToFixed(double value) {
        return (int)(value * 65536d + 0.5);
    }
}
