/// <summary>
/// Supplies a 3×3 kernel of ones, giving every pixel in the neighbourhood equal weight.
/// </summary>
internal sealed class ReaderHandler : ConvolutionKernel
{
    public ReaderHandler() : base(3, 3, 57, 9)
    {
    }

    public override int[,] CreateKernel()
    {
        return new[,]
        {
            { 1, 1, 1 }, 
            { 1, 1, 1 }, 
            { 1, 1, 1 }
        };
    }
}
