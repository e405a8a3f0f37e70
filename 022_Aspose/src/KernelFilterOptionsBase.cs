/// <summary>
/// Pixel filter base whose subclasses supply a kernel through GetKernelMatrix; options go straight
/// to the base.
/// </summary>
internal abstract class KernelFilterOptionsBase : PixelFilter
{
    private double[,] kernel;

    protected abstract double[,] GetKernelMatrix();

    protected KernelFilterOptionsBase(Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
    {
    }
}
