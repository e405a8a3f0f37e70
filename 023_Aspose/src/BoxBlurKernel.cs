/// <summary>
/// A 5x5 kernel with equal weights.
/// </summary>
internal sealed class BoxBlurKernel : KernelBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BoxBlurKernel"/> class.
    /// </summary>
    public BoxBlurKernel()
        : base(5, 5, 41, 10)
    {
    }

    /// <summary>
    /// Gets the kernel weights.
    /// </summary>
    ///
    /// <returns>
    /// The kernel weights.
    /// </returns>
    [System.Runtime.CompilerServices.SpecialName]
    public override int[,] Weights()
    {
        // All 25 weights are 1; the base constructor receives 41 and 10 along with the 5x5 size.
        return
            new[,]
            {
                { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 }
            };
    }
}
