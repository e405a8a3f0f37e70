/*
 * Builds a normalised Gaussian kernel and convolves a bitmap with it. ApplyGaussianBlur copies the
 * pixels out as 32bpp ARGB bytes and sums all four channels over the kernel window. It then
 * applies factor and bias, clamps the sums, and copies the bytes into a new bitmap of the same
 * size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class GaussianBlur
{
    public static double[,] CreateGaussianKernel(int size, double sigma)
    {
        var kernel = new double[size, size];
        double sum = 0.0;
        int half = size / 2;
        double exponent = 0.0;
        double scale = 1.0 / (2.0 * Math.PI * Math.Pow(sigma, 2));
        // size should be odd so that -half..half spans exactly size positions; an even size
        // indexes past the array.
        for (int i = -half; i <= half; i++)
        {
            for (int j = -half; j <= half; j++)
            {
                exponent = (double)(j * j + i * i) / (2.0 * (sigma * sigma));
                kernel[i + half, j + half] = scale * Math.Exp(-exponent);
                sum += kernel[i + half, j + half];
            }
        }
        // Dividing by the sum makes the weights total 1: for size 3 and sigma 1 the raw ratios 1,
        // 0.607 and 0.368 sum to about 4.90, giving a centre weight near 0.204.
        for (int k = 0; k < size; k++)
        {
            for (int l = 0; l < size; l++)
            {
                kernel[k, l] = kernel[k, l] * (1.0 / sum);
            }
        }
        return kernel;
    }

    public static Bitmap ApplyGaussianBlur(Bitmap bitmap, double[,] kernel, float alphaScale, double factor, int bias)
    {
        var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        var bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        int stride = bitmapData.Stride;
        var sourceBytes = new byte[stride * bitmapData.Height];
        var resultBytes = new byte[stride * bitmapData.Height];
        Marshal.Copy(bitmapData.Scan0, sourceBytes, 0, sourceBytes.Length);
        bitmap.UnlockBits(bitmapData);
        double blue = 0.0;
        double green = 0.0;
        double red = 0.0;
        double alpha = 0.0;
        // The kernel is treated as square, with its radius taken from the column count.
        int kernelSize = kernel.GetLength(1);
        int radius = (kernelSize - 1) / 2;
        int offset = 0;
        int center = 0;
        // Only pixels at least radius from every edge are computed, and the rest of resultBytes
        // stays 0, giving transparent black edges; a 5-wide kernel leaves two pixels on each side.
        for (int i = radius; i < bitmap.Height - radius; i++)
        {
            for (int j = radius; j < bitmap.Width - radius; j++)
            {
                blue = (green = (red = (alpha = 0.0)));
                // Format32bppArgb stores each pixel as blue, green, red, alpha bytes, the order
                // read below.
                center = i * stride + j * 4;
                for (int k = -radius; k <= radius; k++)
                {
                    for (int l = -radius; l <= radius; l++)
                    {
                        offset = center + l * 4 + k * stride;
                        blue += (double)(int)sourceBytes[offset] * kernel[k + radius, l + radius];
                        green += (double)(int)sourceBytes[offset + 1] * kernel[k + radius, l + radius];
                        red += (double)(int)sourceBytes[offset + 2] * kernel[k + radius, l + radius];
                        alpha += (double)(int)sourceBytes[offset + 3] * kernel[k + radius, l + radius];
                    }
                }
                blue = factor * blue + (double)bias;
                green = factor * green + (double)bias;
                red = factor * red + (double)bias;
                alpha = factor * alpha + (double)bias;
                blue = ((blue > 255.0) ? 255.0 : ((blue < 0.0) ? 0.0 : blue));
                green = ((green > 255.0) ? 255.0 : ((green < 0.0) ? 0.0 : green));
                red = ((red > 255.0) ? 255.0 : ((red < 0.0) ? 0.0 : red));
                alpha = ((alpha > 255.0) ? 255.0 : ((alpha < 0.0) ? 0.0 : alpha));
                resultBytes[center] = (byte)blue;
                resultBytes[center + 1] = (byte)green;
                resultBytes[center + 2] = (byte)red;
                // alphaScale is applied after clamping.
                resultBytes[center + 3] = (byte)(alpha * (double)alphaScale);
            }
        }
        Bitmap result = new Bitmap(bitmap.Width, bitmap.Height);
        var resultData = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        // Both buffers use the 32bpp layout at the same size, so the source stride lines up with
        // the result.
        Marshal.Copy(resultBytes, 0, resultData.Scan0, resultBytes.Length);
        result.UnlockBits(resultData);
        return result;
    }
}
