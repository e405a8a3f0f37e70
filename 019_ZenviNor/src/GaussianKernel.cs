/// <summary>
/// Builds square, unnormalized Gaussian kernels and adds up kernel entries.
/// </summary>
internal static class GaussianKernel {
    internal static readonly double[,] SmoothingKernel;
    internal static readonly double[,] SharpenKernel;
    internal static readonly double[,] EdgeKernel;

    /// <summary>
    /// An even size is rounded up to the next odd one so the kernel has a center. Size 4 becomes 5
    /// with half 2, giving offsets -2..2. Each cell is exp(-(dx²+dy²)/(2σ²)), and the total is
    /// returned in sum so the caller can normalize.
    /// </summary>
    internal static double[,] CreateGaussianKernel(int size, double sigma, out double sum) {
        if (size % 2 == 0) {
            size++;
        }
        int i, j;
        double[,] kernel = new double[size, size];
        int half = size >> 1;
        double dx = 0;
        double factor = -1.0 / (sigma * sigma * 2.0);
        sum = 0;
        for (i = 0; i < size; i++) {
            double dySquared = (double)(i - half) * (double)(i - half);
            for (j = 0; j < size; j++) {
                dx = j - half;
                kernel[j, i] = System.Math.Exp(factor * (dx * dx + dySquared));
                sum = sum + kernel[j, i];
            }
        }
        return kernel;
    }

    /// <summary>
    /// Adds every entry of any two-dimensional array. For a kernel from CreateGaussianKernel this
    /// equals its sum output.
    /// </summary>
    internal static double SumKernel(double[,] kernel) {
        double result = 0;
        for (int i = 0; i < kernel.GetLength(0); i++) {
            for (int j = 0; j < kernel.GetLength(1); j++) {
                result += kernel[i, j];
            }
        }
        return result;
    }
}
