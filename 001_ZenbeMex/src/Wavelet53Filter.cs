/// <summary>
/// Implements an integer lifting form of the LeGall 5/3 wavelet. Analyze splits a strided row of
/// samples into low-pass values in y and high-pass values in tmp, and Synthesize runs a two-pass
/// lifting of the same shape over its input. At the edges it uses one-sided or doubled neighbours
/// instead of reading past the ends, and all rounding is done with shifts.
/// </summary>
internal sealed class Wavelet53Filter : WaveletBase
{
    /// <summary>
    /// The floating-point taps of the 3-tap low-pass and 5-tap high-pass filters; the getters hand
    /// out these same arrays, which all callers share.
    /// </summary>
    private static readonly float[] LOWPASS = new float[] { 0.5f, 1f, 0.5f };
    private static readonly float[] HIGHPASS = new float[]
    {
            -0.125f,
            -0.25f,
            0.75f,
            -0.25f,
            -0.125f
    };
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int LowPassLeftSupport() => 2;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int LowPassRightSupport() => 2;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int HighPassLeftSupport() => 1;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int HighPassRightSupport() => 1;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int LowPassOffset() => 1;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int HighPassOffset() => 1;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int LowPassLength() => 2;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int HighPassLength() => 2;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int BoundaryMode() => BoundaryModes.dxms;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsReversible() => true;
    [global::System.Runtime.CompilerServices.SpecialName]
    public override int SampleStride() => 1;

    public override void Analyze(int[] x, int x0, int n,
                     int stride_x, int[] y, int y0, int stride_y, int[] tmp, int tmp0, int stride_tmp)
    {
        int i;
        int k;
        int k1;
        int k2;
        // Stepping by two strides moves from one sample to the next sample of the same parity.
        int int2 = 2 * stride_x;
        k1 = x0 + stride_x;
        k2 = tmp0;
        for (i = 1; i < n - 1; i += 2)
        {
            // In C#, + binds tighter than >>, so this is the sample minus the floor of its
            // neighbours' average: for 10, 20, 30 it gives 20 - 20 = 0.
            tmp[k2] = x[k1] - (x[k1 - stride_x] + x[k1 + stride_x] >> 1);
            k1 += int2;
            k2 += stride_tmp;
        }
        if (n % 2 == 0)
        {
            // For even n the last odd sample has no right neighbour, so the left one is used
            // twice: 40 after 30 gives 40 - 30 = 10.
            tmp[k2] = x[k1] - (2 * x[k1 - stride_x] >> 1);
        }
        k1 = x0;
        k = y0;
        k2 = tmp0;
        if (n > 1)
        {
            // The first even sample has only one high-pass neighbour, and (d + 1) >> 1 equals
            // counting it twice in (2d + 2) >> 2.
            y[k] = x[k1] + (tmp[k2] + 1 >> 1);
        }
        else
        {
            // A single sample passes through unchanged, and tmp is not written.
            y[k] = x[k1];
        }
        k1 += int2;
        k += stride_y;
        k2 += stride_tmp;
        for (i = 2; i < n - 1; i += 2)
        {
            // Adds the rounded quarter of the two surrounding high-pass values. For 10, 20, 30, 40
            // those values are 0 and 10, so 30 becomes 30 + 3 = 33 and y ends as 10, 33.
            y[k] = x[k1] + (tmp[k2 - stride_tmp] + tmp[k2] + 2 >> 2);
            k1 += int2;
            k += stride_y;
            k2 += stride_tmp;
        }
        if (n % 2 == 1 && n > 2)
        {
            // For odd n above 2, the last even sample counts its only neighbour twice.
            y[k] = x[k1] + (2 * tmp[k2 - stride_tmp] + 2 >> 2);
        }
    }

    public override void Synthesize(int[] x, int x0, int n,
                     int stride_x, int[] y, int y0, int stride_y, int[] tmp, int tmp0, int stride_tmp)
    {
        int i;
        int k;
        int k1;
        int k2;
        int int2 = 2 * stride_x;
        k1 = x0;
        k2 = tmp0;
        if (n > 1)
        {
            // The first tmp value is a one-sided difference with the next sample; a lone sample is
            // doubled by the shift instead.
            tmp[k2] = x[k1] - x[k1 + stride_x];
        }
        else
        {
            tmp[k2] = x[k1] << 1;
        }
        k1 += int2;
        k2 += stride_tmp;
        if (n > 3)
        {
            for (i = 2; i < n - 1; i += 2)
            {
                tmp[k2] = x[k1] - (x[k1 - stride_x] + x[k1 + stride_x] >> 1);
                k1 += int2;
                k2 += stride_tmp;
            }
        }
        // For odd n the last even sample is differenced against its left neighbour only.
        if (n % 2 == 1 && n > 1)
        {
            tmp[k2] = x[k1] - x[k1 - stride_x];
        }
        k1 = x0 + stride_x;
        k = y0;
        k2 = tmp0;
        // Each odd sample gets the rounded quarter of its two neighbouring tmp values; for n == 1
        // no y value is written.
        for (i = 1; i < n - 1; i += 2)
        {
            y[k] = x[k1] + (tmp[k2] + tmp[k2 + stride_tmp] + 2 >> 2);
            k1 += int2;
            k += stride_y;
            k2 += stride_tmp;
        }
        if (n > 1 && n % 2 == 0)
        {
            y[k] = x[k1] + (2 * tmp[k2] + 2 >> 2);
        }
    }

    public override float[] GetLowPassCoefficients() => Wavelet53Filter.LOWPASS;

    public override float[] GetHighPassCoefficients() => Wavelet53Filter.HIGHPASS;

    /// <summary>
    /// Even comp needs a width of at least 2 and a height of at least 1; odd comp needs both to be
    /// at least 2.
    /// </summary>
    public override bool IsValidSize(int imgWidth, int imgHeight, int comp)
    {
        // Checking for leg stage applicability.
        if (comp % 2 == 0)
        {
            if (imgWidth >= 2 && imgHeight >= 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (imgWidth >= 2 && imgHeight >= 2)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public override bool Equals(object obj)
    {
        // Any two instances compare equal, since the class has no instance fields.
        return obj == this || obj is Wavelet53Filter;
    }

    public override string ToString()
    {
        return "LeGall 5/3 Wavelet";
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
