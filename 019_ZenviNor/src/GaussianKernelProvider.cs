/// <summary>
/// Builds a square kernel and divides every entry by the kernel's sum, or by 1 when that sum is 0.
/// The settings are cast to IndexedWeight. Index 0 takes the GaussianKernel.csti table summed by
/// SumKernel; index n builds a (2n+1)-wide kernel from the weight, so index 2 gives 5×5.
/// </summary>
internal sealed class GaussianKernelProvider : KernelFilter
{
    protected override double[,] CreateKernel()
    {
        IndexedWeight settings = (IndexedWeight) this.amab;
        int size;
        double[,] kernel;
        double sum;
        if (settings.GetIndex() == 0)
        {
            kernel = GaussianKernel.csti;
            sum = GaussianKernel.SumKernel(kernel);
            size = kernel.GetLength(0);
        }
        else
        {
            size = settings.GetIndex() * 2 + 1;
            kernel = GaussianKernel.CreateGaussianKernel(size, settings.GetWeight(), out sum);
        }
        double divisor = sum == 0.0 ? 1.0 : sum;
        for (int row = 0; row < size; ++row)
        {
            for (int column = 0; column < size; ++column)
            {
                ref double value = ref kernel[row, column];
                value /= divisor;
            }
        }
        return kernel;
    }
}
