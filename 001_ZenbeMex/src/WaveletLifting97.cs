/// <summary>
/// Lifting implementation of the CDF 9/7 wavelet filter.
/// </summary>
internal sealed class WaveletLifting97 : bfy
{
    /// <summary>
    /// These are the four lifting coefficients and the K and XI scale factors. Each TWO_ constant
    /// is twice its partner and is used at an edge where a sample has only one neighbour, counting
    /// that neighbour twice.
    /// </summary>
    private const float ALPHA = -1.5861343f;
    private const float TWO_ALPHA = -3.1722686f;
    private const float BETA = -0.052980117f;
    private const float TWO_BETA = -0.105960235f;
    private const float GAMMA = 0.8829111f;
    private const float TWO_GAMMA = 1.7658222f;
    private const float DELTA = 0.44350687f;
    private const float TWO_DELTA = 0.88701373f;
    private const float K = 1.2301741f;
    private const float XI = 0.8128931f;

    public WaveletLifting97()
    {
    }

    /// <summary>
    /// These geometry properties return fixed values that do not depend on the signal: lengths and
    /// taps are 4, offsets and shifts are 3.
    /// </summary>
    public override int LowPassLength
    {
        get
        {
            return 4;
        }
    }
    public override int HighPassLength
    {
        get
        {
            return 4;
        }
    }
    public override int LowPassOffset
    {
        get
        {
            return 3;
        }
    }
    public override int HighPassOffset
    {
        get
        {
            return 3;
        }
    }
    public override int LowPassShift
    {
        get
        {
            return 3;
        }
    }
    public override int HighPassShift
    {
        get
        {
            return 3;
        }
    }
    public override int LowPassTaps
    {
        get
        {
            return 4;
        }
    }
    public override int HighPassTaps
    {
        get
        {
            return 4;
        }
    }
    public override int Kind
    {
        get
        {
            return BoundaryModes.dxmt;
        }
    }
    public override bool IsSymmetric
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Builds length = lowCount + highCount interleaved samples in output. Low feeds the even
    /// positions (outOffset, then every 2*outStep) and high the odd ones, so low must supply
    /// ceil(length/2) samples. After rescaling, the delta, gamma, beta and alpha steps run in that
    /// order; each reads values the previous step wrote, so reordering them changes the result. A
    /// single sample is copied unchanged.
    /// </summary>
    public override void ForwardLift(float[] low, int lowOffset, int lowCount, int lowStep, float[] high, int highOffset, int highCount, int highStep, float[] output, int outOffset, int outStep)
    {
        int length = lowCount + highCount;
        int doubleStep = 2 * outStep;
        int i, lowIndex, highIndex, outIndex;

        // Scale and update the even samples
        lowIndex = lowOffset;
        highIndex = highOffset;
        outIndex = outOffset;
        // The first even sample has only a right-hand high neighbour, which is why TWO_DELTA is
        // used.
        if (length > 1)
            output[outIndex] = low[lowIndex] / XI - TWO_DELTA * high[highIndex] / K;
        else
            output[outIndex] = low[lowIndex];
        lowIndex += lowStep;
        highIndex += highStep;
        outIndex += doubleStep;
        // For length 5 this loop writes only output position 2; the tail below writes position 4
        // from the last high sample.
        for (i = 2; i < length - 1; i += 2)
        {
            output[outIndex] = low[lowIndex] / XI - DELTA * (high[highIndex - highStep] + high[highIndex]) / K;
            outIndex += doubleStep;
            lowIndex += lowStep;
            highIndex += highStep;
        }
        if (length % 2 == 1 && length > 2)
            output[outIndex] = low[lowIndex] / XI - TWO_DELTA * high[highIndex - highStep] / K;

        // Scale and predict the odd samples
        highIndex = highOffset;
        outIndex = outOffset + outStep;
        for (i = 1; i < length - 1; i += 2)
        {
            output[outIndex] = high[highIndex] / K - GAMMA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
            highIndex += highStep;
        }
        // With even length the last odd sample has no right neighbour; for length 4, position 3
        // uses TWO_GAMMA with position 2.
        if (length % 2 == 0)
            output[outIndex] = high[highIndex] / K - TWO_GAMMA * output[outIndex - outStep];

        // Beta step on the even samples
        outIndex = outOffset;
        if (length > 1)
            output[outIndex] -= TWO_BETA * output[outIndex + outStep];
        outIndex += doubleStep;
        for (i = 2; i < length - 1; i += 2)
        {
            output[outIndex] -= BETA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
        }
        if (length % 2 == 1 && length > 2)
            output[outIndex] -= TWO_BETA * output[outIndex - outStep];

        // Alpha step on the odd samples
        outIndex = outOffset + outStep;
        for (i = 1; i < length - 1; i += 2)
        {
            output[outIndex] -= ALPHA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
        }
        if (length % 2 == 0)
            output[outIndex] -= TWO_ALPHA * output[outIndex - outStep];
    }

