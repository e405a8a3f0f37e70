/// <summary>
/// A 3×3 kernel whose nine weights are all 1; it passes 3, 3, 57 and 9 to the base kernel.
/// </summary>
internal sealed class UniformKernel : KernelBase
{
    public UniformKernel()
        : base(3, 3, 57, 9)
    {
    }

    public override int[,] GetKernelWeights()
    {
        return new int[,]
        {
             { 1, 1, 1 },
             { 1, 1, 1 },
             { 1, 1, 1 }
        };
    }
}
