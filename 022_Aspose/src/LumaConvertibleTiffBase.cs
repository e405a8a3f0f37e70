internal abstract partial class LumaConvertibleTiffBase : cuu.cuv
{
    protected int[] channelIndices;
    /// <summary>
    /// The three default weights sum to 1.0, so equal red, green and blue inputs of 128 give 128
    /// back.
    /// </summary>
    protected double redWeight = 0.299;
    protected double greenWeight = 0.587;
    protected double blueWeight = 0.114;
    /// <summary>
    /// Coefficients arrive as doubles and go to mou unchanged.
    /// </summary>
    protected LumaConvertibleTiffBase(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height, int bitsPerSample, int samplesPerPixel, double[] coefficients, Cache cache)
        : base(options, width, height, bitsPerSample, samplesPerPixel, cache)
    {
        mou(coefficients);
    }
    protected LumaConvertibleTiffBase(int width, int height, int bitsPerSample, int samplesPerPixel, Aspose.PSD.ImageOptions.TiffOptions options, Cache cache)
        : base(options, width, height, bitsPerSample, samplesPerPixel, cache)
    {
        // Stays null when the options carry no YCbCr coefficients, so mou then receives null.
        // Otherwise each rational is converted through ValueD, index by index.
        double[] coefficients = null;
        var rationals = options.YCbCrCoefficients;
        if (rationals != null)
        {
            coefficients = new double[rationals.Length];
            for (int index = 0; index < rationals.Length; index++)
            {
                coefficients[index] = rationals[index].ValueD;
            }
        }

        mou(coefficients);
    }
}
