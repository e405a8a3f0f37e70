/*
 * Applies a convolution kernel to the RGB channels of packed pixels. It builds a new pixel array
 * and puts it in place of the old one. Each output is the weighted sum divided by the kernel's
 * divisor, clamped to 0–255, with alpha always set to 255.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.SmartFilters;

internal sealed class SharpenFilterRenderer : SmartFilterRenderer<SharpenSmartFilter>
{
    public SharpenFilterRenderer(SharpenSmartFilter filter) : base(filter)
    {
    }

    public override PixelsData Render(PixelsData pixels)
    {
        SharpenKernel kernel = new SharpenKernel();
        ApplySharpen(pixels, kernel);
        return pixels;
    }

    public void ApplySharpen(PixelsData pixels, SharpenKernel kernel)
    {
        int width = pixels.Bounds.Width;
        int height = pixels.Bounds.Height;
        // Results go to a separate array so every sample reads the unmodified input.
        int[] result = new int[pixels.Pixels.Length];

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                double red = 0d;
                double green = 0d;
                double blue = 0d;

                for (int dy = -kernel.Radius; dy <= kernel.Radius; dy++)
                {
                    for (int dx = -kernel.Radius; dx <= kernel.Radius; dx++)
                    {
                        int sampleX = x + dx;
                        int sampleY = y + dy;
                        bool outsideX = sampleX < 0 || sampleX >= width;
                        bool outsideY = sampleY < 0 || sampleY >= height;

                        int pixel;
                        // Off-image samples reuse the centre pixel's coordinate on the axis that
                        // falls outside. A corner sample past both edges takes the centre pixel
                        // itself.
                        if (outsideX && outsideY)
                        {
                            pixel = pixels.Pixels[y * width + x];
                        }
                        else if (outsideX)
                        {
                            pixel = pixels.Pixels[sampleY * width + x];
                        }
                        else if (outsideY)
                        {
                            pixel = pixels.Pixels[y * width + sampleX];
                        }
                        else
                        {
                            pixel = pixels.Pixels[sampleY * width + sampleX];
                        }

                        // Bits 16–23, 8–15 and 0–7 give the three channels; the top 8 bits are not
                        // read.
                        byte r = (byte)(pixel >> 16);
                        byte g = (byte)(pixel >> 8);
                        byte b = (byte)pixel;
                        // The kernel is read row-major, Size entries per row, indexed from the
                        // offset plus Radius.
                        var weight = kernel.Kernel[(dy + kernel.Radius) * kernel.Size + (dx + kernel.Radius)];
                        red += r * weight;
                        green += g * weight;
                        blue += b * weight;
                    }
                }

                red = Clamp(red / kernel.Divisor, 0d, 255d);
                green = Clamp(green / kernel.Divisor, 0d, 255d);
                blue = Clamp(blue / kernel.Divisor, 0d, 255d);
                result[y * width + x] = ColorConverter2.PackArgb((byte)red, (byte)green, (byte)blue, (byte)255);
            }
        }

        pixels.Pixels = result;
    }

    /// <summary>
    /// Only values inside the range are rounded, with halves going away from zero; out-of-range
    /// values return the bound unchanged.
    /// </summary>
    public double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }
        if (value > max)
        {
            return max;
        }
        return Math.Round(value, 0, MidpointRounding.AwayFromZero);
    }
}
