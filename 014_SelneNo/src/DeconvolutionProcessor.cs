/*
 * Carries out the closing steps of a deconvolution filter on DeconvolutionFilterOptions and their
 * cached kernel. ApplyWienerFilter rescales complex values in place against the matching kernel
 * values. WritePixels then turns the magnitudes of those values into packed ARGB pixels, either as
 * gray levels or by scaling each pixel's existing colour.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.ComplexUtils;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class DeconvolutionProcessor : PixelBufferSource, IFilterContext, IKernelHolder<Complex[,]>
{
    private BufferedList<Complex> buffer;
    private readonly Complex[,] kernel;

    public DeconvolutionProcessor(FilterOptionsBase options) : base(options)
    {
        if (!(options is DeconvolutionFilterOptions))
        {
            throw new ArgumentException(StringDecoder.DecodeString(312929373));
        }

        this.kernel = this.GetDeconvolutionOptions().Kernel;
    }

    public Complex[,] Kernel
    {
        get { return this.kernel; }
    }

    public DeconvolutionFilterOptions GetDeconvolutionOptions()
    {
        return GetOptions() as DeconvolutionFilterOptions;
    }

    public static void ApplyWienerFilter(IList<Complex> values, IList<Complex> kernelValues, DeconvolutionFilterOptions options)
    {
        double snr = options.Snr;
        double brightness = options.Brightness;
        for (int i = 0; i < values.Count; i++)
        {
            Complex kernelValue = kernelValues[i];
            // A zero kernel value would divide by zero in the 1/Magnitude factor, so that entry of
            // values is left unchanged.
            if (kernelValue.Magnitude == 0d)
            {
                continue;
            }

            Complex value = values[i];
            Complex squared = kernelValue * kernelValue;
            // Each value becomes value / |K| times K² / (|K²| + snr), scaled by brightness; a
            // larger snr shrinks the result more where the kernel is weak.
            values[i] = value * (1d / kernelValue.Magnitude) * (squared / (squared.Magnitude + snr) * brightness);
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (this.buffer != null)
        {
            this.buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void WritePixels(IList<Complex> values, IList<int> pixels, Rectangle rectangle, int offset)
    {
        int kernelRows = this.Kernel.GetLength(0);
        int kernelColumns = this.Kernel.GetLength(1);
        int width = rectangle.Width;
        int height = rectangle.Height;
        int count = pixels.Count;
        bool grayscale = this.GetDeconvolutionOptions().Grayscale;

        for (int row = 0; row < height; row++)
        {
            int targetRow = row * width;
            // Source indices skip kernelColumns rows of width entries and kernelRows entries into
            // each row, so reads start past that margin in values.
            int sourceRow = (row + kernelColumns) * width;
            for (int column = 0; column < width; column++)
            {
                int index = targetRow + column + offset;
                // Writing stops at the end of pixels, since offset plus the rectangle can reach
                // past it.
                if (index >= count)
                {
                    return;
                }

                double magnitude = values[sourceRow + column + kernelRows].Magnitude;
                if (grayscale)
                {
                    byte gray = (byte)Math.Min(Math.Round(Math.Abs(magnitude)), 255d);
                    pixels[index] = unchecked((int)0xFF000000) | gray << 16 | gray << 8 | gray;
                }
                else
                {
                    int pixel = pixels[index];
                    byte red = (byte)(pixel >> 16);
                    byte green = (byte)(pixel >> 8);
                    byte blue = (byte)pixel;
                    byte average = (byte)((red + green + blue) / 3);
                    // A black pixel is treated as 1,1,1 so the ratio below has a non-zero divisor
                    // and the output becomes a gray at the magnitude's level.
                    if (average == 0)
                    {
                        red = green = blue = average = 1;
                    }
                    // Each channel is scaled by magnitude over the channel average, keeping the
                    // hue: for 100,50,30 (average 60) and magnitude 120 the ratio is 2, giving
                    // 200,100,60.
                    double ratio = magnitude / average;
                    red = (byte)Math.Min(red * ratio, 255d);
                    green = (byte)Math.Min(green * ratio, 255d);
                    blue = (byte)Math.Min(blue * ratio, 255d);
                    pixels[index] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
                }
            }
        }
    }
}
