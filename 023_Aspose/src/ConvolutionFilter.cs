/// <summary>
/// Convolves an image stored as a row-major list of packed 64-bit pixels with the kernel from its
/// KernelSource. Bits 48–63, 32–47 and 0–15 are treated as three 16-bit channels. Each weighted sum
/// is scaled by the source's factor, offset by its bias, clamped to 0..65535 and packed into the
/// target at the same index. Pixels where the whole kernel fits are done first, then the border
/// regions from KernelMath repeat the sum with mirrored sampling.
/// </summary>
internal sealed class ConvolutionFilter : FilterBase, IFilterBase, IKernelSource<double[,]>
{
    public ConvolutionFilter(ResourceBase source) : base(source) {}

    public double[,] GetKernel()
    {
        return (GetSource() as KernelSource).GetKernel();
    }

    protected override void ApplyFilter(System.Collections.Generic.IList<long> source, System.Collections.Generic.IList<long> target)
    {
        Convolve(source, target);
    }

    private void Convolve(System.Collections.Generic.IList<long> source, System.Collections.Generic.IList<long> target)
    {
        KernelSource kernelSource = GetSource() as KernelSource;
        double factor = kernelSource.GetFactor();
        int bias = kernelSource.GetBias();
        // The pixel bounds come from IsDisposed on the StreamHandler view of this filter. Their
        // width and height set both the list layout (index y * width + x) and the loop ranges.
        IntRect bounds = ((StreamHandler)this).IsDisposed();
        bounds.SetLocation(PackedPoint.GetEmpty());
        int width = bounds.GetWidth();
        int height = bounds.GetHeight();
        double[,] kernel = GetKernel();
        // Kernel indexes run from 0 to 2 * radiusY and from 0 to 2 * radiusX, so the kernel must
        // span at least that many rows and columns.
        DataSource2 radius = KernelMath.GetRadius(kernel);
        int radiusY = radius.GetHeight();
        int radiusX = radius.GetWidth();

        // The interior pass covers only pixels at least a radius away from every edge, so every
        // sample stays inside the image.
        for (int y = radiusY; y < height - radiusY; y++)
        {
            for (int x = radiusX; x < width - radiusX; x++)
            {
                double sum1 = 0d;
                double sum2 = 0d;
                double sum3 = 0d;
                for (int ky = -radiusY; ky <= radiusY; ky++)
                {
                    for (int kx = -radiusX; kx <= radiusX; kx++)
                    {
                        long pixel = source[(y + ky) * width + (x + kx)];
                        double weight = kernel[ky + radiusY, kx + radiusX];
                        sum1 += (pixel >> 48 & 65535L) * weight;
                        sum2 += (pixel >> 32 & 65535L) * weight;
                        sum3 += (pixel & 65535L) * weight;
                    }
                }
                sum1 = factor * sum1 + bias;
                sum2 = factor * sum2 + bias;
                sum3 = factor * sum3 + bias;
                // The value is clamped before the ushort cast, which then drops the fraction:
                // 70000 becomes 65535, -3 becomes 0 and 12.9 becomes 12.
                long channel1 = (ushort)(sum1 > 65535d ? 65535d : sum1 < 0d ? 0d : sum1);
                long channel2 = (ushort)(sum2 > 65535d ? 65535d : sum2 < 0d ? 0d : sum2);
                long channel3 = (ushort)(sum3 > 65535d ? 65535d : sum3 < 0d ? 0d : sum3);
                int index = y * width + x;
                // The mask keeps only bits 16–31 of the source pixel, and the three channels fill
                // the rest. Pixels reached by neither pass are never written in target.
                target[index] = source[index] & 4294901760L | channel1 << 48 | channel2 << 32 | channel3;
            }
        }

        // Each region returned for the bounds is convolved with the same weights, but samples that
        // fall outside the image are reflected.
        foreach (IntRect region in KernelMath.GetBorderRegions(bounds, kernel))
        {
            for (int y = region.GetTop(); y < region.Bottom(); y++)
            {
                for (int x = region.GetLeft(); x < region.Right(); x++)
                {
                    double sum1 = 0d;
                    double sum2 = 0d;
                    double sum3 = 0d;
                    for (int ky = -radiusY; ky <= radiusY; ky++)
                    {
                        for (int kx = -radiusX; kx <= radiusX; kx++)
                        {
                            int sampleY = y + ky;
                            // An out-of-range row reflects across the centre pixel: at y = 0 with
                            // ky = -2 the sample row becomes 2. Columns are handled the same way
                            // below.
                            if (sampleY < 0 || sampleY >= height)
                            {
                                sampleY = y - ky;
                            }
                            int sampleX = x + kx;
                            if (sampleX < 0 || sampleX >= width)
                            {
                                sampleX = x - kx;
                            }
                            long pixel = source[sampleY * width + sampleX];
                            double weight = kernel[ky + radiusY, kx + radiusX];
                            sum1 += (pixel >> 48 & 65535L) * weight;
                            sum2 += (pixel >> 32 & 65535L) * weight;
                            sum3 += (pixel & 65535L) * weight;
                        }
                    }
                    sum1 = factor * sum1 + bias;
                    sum2 = factor * sum2 + bias;
                    sum3 = factor * sum3 + bias;
                    long channel1 = (ushort)(sum1 > 65535d ? 65535d : sum1 < 0d ? 0d : sum1);
                    long channel2 = (ushort)(sum2 > 65535d ? 65535d : sum2 < 0d ? 0d : sum2);
                    long channel3 = (ushort)(sum3 > 65535d ? 65535d : sum3 < 0d ? 0d : sum3);
                    int index = y * width + x;
                    target[index] = source[index] & 4294901760L | channel1 << 48 | channel2 << 32 | channel3;
                }
            }
        }
    }
}
