/*
 * Convolves a cached block of 64-bit pixels with the kernel from ConvolutionFilterOptions. Each
 * pixel holds three 16-bit channels at bits 48, 32 and 0. Every channel sum is scaled by Factor,
 * offset by Bias and clamped, while bits 16 to 31 are copied from the source pixel. Interior
 * pixels are convolved directly; then each border rectangle from SplitBorders is convolved with
 * mirrored sampling.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class ConvolutionFilterProcessor : CachedRowFilter, IRowFilter, IKernelHolder<double[,]>
{
  public ConvolutionFilterProcessor(FilterOptionsBase filterOptions)
    : base(filterOptions)
  {
  }


  #region IKernelHolder Members

  public double[,] Kernel
  {
    get
    {
      // The options must be ConvolutionFilterOptions; any other type makes the as-cast null, and
      // this access then throws.
      return (this.GetOptions() as ConvolutionFilterOptions).Kernel;
    }
  }

  #endregion

  protected override void CombineRows(IList<long> source, IList<long> destination)
  {
    this.ApplyKernel(source, destination);
  }

  private void ApplyKernel(IList<long> source, IList<long> destination)
  {
    ConvolutionFilterOptions options = this.GetOptions() as ConvolutionFilterOptions;
    double factor = options.Factor;
    int bias = options.Bias;
    Rectangle bounds = this.GetBounds();
    // Zeroing the location makes the bounds block-local, matching the row-major indexing y * width
    // + x used below.
    bounds.Location = Point.Empty;
    int width = bounds.Width;
    int height = bounds.Height;
    double[,] kernel = this.Kernel;
    Size center = ConvolutionFilter2.GetCenterSize(kernel);
    int radiusY = center.Height;
    int radiusX = center.Width;

    // Only pixels whose whole kernel window lies inside the block are handled here; with radii of
    // 1 and a 10 by 10 block, these are rows and columns 1 to 8.
    for (int y = radiusY; y < height - radiusY; y++)
    {
      for (int x = radiusX; x < width - radiusX; x++)
      {
        double red = 0d;
        double green = 0d;
        double blue = 0d;
        for (int ky = -radiusY; ky <= radiusY; ky++)
        {
          for (int kx = -radiusX; kx <= radiusX; kx++)
          {
            long pixel = source[(y + ky) * width + x + kx];
            double weight = kernel[ky + radiusY, kx + radiusX];
            red += (pixel >> 48 & 65535L) * weight;
            green += (pixel >> 32 & 65535L) * weight;
            blue += (pixel & 65535L) * weight;
          }
        }

        int index = y * width + x;
        destination[index] = Compose(source[index], red, green, blue, factor, bias);
      }
    }

    foreach (Rectangle border in ConvolutionFilter2.SplitBorders(bounds, kernel))
    {
      for (int y = border.Y; y < border.Bottom; y++)
      {
        for (int x = border.X; x < border.Right; x++)
        {
          double red = 0d;
          double green = 0d;
          double blue = 0d;
          for (int ky = -radiusY; ky <= radiusY; ky++)
          {
            for (int kx = -radiusX; kx <= radiusX; kx++)
            {
              int sourceY = y + ky;
              // A tap that falls outside the block reflects about the current pixel; at y = 0 with
              // ky = -1, row 1 is used.
              if (sourceY < 0 || sourceY >= height)
              {
                sourceY = y - ky;
              }

              int sourceX = x + kx;
              if (sourceX < 0 || sourceX >= width)
              {
                sourceX = x - kx;
              }

              long pixel = source[sourceY * width + sourceX];
              double weight = kernel[ky + radiusY, kx + radiusX];
              red += (pixel >> 48 & 65535L) * weight;
              green += (pixel >> 32 & 65535L) * weight;
              blue += (pixel & 65535L) * weight;
            }
          }

          int index = y * width + x;
          destination[index] = Compose(source[index], red, green, blue, factor, bias);
        }
      }
    }
  }

  private static long Compose(long original, double red, double green, double blue, double factor, int bias)
  {
    return original & 4294901760L | Clamp(factor * red + bias) << 48 | Clamp(factor * green + bias) << 32 | Clamp(factor * blue + bias);
  }

  /// <summary>
  /// Values above 65535 become 65535 and negatives become 0; the ushort cast truncates the rest, so
  /// 1000.7 becomes 1000.
  /// </summary>
  private static long Clamp(double value)
  {
    return (ushort)(value > 65535d ? 65535d : value < 0d ? 0d : value);
  }
}
