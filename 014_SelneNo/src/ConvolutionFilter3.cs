/*
 * Applies a convolution kernel from the filter options to a buffer of packed 64-bit pixels holding
 * 16 bits each of red, green and blue. CopyRowSegment routes each call to ApplyConvolution, which
 * reads only from src and writes to dest. Pixels whose whole kernel window lies inside the bounds
 * are handled first, without checks. The border strips from SplitBorderRegions are then handled,
 * with out-of-range neighbours mirrored back inside.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class ConvolutionFilter3 : PixelBufferReader, IBitmapFilter, IKernelHolder<double[,]>
{
    protected override void CopyRowSegment(IList<long> src, IList<long> dest) { this.ApplyConvolution(src, dest); }

    /// <summary>
    /// Read through GetOptions on each access, so the options must be a ConvolutionFilterOptions;
    /// otherwise the as cast gives null and reading Kernel throws.
    /// </summary>
    public double[,] Kernel
    {
        get { return (this.GetOptions() as ConvolutionFilterOptions).Kernel; }
    }

    private void ApplyConvolution(IList<long> src, IList<long> dest)
    {
        ConvolutionFilterOptions opts = this.GetOptions() as ConvolutionFilterOptions;

        double factor = opts.Factor;
        int bias = opts.Bias;

        Rectangle rectangle = this.GetBounds();
        // Coordinates are made relative to the buffer, so index y * width + x addresses pixels
        // from zero.
        rectangle.Location = Point.Empty;
        int width = rectangle.Width;
        int height = rectangle.Height;
        double[,] kernel = this.Kernel;
        // Width is the horizontal kernel radius and Height the vertical one; a 3x3 kernel gives 1
        // and 1, so a 5x4 buffer has interior x 1 to 3 and y 1 to 2.
        Size size = ConvolutionFilter4.GetKernelRadius(kernel);
        int interiorYPadding = size.Height;
        int interiorXPadding = size.Width;

        long r, g, b;

        unchecked
        {
            for (int y = interiorYPadding; y < height - interiorYPadding; ++y)
            {
                for (int x = interiorXPadding; x < width - interiorXPadding; ++x)
                {
                    double totalR = 0;
                    double totalG = 0;
                    double totalB = 0;
                    for (int kernelY = -interiorYPadding; kernelY <= interiorYPadding; ++kernelY)
                    {
                        for (int kernelX = -interiorXPadding; kernelX <= interiorXPadding; ++kernelX)
                        {
                            // Here nx is the row and ny the column, matching the index nx * width
                            // + ny.
                            int nx = y + kernelY;
                            int ny = x + kernelX;
                            long val = src[nx * width + ny];
                            long red = (val >> 48) & 0xffff;
                            long green = (val >> 32) & 0xffff;
                            long blue = val & 0xffff;
                            double multiplier = kernel[kernelY + interiorYPadding, kernelX + interiorXPadding];
                            totalR += red * multiplier;
                            totalG += green * multiplier;
                            totalB += blue * multiplier;
                        }
                    }
                    // Factor scales the weighted sum and bias shifts it before clamping to
                    // 0..65535; a sum of 70000 with factor 1 and bias 0 is stored as 65535.
                    totalR = factor * totalR + bias;
                    totalG = factor * totalG + bias;
                    totalB = factor * totalB + bias;
                    r = (ushort)(totalR > 65535 ? 65535 : totalR < 0 ? 0 : totalR);
                    g = (ushort)(totalG > 65535 ? 65535 : totalG < 0 ? 0 : totalG);
                    b = (ushort)(totalB > 65535 ? 65535 : totalB < 0 ? 0 : totalB);
                    int index = y * width + x;
                    // Mask 0xFFFF0000L keeps bits 16 to 31 of the source pixel, and the three
                    // channels are replaced.
                    dest[index] = (src[index] & 0xFFFF0000L) | (r << 48) | (g << 32) | b;
                }
            }

            // handle the borders
            foreach (Rectangle rect in ConvolutionFilter4.SplitBorderRegions(rectangle, kernel))
            {
                // The rectangle given to SplitBorderRegions was moved to the origin, so its strips
                // are walked in the same zero-based coordinates as the interior pass.
                for (int y = rect.Y; y < rect.Bottom; ++y)
                {
                    for (int x = rect.X; x < rect.Right; ++x)
                    {
                        double totalR = 0;
                        double totalG = 0;
                        double totalB = 0;
                        for (int kernelY = -interiorYPadding; kernelY <= interiorYPadding; ++kernelY)
                        {
                            for (int kernelX = -interiorXPadding; kernelX <= interiorXPadding; ++kernelX)
                            {
                                int nx = y + kernelY;
                                // Mirrors about the edge without repeating it: at y 0 with kernelY
                                // -1, row -1 becomes row 1.
                                if (nx < 0 || nx >= height)
                                {
                                    nx = y - kernelY;

                                }
                                int ny = x + kernelX;
                                if (ny < 0 || ny >= width)
                                {
                                    ny = x - kernelX;
                                }

                                long val = src[nx * width + ny];
                                long red = (val >> 48) & 0xffff;
                                long green = (val >> 32) & 0xffff;
                                long blue = val & 0xffff;
                                double multiplier = kernel[kernelY + interiorYPadding, kernelX + interiorXPadding];
                                totalR += red * multiplier;
                                totalG += green * multiplier;
                                totalB += blue * multiplier;
                            }
                        }

                        totalR = factor * totalR + bias;
                        totalG = factor * totalG + bias;
                        totalB = factor * totalB + bias;
                        r = (ushort)(totalR > 65535 ? 65535 : totalR < 0 ? 0 : totalR);
                        g = (ushort)(totalG > 65535 ? 65535 : totalG < 0 ? 0 : totalG);
                        b = (ushort)(totalB > 65535 ? 65535 : totalB < 0 ? 0 : totalB);
                        int index = y * width + x;
                        dest[index] = (src[index] & 0xFFFF0000L) | (r << 48) | (g << 32) | b;
                    }
                }
            }
        }
    }
}
