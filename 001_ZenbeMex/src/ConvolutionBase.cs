/// <summary>
/// Abstract base that pairs layout metric accessors with a forward and an inverse filter.
/// Subclasses supply the coefficient arrays and the strided ApplyForward and ApplyInverse routines.
/// The base adds ConvolveForward and ConvolveInverse, which run the matching coefficients through
/// one shared upsample-and-convolve routine.
/// </summary>
internal abstract class ConvolutionBase : ILayoutMetrics {
    public abstract int GetKernelLength();
    public abstract int GetRowCount();
    public abstract int GetColumnCount();
    public abstract int GetCellCount();
    public abstract bool IsMerged();
    public abstract int GetDepth();
    public abstract int GetIndent();
    public abstract int GetSpacing();
    public abstract int GetPadding();
    public abstract int GetBorderWidth();
    public abstract int GetMargin();
    public abstract int GetOffset();
    public abstract void ApplyForward(object source, int sourceOffset, int count, int stride, object lowOutput, int lowOffset, int lowStride, object highOutput, int highOffset, int highStride);
    public abstract void ApplyInverse(object lowInput, int lowOffset, int count, int lowStride, object highInput, int highOffset, int highStride, object output, int outputOffset, int outputStride);
    public abstract float[] GetForwardCoefficients();
    public abstract float[] GetInverseCoefficients();
    public abstract bool ComputeOffset(int row, int column, int depth);
    protected ConvolutionBase() {
    }
    /// <summary>
    /// Holds one row of three looked-up names ending in null. GetDefaultNames hands out this same
    /// shared array, so a change made by any caller is seen by all.
    /// </summary>
    private static readonly string[][] defaultNames = new string[][]{new string[]{StringTable2.Lookup(-2076533097), StringTable2.Lookup(-2076513090), StringTable2.Lookup(-2076533120), null}};
    public static string[][] GetDefaultNames() {
        return defaultNames;
    }
    public virtual float[] ConvolveForward(float[] input, float[] output) {
        return Convolve(input, GetForwardCoefficients(), output);
    }
    public virtual float[] ConvolveInverse(float[] input, float[] output) {
        return Convolve(input, GetInverseCoefficients(), output);
    }
    /// <summary>
    /// Puts a zero between input samples and convolves with the kernel read back to front. With n
    /// inputs and m coefficients, output[i] sums input[j] times kernel[2j − i + m − 1], giving 2n +
    /// m − 2 outputs.
    /// </summary>
    private static float[] Convolve(float[] input, float[] kernel, float[] output) {
        if (input == null) {
            // A null input acts as a single sample of 1, so the result is the reversed kernel.
            // With m = 4, the output is kernel[3], kernel[2], kernel[1], kernel[0].
            input = new float[1];
            input[0] = 1f;
        }
        if (output == null) {
            // A caller-supplied output must hold at least 2n + m − 2 entries, since the loop
            // writes that many. Entries past that length are left untouched.
            output = new float[input.Length * 2 + kernel.Length - 2];
        }
        {
            int i = 0;
            int j;
            float sum;
            int end, k;
            int length = input.Length * 2 + kernel.Length - 2;
            for (; i < length; i++) {
                sum = 0f;
                // This lower bound keeps k at or above 0, and end keeps 2j ≤ i so k stays at most
                // m − 1. A negative quotient is clamped to 0.
                j = (i - kernel.Length + 2) / 2;
                if (j < 0) {
                    j = 0;
                }
                end = i / 2 + 1;
                if (end > input.Length) {
                    end = input.Length;
                }
                k = 2 * j - i + kernel.Length - 1;
                while (j < end) {
                    sum += input[j] * kernel[k];
                    j++;
                    k += 2;
                }
                output[i] = sum;
            }
        }
        return output;
    }
}
