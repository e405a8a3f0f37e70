/*
 * Writes a deconvolution result back into 64-bit pixels, taking each output value from the
 * magnitude of a complex spectrum. The constructor requires DeconvolutionFilterOptions and keeps
 * their kernel, whose dimensions set how far into the spectrum each row and column is read. In
 * grayscale mode the magnitude becomes all three channels. Otherwise it rescales the pixel's
 * existing channels so their average matches the magnitude. Both modes set alpha to 0xFFFF and
 * stop at the first index past the pixel list.
 */
using System;
using SelneNo;
using SelneNo.ImageFilters.ComplexUtils;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class DeconvolutionFilter2 : CachedRowFilter, IRowFilter, IKernelHolder<SelneNo.ImageFilters.ComplexUtils.Complex[,]>
{
    private RasterBuffer2<SelneNo.ImageFilters.ComplexUtils.Complex> buffer;
    private readonly SelneNo.ImageFilters.ComplexUtils.Complex[,] kernel;
    public DeconvolutionFilter2(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
    {
        // Any other options type throws ArgumentException, so the kernel read below always finds
        // the options.
        if (GetDeconvolutionOptions() == null)
        {
            throw new System.ArgumentException(StringTable.GetString(1522771971));
        }
        kernel = (GetOptions() as SelneNo.ImageFilters.FilterOptions.DeconvolutionFilterOptions).Kernel;
    }
    public SelneNo.ImageFilters.FilterOptions.DeconvolutionFilterOptions GetDeconvolutionOptions()
    {
        return GetOptions() as SelneNo.ImageFilters.FilterOptions.DeconvolutionFilterOptions;
    }
    public SelneNo.ImageFilters.ComplexUtils.Complex[,] Kernel
    {
        get
        {
            return kernel;
        }
    }
    protected override void ReleaseManagedResources()
    {
        if (buffer != null)
        {
            // The buffer may be null, so disposal is guarded.
            buffer.Dispose();
        }
        base.ReleaseManagedResources();
    }
    private void WriteResult(System.Collections.Generic.IList<SelneNo.ImageFilters.ComplexUtils.Complex> spectrum, System.Collections.Generic.IList<long> pixels, SelneNo.Rectangle bounds, int offset)
    {
        SelneNo.ImageFilters.ComplexUtils.Complex[,] currentKernel = Kernel;
        int row, column, width, index;
        ushort red, green, blue;
        int rowStart, sourceRowStart;
        ushort gray;
        double ratio;
        int kernelWidth = currentKernel.GetLength(0);
        int kernelHeight = currentKernel.GetLength(1);
        width = bounds.Width;
        int height = bounds.Height;
        int pixelCount = pixels.Count;
        if (GetDeconvolutionOptions().Grayscale)
        {
            row = 0;
            for (; row < height; row++)
            {
                rowStart = row * width;
                // The spectrum is read offset by the kernel. With width 100 and a 5 by 5 kernel,
                // output row 0, column 0 reads spectrum index 5 × 100 + 0 + 5 = 505.
                sourceRowStart = (row + kernelHeight) * width;
                column = 0;
                for (; column < width; column++)
                {
                    index = rowStart + column + offset;
                    // Reaching the end of the pixel list ends the whole method, not just the row,
                    // so later rows stay untouched.
                    if (index >= pixelCount)
                    {
                        return;
                    }
                    // The magnitude is rounded and capped before the cast, so 70000.4 becomes
                    // 65535 and 12.6 becomes 13.
                    gray = (ushort)Math.Min(Math.Round(Math.Abs(spectrum[sourceRowStart + column + kernelWidth].Magnitude)), 65535);

                    // Alpha occupies bits 48 to 63, with red, green and blue in the 16-bit lanes
                    // below it. Any previous alpha is replaced by 0xFFFF.
                    pixels[index] = unchecked((long)0xFFFF000000000000) | (long)gray << 32 | (long)gray << 16 | gray;
                }
            }
            return;
        }
        row = 0;
        for (; row < height; row++)
        {
            rowStart = row * width;
            sourceRowStart = (row + kernelHeight) * width;
            column = 0;
            for (; column < width; column++)
            {
                index = rowStart + column + offset;
                if (index >= pixelCount)
                {
                    return;
                }
                long pixel = pixels[index];
                // Each shift followed by a ushort cast keeps one 16-bit lane, for example bits 32
                // to 47 for red.
                red = (ushort)(pixel >> 32);
                green = (ushort)(pixel >> 16);
                blue = (ushort)pixel;
                // Integer division applies here. Channels 300, 150 and 150 give average 200, and a
                // magnitude of 400 makes the ratio 2, so the channels become 600, 300 and 300 and
                // keep their proportions.
                ushort average = (ushort)((red + green + blue) / 3);
                if (average == 0)
                {
                    // A black pixel has no channel ratios to keep, so it is treated as gray.
                    red = green = blue = 1;
                    // After this, each channel equals the magnitude, capped at 65535.
                    average = 1;
                }
                ratio = spectrum[sourceRowStart + column + kernelWidth].Magnitude / average;
                red = (ushort)Math.Min((red * ratio), 65535);
                green = (ushort)Math.Min((green * ratio), 65535);
                blue = (ushort)Math.Min((blue * ratio), 65535);

                pixels[index] = unchecked((long)0xFFFF000000000000) | (long)red << 32 | (long)green << 16 | blue;
            }
        }
    }
}
