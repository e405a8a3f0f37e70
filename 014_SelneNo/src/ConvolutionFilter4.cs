/*
 * Convolves a packed 32-bit ARGB pixel buffer with the kernel from the filter's
 * ConvolutionFilterOptions. MergePixels hands both buffers to ApplyConvolution. ApplyConvolution
 * fills a shared BlurState and keeps a sliding window of converted source rows in RowBuffer. For
 * each image row it runs ConvolvePixel over the columns in parallel, then slides the window down.
 * When BordersProcessing is set, ProcessBorders afterwards rewrites the edge strips from
 * SplitBorderRegions, mirroring neighbours that fall outside the image.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;
using Rectangle = SelneNo.Rectangle;

internal sealed partial class ConvolutionFilter4 : PixelBufferSource, IBitmapFilter, IKernelHolder<double[,]>
{
    /// <summary>
    /// Read from the current options on every access; if GetOptions returns anything other than
    /// ConvolutionFilterOptions, the as cast yields null and the access throws
    /// NullReferenceException.
    /// </summary>
    public double[,] Kernel => (this.GetOptions() as ConvolutionFilterOptions).Kernel;

    public static Size GetKernelRadius(double[,] kernel)
    {
        int height = kernel.GetLength(0);
        // An even count is first reduced by one, so the radius counts whole cells on each side of
        // a centre: 5 rows give radius 2, and 4 rows give 3 / 2 = 1.
        height -= (height & 1) == 0 ? 1 : 0; // make odd
        int width = kernel.GetLength(1);
        return new Size((width - ((width & 1) == 0 ? 1 : 0)) / 2, height / 2);
    }

    public static Rectangle[] SplitBorderRegions(Rectangle baseRect, double[,] kernel)
    {
        var size = GetKernelRadius(kernel);
        int width = size.Width;
        int height = size.Height;

        // Top and bottom bands span the full width and are radiusY tall; left and right bands are
        // radiusX wide and sit between them. For a 10x8 rect and a 3x3 kernel: (0,0,10,1),
        // (0,7,10,1), (0,1,1,6), (9,1,1,6).
        var rect1 = new Rectangle(baseRect.X, baseRect.Y, baseRect.Width, height);
        var rect2 = new Rectangle(baseRect.X, baseRect.Bottom - height, baseRect.Width, height);
        var rect3 = new Rectangle(baseRect.X, baseRect.Y + height, width, baseRect.Height - height * 2);
        var rect4 = new Rectangle(baseRect.Right - width, baseRect.Y + height, width, baseRect.Height - height * 2);

        var list = new List<Rectangle> { rect1, rect2, rect3, rect4 };
        list = list.ConvertAll(r => { r.Intersect(baseRect); return r; });
        return list.FindAll(r => r.X >= 0 && r.Y >= 0).ToArray();
    }

    protected override void MergePixels(IList<int> source, IList<int> destination)
    {
        this.ApplyConvolution(source, destination);
    }

    private void ApplyConvolution(IList<int> source, IList<int> destination)
    {
        var state = new BlurState();
        state.Destination = destination;
        var options = this.GetOptions() as ConvolutionFilterOptions;
        state.Factor = options.Factor;
        state.Bias = options.Bias;
        state.IgnoreAlpha = options.IgnoreAlpha;

        Rectangle bounds = this.GetBounds();
        // Zeroing the location makes the rectangle buffer-relative, matching the row * width +
        // column indexing used by both passes.
        bounds.Location = new SelneNo.Point(0, 0);

        state.Width = bounds.Width;
        state.Height = bounds.Height;

        // Below 3 pixels the clamped radius computed below would be 0 or negative, so the source
        // is copied through instead.
        if (state.Width < 3 || state.Height < 3)
        {
            ArrayUtils.CopyElements(source, state.Destination, (long)source.Count);
            return;
        }

        state.KernelMatrix = this.Kernel;
        Size size = GetKernelRadius(state.KernelMatrix);
        // The cap keeps the window inside the image: a 5x5 kernel on a 5-pixel-tall image gives
        // min(2, 2 - 1) = 1.
        state.KernelRadiusY = Math.Min(size.Height, (int)(state.Height / 2f) - 1);
        state.KernelRadiusX = Math.Min(size.Width, (int)(state.Width / 2f) - 1);

        int windowHeight = state.KernelRadiusY * 2 + 1;
        // RowBuffer has one slot per image row, but only the first 2 * radiusY + 1 rows are
        // loaded; the other slots stay null until ShiftRows reaches them.
        state.RowBuffer = ReadRows(source, 0, state.Width, state.Height, windowHeight, state.IgnoreAlpha);

        // CurrentRow lives in the shared state, so every parallel call for a row reads the same
        // row index; Parallel.For returns only after all columns finish, before the row advances.
        for (state.CurrentRow = 0; state.CurrentRow < state.Height; state.CurrentRow++)
        {
            if (state.RowAction == null)
            {
                state.RowAction = new Action<int>(state.ConvolvePixel);
            }

            Parallel.For(0, state.Width, state.RowAction);

            // Sliding starts only once the row reaches radiusY, so rows 0..2r stay loaded for the
            // first rows.
            if (state.CurrentRow >= state.KernelRadiusY)
            {
                ShiftRows(source, state.RowBuffer, state.CurrentRow, state.Width, state.KernelRadiusY, state.IgnoreAlpha);
            }
        }

        if (options.BordersProcessing)
        {
            ProcessBorders(source, state.Destination, bounds, state.Factor, state.Bias);
        }
    }

    private void ProcessBorders(IList<int> source, IList<int> destination, Rectangle bounds, double factor, int bias)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        double[,] kernel = Kernel;
        var size = GetKernelRadius(kernel);
        // The radii use the same clamp as ApplyConvolution, but kernel cells are indexed from the
        // unclamped centre, so a clamped radius reads only the kernel's central part.
        int radiusY = Math.Min(size.Height, (int)((float)height / 2f) - 1);
        int radiusX = Math.Min(size.Width, (int)((float)width / 2f) - 1);

        Rectangle[] rects = SplitBorderRegions(bounds, kernel);
        Parallel.ForEach(rects, rect =>
        {
            for (int i = rect.Y; i < rect.Bottom; i++)
            {
                int rowBase = i * width;
                for (int j = rect.X; j < rect.Right; j++)
                {
                    double sumR = 0, sumG = 0, sumB = 0;
                    for (int y = -radiusY; y <= radiusY; y++)
                    {
                        for (int x = -radiusX; x <= radiusX; x++)
                        {
                            int yy = i + y;
                            // Out-of-range neighbours mirror around the pixel itself: for row 0
                            // and offset -1, yy becomes 0 - (-1) = 1.
                            if (yy < 0 || yy >= height) yy = i - y;
                            int xx = j + x;
                            if (xx < 0 || xx >= width) xx = j - x;

                            int px = source[yy * width + xx];
                            int red = (px >> 16) & 0xFF;
                            int green = (px >> 8) & 0xFF;
                            int blue = px & 0xFF;
                            double w = kernel[y + size.Height, x + size.Width];

                            sumR += red * w;
                            sumG += green * w;
                            sumB += blue * w;
                        }
                    }

                    sumR = factor * sumR + bias;
                    sumG = factor * sumG + bias;
                    sumB = factor * sumB + bias;

                    byte rr = (byte)(sumR > 255 ? 255 : (sumR < 0 ? 0 : sumR));
                    byte gg = (byte)(sumG > 255 ? 255 : (sumG < 0 ? 0 : sumG));
                    byte bb = (byte)(sumB > 255 ? 255 : (sumB < 0 ? 0 : sumB));

                    // Alpha is copied unchanged from the source pixel; only red, green and blue
                    // are convolved, without premultiplication.
                    destination[rowBase + j] = (source[rowBase + j] & unchecked((int)0xFF000000)) | (rr << 16) | (gg << 8) | bb;
                }
            }
        });
    }

    private ColorSample[][] ReadRows(IList<int> source, int startIndex, int width, int height, int windowHeight, bool ignoreAlpha)
    {
        var array = new ColorSample[height][];
        int endRow = startIndex + windowHeight;
        int row = startIndex;
        int slot = 0;
        while (row < endRow)
        {
            array[slot] = new ColorSample[width];
            int rowBase = row * width;
            for (int i = 0; i < width; i++)
            {
                array[slot][i] = ToSample(source[rowBase + i], ignoreAlpha);
            }
            row++;
            slot++;
        }
        return array;
    }

    private void ShiftRows(IList<int> source, ColorSample[][] rows, int y, int width, int r, bool ignoreAlpha)
    {
        // After row y, row y - r drops out of the window and row y + r + 1 enters it: with r = 1
        // and y = 1, slot 0 is released and row 3 is loaded into its array.
        int removeIndex = y - r;
        int addIndex = y + r;
        int addRowBase = (addIndex + 1) * width;

        var reuse = rows[removeIndex];
        rows[removeIndex] = null;

        addIndex++;
        if (addIndex >= rows.Length) return;

        rows[addIndex] = reuse;
        for (int x = 0; x < width; x++)
        {
            rows[addIndex][x] = ToSample(source[addRowBase + x], ignoreAlpha);
        }
    }

    private static ColorSample ToSample(int color, bool ignoreAlpha)
    {
        // A zero pixel, or a transparent one when alpha counts, becomes an empty sample.
        if (color == 0)
        {
            return new ColorSample { IsEmpty = true };
        }

        byte a = (byte)(color >> 24);
        if (!ignoreAlpha && a == 0)
        {
            return new ColorSample { IsEmpty = true };
        }

        byte r = (byte)(color >> 16);
        byte g = (byte)(color >> 8);
        byte b = (byte)color;

        if (ignoreAlpha)
        {
            return new ColorSample
            {
                Alpha = 255,
                Red = r,
                Green = g,
                Blue = b,
                IsEmpty = false
            };
        }

        // Channels are premultiplied by alpha: alpha 128 and red 200 give about 100.4.
        double factor = a / 255.0;
        return new ColorSample
        {
            Alpha = a,
            Red = r * factor,
            Green = g * factor,
            Blue = b * factor,
            IsEmpty = false
        };
    }

    private sealed partial class BlurState
    {
        /// <summary>
        /// Shared by all parallel calls within a row; ApplyConvolution sets every field before the
        /// first Parallel.For.
        /// </summary>
        public int KernelRadiusY;
        public int Height;
        public int KernelRadiusX;
        public int Width;
        public ColorSample[][] RowBuffer;
        public double[,] KernelMatrix;
        public bool IgnoreAlpha;
        public double Factor;
        public int Bias;
        public IList<int> Destination;
        public int CurrentRow;
        public Action<int> RowAction;
    }

    private struct ColorSample
    {
        public double Red, Green, Blue;
        public byte Alpha;
        public bool IsEmpty;
    }
}
