/// <summary>
/// 3x3 kernel with all nine weights set to one, passed to jer.
/// </summary>
internal sealed class ConvolutionKernel3x3 : ConvolutionKernelBase
{
    public ConvolutionKernel3x3() : base(3, 3, 57, 9)
    {
        jer(new int[,] {{1, 1, 1}, {1, 1, 1}, {1, 1, 1}});
    }
}