    /// <summary>
    /// Divides low by XI and high by K in place first, so the caller's input arrays change. Here
    /// high feeds the even output positions and low the odd ones, the opposite of ForwardLift, and
    /// for odd length high holds the extra sample. The steps then run in the order delta, gamma,
    /// beta, alpha. A single sample ends up as half of the high input.
    /// </summary>
    public override void InverseLift(float[] low, int lowOffset, int lowCount, int lowStep, float[] high, int highOffset, int highCount, int highStep, float[] output, int outOffset, int outStep)
    {
        int length = lowCount + highCount;
        int doubleStep = 2 * outStep;
        int i, lowIndex, highIndex, outIndex;

        // Undo scaling
        lowIndex = lowOffset;
        highIndex = highOffset;
        if (length != 1)
        {
            int half = length >> 1;
            for (i = 0; i < half; i++)
            {
                low[lowIndex] /= XI;
                high[highIndex] /= K;
                lowIndex += lowStep;
                highIndex += highStep;
            }
            // The extra high sample for odd length, such as the third of three for length 5, is
            // rescaled as well.
            if (length % 2 == 1)
                high[highIndex] /= K;
        }
        else
        {
            high[highOffset] /= 2f;
        }

        // Delta step on the odd samples
        lowIndex = lowOffset;
        highIndex = highOffset;
        outIndex = outOffset + outStep;
        for (i = 1; i < length - 1; i += 2)
        {
            output[outIndex] = low[lowIndex] - DELTA * (high[highIndex] + high[highIndex + highStep]);
            outIndex += doubleStep;
            lowIndex += lowStep;
            highIndex += highStep;
        }
        if (length % 2 == 0 && length > 1)
            output[outIndex] = low[lowIndex] - TWO_DELTA * high[highIndex];

        // Gamma step on the even samples
        highIndex = highOffset;
        outIndex = outOffset;
        if (length > 1)
            output[outIndex] = high[highIndex] - TWO_GAMMA * output[outIndex + outStep];
        else
            output[outIndex] = high[highIndex];
        outIndex += doubleStep;
        highIndex += highStep;
        for (i = 2; i < length - 1; i += 2)
        {
            output[outIndex] = high[highIndex] - GAMMA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
            highIndex += highStep;
        }
        if (length % 2 == 1 && length > 1)
            output[outIndex] = high[highIndex] - TWO_GAMMA * output[outIndex - outStep];

        // Beta step on the odd samples
        outIndex = outOffset + outStep;
        for (i = 1; i < length - 1; i += 2)
        {
            output[outIndex] -= BETA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
        }
        if (length % 2 == 0 && length > 1)
            output[outIndex] -= TWO_BETA * output[outIndex - outStep];

        // Alpha step on the even samples
        outIndex = outOffset;
        if (length > 1)
            output[outIndex] -= TWO_ALPHA * output[outIndex + outStep];
        outIndex += doubleStep;
        for (i = 2; i < length - 1; i += 2)
        {
            output[outIndex] -= ALPHA * (output[outIndex - outStep] + output[outIndex + outStep]);
            outIndex += doubleStep;
        }
        if (length % 2 == 1 && length > 1)
            output[outIndex] -= TWO_ALPHA * output[outIndex - outStep];
    }

    /// <summary>
    /// At an even position, first must be at least 2 and second at least 1; at an odd position,
    /// both must be at least 2.
    /// </summary>
    public override bool IsValidSize(int first, int second, int position)
    {
        if (position % 2 == 0)
        {
            if (first >= 2 && second >= 1)
                return true;
            return false;
        }
        else
        {
            if (first >= 2 && second >= 2)
                return true;
            return false;
        }
    }

    public override string ToString()
    {
        return "9x7";
    }
}
