/*
 * Applies a 2-D convolution kernel to ARGB pixels stored row by row in a flat list of width ×
 * height values, writing new red, green and blue into dest while keeping each pixel's source
 * alpha. Convolve handles one row at a time, spreading that row's pixels over ParallelForRange,
 * and reflects neighbour indices that fall outside the image back inside it. When
 * BordersProcessing is set, ProcessBorders then recomputes the border strips from SplitBorders
 * with the same per-pixel formula. Kernel, factor, bias and the alpha flag all come from the
 * ConvolutionFilterOptions held by the base class.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Convolution filter.
/// </summary>
internal sealed class ConvolutionFilter2 : RegionCachingFilter, IRowFilter, IKernelHolder<double[,]>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConvolutionFilter2"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    public ConvolutionFilter2(FilterOptionsBase options) : base(options)
    {
    }

    /// <summary>
    /// Gets the convolution kernel
    /// </summary>
    /// <value>The kernel.</value>
    public double[,] Kernel
    {
        // The options must be ConvolutionFilterOptions; otherwise the as-cast yields null and the
        // property access throws.
        get
        {
            return (this.GetOptions() as ConvolutionFilterOptions).Kernel;
        }
    }

    protected override void ProcessRows(IList<int> source, IList<int> dest)
    {
        Convolve(source, dest);
    }

    /// <summary>
    /// Kernel radii are clamped to half the image size minus one. For example, a 5x5 kernel (centre
    /// 2) on a 5-pixel-high image uses a vertical radius of (int)2.5 − 1 = 1. The clamp keeps the
    /// reflected index y − j inside the image, and a clamped kernel contributes only its central
    /// rows and columns.
    /// </summary>
    private void Convolve(IList<int> source, IList<int> dest)
    {
        var options = this.GetOptions() as ConvolutionFilterOptions;
        var factor = options.Factor;
        var factorBias = options.Bias;
        var ignoreAlpha = options.IgnoreAlpha;

        var bounds = this.GetBounds();
        // Pixel indices are y × width + x from the start of the list, so the origin is reset to
        // zero whatever the filter's bounds.
        bounds.Location = new Point(0, 0);

        var width = bounds.Width;
        var height = bounds.Height;

        // An image too small to convolve is copied to dest unchanged.
        if (width < 3 || height < 3)
        {
            ArrayCopier.CopyList<int>(source, dest, (long)source.Count);
            return;
        }

        var kernel = this.Kernel;
        var kernelSize = GetCenterSize(kernel);
        var kernelHeight = Math.Min(kernelSize.Height, (int)(height / 2f) - 1);
        var kernelWidth = Math.Min(kernelSize.Width, (int)(width / 2f) - 1);

        var rowSize = kernelHeight * 2 + 1;
        var rows = CreateRows(source, 0, width, height, rowSize, ignoreAlpha);

        for (var y = 0; y < height; y++)
        {
            // Each x writes only its own dest position, so the parallel iterations never overlap,
            // and rows are finished one at a time.
            ParallelRunner.ParallelForRange(0, width, new Action1<int>(x =>
            {
                double red = 0;
                double green = 0;
                double blue = 0;

                for (var j = -kernelHeight; j <= kernelHeight; j++)
                {
                    var kernelY = y + j;
                    // Neighbours past an edge are mirrored across the current pixel; for example,
                    // y = 0 with j = −1 reads row 1.
                    if (kernelY < 0 || kernelY >= height)
                    {
                        kernelY = y - j;
                    }

                    for (var i = -kernelWidth; i <= kernelWidth; i++)
                    {
                        var kernelX = x + i;
                        if (kernelX < 0 || kernelX >= width)
                        {
                            kernelX = x - i;
                        }

                        var color = source[kernelY * width + kernelX];
                        var colorRed = (color >> 16) & 0xff;
                        var colorGreen = (color >> 8) & 0xff;
                        var colorBlue = (color) & 0xff;

                        // Kernel is indexed [row, column] with its centre at (kernelSize.Height,
                        // kernelSize.Width).
                        var kernelValue = kernel[j + kernelSize.Height, i + kernelSize.Width];
                        red += colorRed * kernelValue;
                        green += colorGreen * kernelValue;
                        blue += colorBlue * kernelValue;
                    }
                }

                // Each channel becomes factor × sum + bias, clamped to 0..255 before the byte
                // cast. For example, factor 1/9, sum 2700 and bias 0 give 300, which is clamped to
                // 255.
                red = factor * red + factorBias;
                if(red > 0xff)
                {
                    red = 0xff;
                }
                else if(red < 0)
                {
                    red = 0;
                }

                green = factor * green + factorBias;
                if(green > 0xff)
                {
                    green = 0xff;
                }
                else if(green < 0)
                {
                    green = 0;
                }

                blue = factor * blue + factorBias;
                if(blue > 0xff)
                {
                    blue = 0xff;
                }
                else if(blue < 0)
                {
                    blue = 0;
                }

                var redByte = (byte)red;
                var greenByte = (byte)green;
                var blueByte = (byte)blue;
                var position = y * width + x;
                // The source alpha byte is kept; the unchecked cast is needed because 0xff000000
                // lies outside the int range.
                dest[position] = (source[position] & unchecked((int)0xff000000)) | (redByte << 16) | (greenByte << 8) | blueByte;
            }));

            // Advances the row cache once the current row is at least the vertical radius from the
            // top.
            if (y >= kernelHeight)
            {
                ShiftRows(source, rows, y, width, kernelHeight, ignoreAlpha);
            }
        }

        if (options.BordersProcessing)
        {
            ProcessBorders(source, dest, bounds, factor, factorBias);
        }
    }

    /// <summary>
    /// Recomputes the border rectangles in parallel, one rectangle per work item, using the same
    /// radius clamping, reflection and clamp-to-byte rules as Convolve.
    /// </summary>
    private void ProcessBorders(IList<int> source, IList<int> dest, Rectangle bounds, double factor, int factorBias)
    {
        var width = bounds.Width;
        var height = bounds.Height;

        var kernel = Kernel;
        var kernelSize = GetCenterSize(kernel);
        var kernelHeight = Math.Min(kernelSize.Height, (int)(height / 2f) - 1);
        var kernelWidth = Math.Min(kernelSize.Width, (int)(width / 2f) - 1);

        // The strips are sized by the kernel's centre size, not by the clamped radii used for the
        // sums.
        var rects = SplitBorders(bounds, kernel);
        ParallelRunner.ParallelForEach<Rectangle>(rects, new Action1<Rectangle>(rect =>
        {
            for (var y = rect.Y; y < rect.Bottom; y++)
            {
                for (var x = rect.X; x < rect.Right; x++)
                {
                    double red = 0;
                    double green = 0;
                    double blue = 0;

                    for (var j = -kernelHeight; j <= kernelHeight; j++)
                    {
                        var kernelY = y + j;
                        if (kernelY < 0 || kernelY >= height)
                        {
                            kernelY = y - j;
                        }

                        for (var i = -kernelWidth; i <= kernelWidth; i++)
                        {
                            var kernelX = x + i;
                            if (kernelX < 0 || kernelX >= width)
                            {
                                kernelX = x - i;
                            }

                            var color = source[kernelY * width + kernelX];
                            var colorRed = (color >> 16) & 0xff;
                            var colorGreen = (color >> 8) & 0xff;
                            var colorBlue = (color) & 0xff;

                            var kernelValue = kernel[j + kernelSize.Height, i + kernelSize.Width];
                            red += colorRed * kernelValue;
                            green += colorGreen * kernelValue;
                            blue += colorBlue * kernelValue;
                        }
                    }

                    red = factor * red + factorBias;
                    if (red > 0xff)
                    {
                        red = 0xff;
                    }
                    else if (red < 0)
                    {
                        red = 0;
                    }

                    green = factor * green + factorBias;
                    if (green > 0xff)
                    {
                        green = 0xff;
                    }
                    else if (green < 0)
                    {
                        green = 0;
                    }

                    blue = factor * blue + factorBias;
                    if (blue > 0xff)
                    {
                        blue = 0xff;
                    }
                    else if (blue < 0)
                    {
                        blue = 0;
                    }

                    var redByte = (byte)red;
                    var greenByte = (byte)green;
                    var blueByte = (byte)blue;
                    var position = y * width + x;
                    dest[position] = (source[position] & unchecked((int)0xff000000)) | (redByte << 16) | (greenByte << 8) | blueByte;
                }
            }
        }));
    }

    /// <summary>
    /// Allocates h row slots but fills only rowSize of them, starting at row y, with WeightedPixel
    /// rows. For example, h = 10 and rowSize 3 fill slots 0 to 2 and leave the rest null.
    /// </summary>
    private WeightedPixel[][] CreateRows(IList<int> source, int y, int w, int h, int rowSize, bool ignoreAlpha)
    {
        var rows = new WeightedPixel[h][];

        var maxYRemaining = y + rowSize;
        for (int yRemaining = y, yPosition = 0; yRemaining < maxYRemaining; yRemaining++, yPosition++)
        {
            rows[yPosition] = new WeightedPixel[w];
            var rowStart = yRemaining * w;
            for (var x = 0; x < w; x++)
            {
                rows[yPosition][x] = ToWeightedPixel(source[rowStart + x], ignoreAlpha);
            }
        }

        return rows;
    }

    /// <summary>
    /// Clears the slot kernelHeight rows above currentY and moves its array to slot currentY +
    /// kernelHeight + 1, refilling it from source; if that slot is past the last one, the old slot
    /// is only cleared. For example, kernelHeight 1 and currentY 4 free slot 3 and refill slot 6.
    /// </summary>
    private void ShiftRows(IList<int> source, WeightedPixel[][] rows, int currentY, int width, int kernelHeight, bool ignoreAlpha)
    {
        var reusedRowY = currentY - kernelHeight;
        var reusedRow = rows[reusedRowY];

        var rowY = currentY + kernelHeight + 1;
        var rowPosition = (rowY - 1) * width;

        rows[reusedRowY] = null;

        if (rowY >= rows.Length)
        {
            return;
        }

        rows[rowY] = reusedRow;

        for (var x = 0; x < width; x++)
        {
            rows[rowY][x] = ToWeightedPixel(source[rowPosition + x], ignoreAlpha);
        }
    }

    /// <summary>
    /// A zero value is transparent even when alpha is ignored, because it is tested before
    /// ignoreAlpha. Otherwise colours are premultiplied by alpha/255: 0x80FF0000 gives alpha 128
    /// and red 255 × 128/255 = 128. With ignoreAlpha set, colours stay unscaled and alpha is set to
    /// 255.
    /// </summary>
    private static WeightedPixel ToWeightedPixel(int argb, bool ignoreAlpha)
    {
        if (argb == 0)
        {
            return new WeightedPixel { isTransparent = true };
        }

        var alpha = (byte)((argb >> 24));
        if (!ignoreAlpha && (alpha == 0))
        {
            return new WeightedPixel { isTransparent = true };
        }

        var red = (byte)((argb >> 16));
        var green = (byte)((argb >> 8));
        var blue = (byte)argb;

        if (ignoreAlpha)
        {
            return new WeightedPixel { alpha = 255, red = red, green = green, blue = blue };
        }

        double alphaValue = (alpha) / 255d;
        return new WeightedPixel { alpha = alpha, red = red * alphaValue, green = green * alphaValue, blue = blue * alphaValue };
    }

    /// <summary>
    /// Holds one pixel's channels, premultiplied unless alpha is ignored, with a flag for pixels
    /// treated as fully transparent.
    /// </summary>
    private struct WeightedPixel
    {
        public double red;

        public double green;

        public double blue;

        public byte alpha;

        public bool isTransparent;
    }

    /// <summary>
    /// Returns half of each kernel dimension, after reducing an even dimension by one, as (width,
    /// height) taken from columns and rows. For example, 5x5 gives (2, 2), 4x4 gives (1, 1), and 6
    /// rows by 3 columns give (1, 2).
    /// </summary>
    public static Size GetCenterSize(double[,] matrix)
    {
        var height = matrix.GetLength(0);
        height -= (height & 1) == 0 ? 1 : 0;

        var width = matrix.GetLength(1);
        width -= (width & 1) == 0 ? 1 : 0;

        return new Size((width) / 2, (height) / 2);
    }

    /// <summary>
    /// Cuts bounds into top and bottom strips that span the full width and are kernelHeight tall,
    /// plus left and right strips kernelWidth wide between them. For a 10x8 area at the origin and
    /// a 3x3 kernel, these are (0,0,10,1), (0,7,10,1), (0,1,1,6) and (9,1,1,6).
    /// </summary>
    public static Rectangle[] SplitBorders(Rectangle bounds, double[,] kernel)
    {
        var x = bounds.X;
        var y = bounds.Y;
        var width = bounds.Width;
        var height = bounds.Height;

        var kernelSize = GetCenterSize(kernel);
        var kernelWidth = kernelSize.Width;
        var kernelHeight = kernelSize.Height;
        var topRect = new Rectangle(x, y, width, kernelHeight);
        var bottomRect = new Rectangle(x, bounds.Bottom - kernelHeight, width, kernelHeight);
        var leftRect = new Rectangle(x, y + kernelHeight, kernelWidth, height - (kernelHeight * 2));
        var rightRect = new Rectangle(bounds.Right - kernelWidth, y + kernelHeight, kernelWidth, height - (kernelHeight * 2));
        var rects = new List<Rectangle>
        {
            topRect,
            bottomRect,
            leftRect,
            rightRect
        };

        // Each rectangle is clipped to the bounds.
        rects = rects.ConvertAll(rect => { rect.Intersect(bounds); return rect; });

        // Keeps only the rectangles whose clipped X and Y are not negative.
        return rects.FindAll(rect => (rect.X >= 0 && rect.Y >= 0)).ToArray();
    }
}
