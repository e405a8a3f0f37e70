/// <summary>
/// Builds normalized square Gaussian kernels and convolves a raster image with them.
/// ApplyConvolution copies the source pixels into a managed byte array and weights each pixel's
/// four 8-bit channels by the kernel over its neighborhood. It then applies factor and bias, clamps
/// the result and copies it into a new image of the same size. Pixels closer to the edge than the
/// kernel radius are never computed and stay zero in the result.
/// </summary>
internal sealed class GaussianBlur
{
    public static double[,] CreateGaussianKernel(int size, double sigma)
    {
        int radius, row, column;
        double[,] kernel = new double[size, size];
        int x, y;
        double sum = 0;
        // For an odd size such as 5, radius is 2 and the offsets -2..2 fill all five entries on
        // each axis.
        radius = size / 2;
        double exponent = 0;
        // This constant cancels in the normalization below, which alone makes the weights sum to
        // 1.
        double scale = 1 / (2 * System.Math.PI * System.Math.Pow(sigma, 2));
        for (row = -radius; row <= radius; row++)
        {
            for (column = -radius; column <= radius; column++)
            {
                exponent = ((column * column) + (row * row)) / (2 * (sigma * sigma));
                kernel[row + radius, column + radius] = scale * System.Math.Exp(-exponent);
                sum = sum + kernel[row + radius, column + radius];
            }
        }

        // With size 3 and sigma 1, the raw weights are 1 at the center, 0.607 at the edges and
        // 0.368 at the corners, summing to about 4.90. Dividing by that sum gives about 0.204,
        // 0.124 and 0.075.
        for (x = 0; x < size; x++)
        {
            for (y = 0; y < size; y++)
            {
                kernel[x, y] = kernel[x, y] * (1 / sum);
            }
        }

        return kernel;
    }

    public static RasterImage3 ApplyConvolution(RasterImage3 source, double[,] kernel, float alphaFactor, double factor, int bias)
    {
        int radius;
        double blue, green, red, alpha;
        IndexRecord2 sourceData = source.LockBits(new IntRectangle(0, 0, source.GetWidth(), source.GetHeight()), LockMode.ReadOnly, PixelFormat3.Format32bppArgb);
        int kernelRow, kernelColumn;
        byte[] sourceBytes = new byte[sourceData.ThirdIndex() * sourceData.SecondIndex()];
        byte[] resultBytes = new byte[sourceData.ThirdIndex() * sourceData.SecondIndex()];
        // The pixels are copied out and the source is unlocked at once, so the loops read a
        // managed copy.
        System.Runtime.InteropServices.Marshal.Copy(sourceData.Handle(), sourceBytes, 0, sourceBytes.Length);
        source.UnlockBits(sourceData);
        blue = 0;
        green = 0;
        red = 0;
        alpha = 0;
        int kernelWidth = kernel.GetLength(1);
        // The radius comes from the kernel's column count. A 5-wide kernel gives 2, so for a
        // 10-pixel-wide image only columns 2 to 7 are filled.
        radius = (kernelWidth - 1) / 2;
        int offset;
        int pixel = 0;
        offset = 0;
        RasterImage3 result;
        int row, column;
        for (row = radius; row < source.GetHeight() - radius; row++)
        {
            for (column = radius; column < source.GetWidth() - radius; column++)
            {
                blue = 0;
                green = 0;
                red = 0;
                alpha = 0;
                // ThirdIndex() serves as the byte distance between rows, with 4 bytes per pixel
                // read in blue, green, red, alpha order.
                offset = (row * sourceData.ThirdIndex()) + (column * 4);
                for (kernelRow = -radius; kernelRow <= radius; kernelRow++)
                {
                    for (kernelColumn = -radius; kernelColumn <= radius; kernelColumn++)
                    {
                        pixel = offset + (kernelColumn * 4) + (kernelRow * sourceData.ThirdIndex());
                        blue = blue + (sourceBytes[pixel] * kernel[kernelRow + radius, kernelColumn + radius]);
                        green = green + (sourceBytes[pixel + 1] * kernel[kernelRow + radius, kernelColumn + radius]);
                        red = red + (sourceBytes[pixel + 2] * kernel[kernelRow + radius, kernelColumn + radius]);
                        alpha = alpha + (sourceBytes[pixel + 3] * kernel[kernelRow + radius, kernelColumn + radius]);
                    }
                }

                // factor and bias adjust the weighted sums before they are clamped to 0..255. With
                // factor 1, bias 0 and a normalized kernel, a uniform area keeps its value.
                blue = (factor * blue) + bias;
                green = (factor * green) + bias;
                red = (factor * red) + bias;
                alpha = (factor * alpha) + bias;
                blue = blue > 255 ? 255 : blue < 0 ? 0 : blue;
                green = green > 255 ? 255 : green < 0 ? 0 : green;
                red = red > 255 ? 255 : red < 0 ? 0 : red;
                alpha = alpha > 255 ? 255 : alpha < 0 ? 0 : alpha;
                resultBytes[offset] = (byte)blue;
                resultBytes[offset + 1] = (byte)green;
                resultBytes[offset + 2] = (byte)red;
                // alphaFactor scales alpha after clamping. The scaled value is capped at 255 before
                // the byte cast.
                resultBytes[offset + 3] = (byte)System.Math.Min(alpha * alphaFactor, 255);
            }
        }

        result = new RasterImage3(source.GetWidth(), source.GetHeight());
        IndexRecord2 resultData = result.LockBits(new IntRectangle(0, 0, result.GetWidth(), result.GetHeight()), LockMode.WriteOnly, PixelFormat3.Format32bppArgb);
        // The copy writes a buffer sized from the source lock into the result image.
        System.Runtime.InteropServices.Marshal.Copy(resultBytes, 0, resultData.Handle(), resultBytes.Length);
        result.UnlockBits(resultData);
        return result;
    }
}
