/*
 * Writes the result of a deconvolution, held as complex values, back into packed 64-bit pixels
 * whose 16-bit red, green and blue fields sit at bits 32, 16 and 0. The constructor accepts only
 * DeconvolutionFilterOptions and takes the kernel from them. WriteResult uses the kernel's
 * dimensions to skip the border of the complex buffer. It then either writes each magnitude as a
 * gray level, or rescales the existing color so that its channel average follows the magnitude.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;
using Complex = SelneNo.ImageFilters.ComplexUtils.Complex;

internal sealed class DeconvolutionFilter : PixelBufferReader, IFilterContext, IKernelHolder<Complex[,]>
{
    private BufferedList<Complex> buffer;
    private readonly Complex[,] kernel;

    public DeconvolutionFilter(FilterOptionsBase options) : base(options)
    {
        // GetOptions2 casts with as, so options of any other type also come back null and are
        // rejected here.
        if (GetOptions2() == null)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312929373));
        }

        kernel = (GetOptions() as DeconvolutionFilterOptions).Kernel;
    }

    public DeconvolutionFilterOptions GetOptions2()
    {
        return GetOptions() as DeconvolutionFilterOptions;
    }

    public Complex[,] Kernel
    {
        get { return kernel; }
    }

    protected override void ReleaseManagedResources()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void WriteResult(IList<Complex> source, IList<long> pixels, Rectangle rectangle, int offset)
    {
        Complex[,] currentKernel = Kernel;
        // Kernel dimension 0 shifts the column and dimension 1 shifts the row read from source:
        // with a 3x5 kernel and width 10, row 0 column 0 reads source[5 * 10 + 3] = source[53].
        int columnShift = currentKernel.GetLength(0);
        int rowShift = currentKernel.GetLength(1);
        int width = rectangle.Width;
        int height = rectangle.Height;
        int count = pixels.Count;
        int row, column, index, dstRow, srcRow;

        if (GetOptions2().Grayscale)
        {
            for (row = 0; row < height; row++)
            {
                dstRow = row * width;
                srcRow = (row + rowShift) * width;
                for (column = 0; column < width; column++)
                {
                    index = dstRow + column + offset;
                    // Once offset pushes the target past the end of pixels, the whole write stops
                    // rather than skipping just this pixel.
                    if (index >= count)
                    {
                        return;
                    }

                    ushort value = (ushort)Math.Min(Math.Round(Math.Abs(source[srcRow + column + columnShift].Magnitude)), 65535d);
                    pixels[index] = -281474976710656L | (long)value << 32 | (long)value << 16 | value;
                }
            }

            return;
        }

        for (row = 0; row < height; row++)
        {
            dstRow = row * width;
            srcRow = (row + rowShift) * width;
            for (column = 0; column < width; column++)
            {
                index = dstRow + column + offset;
                if (index >= count)
                {
                    return;
                }

                long pixel = pixels[index];
                ushort red = (ushort)(pixel >> 32);
                ushort green = (ushort)(pixel >> 16);
                ushort blue = (ushort)pixel;
                ushort average = (ushort)((red + green + blue) / 3);
                // A black pixel is treated as 1 in every channel so the division below never
                // divides by zero.
                if (average == 0)
                {
                    red = green = blue = average = 1;
                }
                // All channels are scaled by one factor: red 300, green 600 and blue 900 average
                // 600, and a magnitude of 1200 gives factor 2 and channels 600, 1200 and 1800,
                // each capped at 65535.
                double factor = source[srcRow + column + columnShift].Magnitude / average;
                red = (ushort)Math.Min(red * factor, 65535d);
                green = (ushort)Math.Min(green * factor, 65535d);
                blue = (ushort)Math.Min(blue * factor, 65535d);
                pixels[index] = -281474976710656L | (long)red << 32 | (long)green << 16 | blue;
            }
        }
    }
}
