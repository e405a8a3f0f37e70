/// <summary>
/// Fixed weight grids: a 3x3 sharpen whose weights sum to 1, a 5x5 edge grid whose weights sum to 8
/// (-16 + 16 + 8), and a symmetric 5x5 blur whose weights sum to 159.
/// </summary>
internal static class ConvolutionKernels
{
    internal static readonly double[,] SharpenKernel = new double[,] { { 0, -1, 0 }, { -1, 5, -1 }, { 0, -1, 0 } };
    internal static readonly double[,] EdgeKernel = new double[,] { { -1, -1, -1, -1, -1 }, { -1, 2, 2, 2, -1 }, { -1, 2, 8, 2, -1 }, { -1, 2, 2, 2, -1 }, { -1, -1, -1, -1, -1 } };
    internal static readonly double[,] BlurKernel = new double[,] { { 2, 4, 5, 4, 2 }, { 4, 9, 12, 9, 4 }, { 5, 12, 15, 12, 5 }, { 4, 9, 12, 9, 4 }, { 2, 4, 5, 4, 2 } };
}
