/// <summary>
/// Builds fixed-point lookup tables that turn 8-bit RGB samples into a luma value and two chroma
/// values, using three luma weights. Both pipeline constructors pass optional weights to
/// ApplyCoefficients. When no weights are given, the defaults 0.299, 0.587 and 0.114 stay in place.
/// ApplyCoefficients then rebuilds the table every time, and subclasses read coefficientTable
/// afterwards. The parameterless constructor builds no table, so coefficientTable stays null there.
/// </summary>
internal abstract class ColorConverterBase : StreamPipeline.PipelineStage
{
  /// <summary>
  /// Nine blocks of 256 entries, each holding one factor times every sample value 0 to 255 in 16.16
  /// fixed point: blocks 0 to 2 use the luma weights, 3 to 5 the cr factors, 6 to 8 the cb factors.
  /// </summary>
  protected int[] coefficientTable;
  protected double redWeight = 0.299;
  protected double greenWeight = 0.587;
  protected double blueWeight = 0.114;

  protected ColorConverterBase(
    CompressionOptions options,
    int genThreshold,
    int width,
    int height,
    int samplesPerPixel,
    double[] yCbCrCoeffs,
    BufferFactory3 imageSaveOptions)
    : base(options, genThreshold, width, height, samplesPerPixel, imageSaveOptions)
  {
    this.redWeight = 0.299;
    this.greenWeight = 0.587;
    this.blueWeight = 0.114;
    this.ApplyCoefficients(yCbCrCoeffs);
  }

  protected ColorConverterBase(
    int recWidth,
    int recHeight,
    int width,
    int height,
    CompressionOptions frameInfo,
    BufferFactory3 imageOptions)
    : base(frameInfo, recWidth, recHeight, width, height, imageOptions)
  {
    this.redWeight = 0.299;
    this.greenWeight = 0.587;
    this.blueWeight = 0.114;
    double[] yCbCrCoeffs = (double[]) null;
    UIntPair2[] imageResources = frameInfo.GetYCbCrCoefficients();
    if (imageResources != null)
    {
      yCbCrCoeffs = new double[imageResources.Length];
      for (int index = 0; index < imageResources.Length; ++index)
        yCbCrCoeffs[index] = imageResources[index].ToDouble();
    }
    this.ApplyCoefficients(yCbCrCoeffs);
  }

  protected ColorConverterBase()
  {
  }

  private void ApplyCoefficients(double[] yCbCrCoeffs)
  {
    if (yCbCrCoeffs != null)
    {
      // Exactly three weights are accepted, in red, green, blue order; any other count throws
      // before any weight field changes.
      if (yCbCrCoeffs.Length != 3)
        throw new DetailedException(string.Format(ResourceCache.Lookup(596809756), (object) yCbCrCoeffs.Length));
      this.redWeight = yCbCrCoeffs[0];
      this.greenWeight = yCbCrCoeffs[1];
      this.blueWeight = yCbCrCoeffs[2];
    }
    this.BuildCoefficientTable();
  }

  private void BuildCoefficientTable()
  {
    int tableSize = 256;
    // Each chroma factor divides a weight by 2 - 2 x (blue or red weight), so cbBlue and crRed
    // always reduce to 0.5; with the defaults cbRed is 0.299 / 1.772.
    double cbRed = this.redWeight / (2.0 - 2.0 * this.blueWeight);
    double cbGreen = this.greenWeight / (2.0 - 2.0 * this.blueWeight);
    double cbBlue = (1.0 - this.blueWeight) / (2.0 - 2.0 * this.blueWeight);
    double crRed = (1.0 - this.redWeight) / (2.0 - 2.0 * this.redWeight);
    double crGreen = this.greenWeight / (2.0 - 2.0 * this.redWeight);
    double crBlue = this.blueWeight / (2.0 - 2.0 * this.redWeight);
    this.coefficientTable = new int[2304];
    for (int index = 0; index < tableSize; ++index)
    {
      this.coefficientTable[index] = ColorConverterBase.ToFixed(this.redWeight) * index;
      this.coefficientTable[index + tableSize] = ColorConverterBase.ToFixed(this.greenWeight) * index;
      this.coefficientTable[index + tableSize * 2] = ColorConverterBase.ToFixed(this.blueWeight) * index;
      this.coefficientTable[index + tableSize * 6] = -ColorConverterBase.ToFixed(cbRed) * index;
      this.coefficientTable[index + tableSize * 7] = -ColorConverterBase.ToFixed(cbGreen) * index;
      // Blocks 8 and 5 also carry 0x800000, which is 128 x 65536, so summing one entry from each
      // of a chroma term's three blocks adds that offset once.
      this.coefficientTable[index + tableSize * 8] = ColorConverterBase.ToFixed(cbBlue) * index + 8388608 /*0x800000*/;
      this.coefficientTable[index + tableSize * 3] = ColorConverterBase.ToFixed(crRed) * index;
      this.coefficientTable[index + tableSize * 4] = -ColorConverterBase.ToFixed(crGreen) * index;
      this.coefficientTable[index + tableSize * 5] = -ColorConverterBase.ToFixed(crBlue) * index + 8388608 /*0x800000*/;
    }
  }

  /// <summary>
  /// Rounds to 16.16 fixed point by adding 0.5 before truncation: 0.299 becomes 19595 and 0.5
  /// becomes 32768, so the red luma entry for sample 255 is 19595 x 255 = 4996725.
  /// </summary>
  private static int ToFixed(double value) => (int) (value * 65536.0 + 0.5);
}
