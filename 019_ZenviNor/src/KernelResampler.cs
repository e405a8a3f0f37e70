/// <summary>
/// Resizes a block of packed ARGB pixels to an aligned target rectangle with a separable kernel
/// filter, then passes the result to the next region filler. FillRegion builds the kernel from the
/// stored transform. When enlarging, it pads the source by edge clamping. SplitChannels turns each
/// pixel into four ushort planes. Resample runs a horizontal pass, then a vertical pass.
/// MergeChannels crops the centre and repacks the pixels. In each pass, the weights for an output
/// pixel are divided by their sum, and the result is clamped.
/// </summary>
internal sealed class KernelResampler : ResamplerBase {
    private readonly ImageTransform transform;

    public KernelResampler(int a, int b, int c, int g, IRegionFiller filler, ImageTransform transform, CacheNode cache) : base(a, b, c, g, filler, cache) { this.transform = transform; }

    public override void FillRegion(ZenviNor.Rectangle area, int[] pixels, ZenviNor.Point start, ZenviNor.Point end) {
        ZenviNor.Rectangle target = AlignRectangle(area);
        // An empty target does nothing, and the next sink is not called.
        if (target.Width > 0 && target.Height > 0) {
            int left = target.Left; int top = target.Top;
            IRegionFiller sink = GetNextSink();
            Kernel kernel = Kernel.fffd(transform);
            int sourceWidth = area.Width; int sourceHeight = area.Height;
            int targetWidth = target.Width; int targetHeight = target.Height;
            // Counts as upscaling if either dimension grows. That choice controls both the padding
            // and the alpha inversion flag.
            bool upscale = targetWidth > sourceWidth || targetHeight > sourceHeight;
            // The border is the kernel reach, kernel.fffb(), rounded up. Resample uses that same
            // value as its window radius.
            int border = upscale ? (int)System.Math.Ceiling(kernel.fffb()) : 0;
            // The padded source is scaled by the same ratio. Example: source width 10, target 20,
            // border 2 gives (10 + 4) × 2 = 28 columns. MergeChannels later keeps the centre 20
            // columns, starting at offset 4.
            int scaledWidth = (int)System.Math.Round((sourceWidth + border * 2) * ((double)targetWidth / sourceWidth));
            int scaledHeight = (int)System.Math.Round((sourceHeight + border * 2) * ((double)targetHeight / sourceHeight));
            // The upscale flag is passed as the alpha inversion flag to both SplitChannels and
            // MergeChannels, so the inversion made at split is undone at merge.
            ushort[][,] resampled = Resample(SplitChannels(pixels, sourceWidth, sourceHeight, border, upscale), scaledWidth, scaledHeight, kernel);
            int[] result = MergeChannels(resampled, targetWidth, targetHeight, upscale);
            ZenviNor.Rectangle destination = new ZenviNor.Rectangle(left, top, targetWidth, targetHeight);
            // The region is delivered with its top-left corner as the start and (Right, Bottom) as
            // the end.
            sink.FillRegion(destination, result, destination.Location, new ZenviNor.Point(destination.Right, destination.Bottom));
        }
    }

    private static ushort[][,] Resample(ushort[][,] channels, int newWidth, int newHeight, Kernel kernel) {
        // Returns null for null or empty channel data, or for a target size below 1.
        if (channels == null || channels.Length == 0 || newWidth < 1 || newHeight < 1) { return null; }
        // Channels are indexed [x, y], so dimension 0 is the width and dimension 1 is the height.
        int oldWidth = channels[0].GetLength(0);
        int oldHeight = channels[0].GetLength(1);
        int channelCount = channels.Length;
        ushort[][,] horizontal = new ushort[channelCount][,];
        ushort[][,] result = new ushort[channelCount][,];
        // The intermediate plane has the new width but keeps the old height. The vertical pass
        // then finishes the resize.
        for (int n = 0; n < channelCount; n++) { horizontal[n] = new ushort[newWidth, oldHeight]; result[n] = new ushort[newWidth, newHeight]; }
        double center;
        double weight;
        double sum;
        double scaleX = (double)newWidth / oldWidth;
        double scaleY = (double)newHeight / oldHeight;
        // Each entry lists the source columns that feed one output column, with their weights, and
        // is reused for every row of every channel.
        ContributionRow[] rows = new ContributionRow[newWidth];
        // When shrinking, the window widens by 1/scale and kernel distances are multiplied by
        // scale. Each output pixel then averages proportionally more inputs.
        if (scaleX < 1) {
            double radius = kernel.fffb() / scaleX;
            for (int index = 0; index < newWidth; index++) {
                rows[index].count = 0;
                // Example: with scale 0.5 and a reach of 2, the radius is 4 and the capacity is 9.
                // Index 0 gives center 1 and candidates −3 through 5; the negative candidates are
                // skipped.
                rows[index].contributions = new Contribution[(int)System.Math.Floor(2 * radius + 1)];
                rows[index].totalWeight = 0;
                // The centre of output pixel index, mapped into source coordinates, is (index +
                // 0.5) / scale.
                center = (index + 0.5) / scaleX;
                int first = (int)(center - radius);
                int last = (int)(center + radius);
                for (int source = first; source <= last; source++) {
                    // The distance is measured from the source pixel's centre (source + 0.5). It
                    // is multiplied by scaleX so the kernel keeps its shape in output units.
                    weight = kernel.__n1572089d6e69d6fd95e5637b((center - source - 0.5) * scaleX);
                    // Near-zero weights and positions outside the source are left out. Dividing by
                    // totalWeight later makes up for the missing weight at the edges.
                    if (!(System.Math.Abs(weight) < 0.00000001) && source >= 0 && source < oldWidth) {
                        rows[index].contributions[rows[index].count].sourceIndex = source;
                        rows[index].contributions[rows[index].count].weight = weight;
                        rows[index].totalWeight += weight;
                        rows[index].count = rows[index].count + 1;
                    }
                }
            }
        } else {
            // When enlarging or keeping the size, the kernel reach is used unscaled, and the
            // window bounds are rounded outward with Floor and Ceiling.
            for (int index = 0; index < newWidth; index++) {
                rows[index].count = 0;
                rows[index].contributions = new Contribution[(int)System.Math.Floor(2 * kernel.fffb() + 1)];
                rows[index].totalWeight = 0;
                center = (index + 0.5) / scaleX;
                int first = (int)System.Math.Floor(center - kernel.fffb());
                int last = (int)System.Math.Ceiling(center + kernel.fffb());
                for (int source = first; source <= last; source++) {
                    weight = kernel.__n1572089d6e69d6fd95e5637b(center - source - 0.5);
                    if (!(System.Math.Abs(weight) < 0.00000001) && source >= 0 && source < oldWidth) {
                        rows[index].contributions[rows[index].count].sourceIndex = source;
                        rows[index].contributions[rows[index].count].weight = weight;
                        rows[index].totalWeight += weight;
                        rows[index].count = rows[index].count + 1;
                    }
                }
            }
        }
        // Horizontal pass: for each channel and source row, every output column is a weighted sum
        // of the listed source columns.
        for (int n = 0; n < channelCount; n++) {
            for (int line = 0; line < oldHeight; line++) {
                for (int index = 0; index < newWidth; index++) {
                    sum = 0;
                    for (int k = 0; k < rows[index].count; k++) {
                        weight = rows[index].contributions[k].weight;
                        if (!(System.Math.Abs(weight) < 0.00000001)) { sum += channels[n][rows[index].contributions[k].sourceIndex, line] * weight; }
                    }
                    // Dividing by totalWeight makes the weights sum to 1. The result is then
                    // clamped to the ushort range before the cast.
                    horizontal[n][index, line] = (ushort)System.Math.Min(System.Math.Max(sum / rows[index].totalWeight, 0), 65535);
                }
            }
        }
        // The contribution table is rebuilt for the vertical direction, with one entry per output
        // row.
        rows = new ContributionRow[newHeight];
        if (scaleY < 1) {
            double radius = kernel.fffb() / scaleY;
            for (int index = 0; index < newHeight; index++) {
                rows[index].count = 0;
                rows[index].contributions = new Contribution[(int)System.Math.Floor(2 * radius + 1)];
                rows[index].totalWeight = 0;
                center = (index + 0.5) / scaleY;
                int first = (int)(center - radius);
                int last = (int)(center + radius);
                for (int source = first; source <= last; source++) {
                    weight = kernel.__n1572089d6e69d6fd95e5637b((center - source - 0.5) * scaleY);
                    if (!(System.Math.Abs(weight) < 0.00000001) && source >= 0 && source < oldHeight) {
                        rows[index].contributions[rows[index].count].sourceIndex = source;
                        rows[index].contributions[rows[index].count].weight = weight;
                        rows[index].totalWeight += weight;
                        rows[index].count = rows[index].count + 1;
                    }
                }
            }
        } else {
            for (int index = 0; index < newHeight; index++) {
                rows[index].count = 0;
                rows[index].contributions = new Contribution[(int)System.Math.Floor(2 * kernel.fffb() + 1)];
                rows[index].totalWeight = 0;
                center = (index + 0.5) / scaleY;
                // Unlike the horizontal pass, this window's bounds are truncated toward zero
                // rather than rounded outward.
                int first = (int)(center - kernel.fffb());
                int last = (int)(center + kernel.fffb());
                for (int source = first; source <= last; source++) {
                    weight = kernel.__n1572089d6e69d6fd95e5637b(center - source - 0.5);
                    if (!(System.Math.Abs(weight) < 0.00000001) && source >= 0 && source < oldHeight) {
                        rows[index].contributions[rows[index].count].sourceIndex = source;
                        rows[index].contributions[rows[index].count].weight = weight;
                        rows[index].totalWeight += weight;
                        rows[index].count = rows[index].count + 1;
                    }
                }
            }
        }
        // The vertical sum is divided by totalWeight, the same normalisation as the horizontal
        // pass.
        for (int n = 0; n < channelCount; n++) {
            // The vertical pass reads the horizontal intermediate, not the original channels.
            for (int column = 0; column < newWidth; column++) {
                for (int index = 0; index < newHeight; index++) {
                    sum = 0;
                    for (int k = 0; k < rows[index].count; k++) {
                        weight = rows[index].contributions[k].weight;
                        if (!(System.Math.Abs(weight) < 0.00000001)) { sum += horizontal[n][column, rows[index].contributions[k].sourceIndex] * weight; }
                    }
                    result[n][column, index] = (ushort)System.Math.Min(System.Math.Max(sum / rows[index].totalWeight, 0), 65535);
                }
            }
        }
        horizontal = null;
        return result;
    }

    /// <summary>
    /// count is the number of filled entries in contributions. totalWeight is the sum of their
    /// weights.
    /// </summary>
    private struct ContributionRow {
        public int count;
        public Contribution[] contributions;
        public double totalWeight;
    }

    private struct Contribution {
        public int sourceIndex;
        public double weight;
    }

    /// <summary>
    /// Channel order is 0 blue, 1 green, 2 red, 3 alpha. The planes are enlarged by border on every
    /// side.
    /// </summary>
    private static ushort[][,] SplitChannels(int[] pixels, int width, int height, int border, bool invertAlpha) {
        int paddedWidth = width + border * 2;
        int paddedHeight = height + border * 2;
        ushort[][,] channels = new ushort[4][,];
        for (int q = 0; q < 4; q++) { channels[q] = new ushort[paddedWidth, paddedHeight]; }
        for (int row = 0; row < paddedHeight; row++) {
            int sourceRow = row - border;
            // Padding rows and columns copy the nearest edge pixel, by clamping the source
            // coordinate into range.
            if (sourceRow < 0) { sourceRow = 0; }
            if (sourceRow >= height) { sourceRow = height - 1; }
            for (int column = 0; column < paddedWidth; column++) {
                int sourceColumn = column - border;
                if (sourceColumn < 0) { sourceColumn = 0; }
                if (sourceColumn >= width) { sourceColumn = width - 1; }
                // The source pixels are row-major, width pixels per row.
                int sourceIndex = sourceRow * width + sourceColumn;
                int pixel = pixels[sourceIndex];
                // The packed layout has alpha in bits 24–31, red in 16–23, green in 8–15 and blue
                // in 0–7.
                byte red = (byte)((pixel >> 16) & 255);
                byte green = (byte)((pixel >> 8) & 255);
                byte blue = (byte)(pixel & 255);
                byte alpha = (byte)((pixel >> 24) & 255);
                // Inversion turns alpha a into 255 − a.
                if (invertAlpha) { alpha = (byte)~alpha; }
                channels[3][column, row] = alpha;
                channels[2][column, row] = red;
                channels[1][column, row] = green;
                channels[0][column, row] = blue;
            }
        }
        return channels;
    }

    /// <summary>
    /// Takes the width × height block centred in the planes, which drops the padding that
    /// SplitChannels added.
    /// </summary>
    private static int[] MergeChannels(ushort[][,] channels, int width, int height, bool invertAlpha) {
        int fullWidth = channels[0].GetLength(0);
        int fullHeight = channels[0].GetLength(1);
        int offsetX = (int)System.Math.Round((fullWidth - (double)width) / 2);
        int offsetY = (int)System.Math.Round((fullHeight - (double)height) / 2);
        int[] result = new int[width * height];
        int position = 0;
        for (int row = 0; row < height; row++) {
            for (int column = 0; column < width; column++) {
                int x = column + offsetX;
                int y = row + offsetY;
                // Resampled values can reach 65535, so each one is clamped to 255 before the byte
                // cast.
                byte alpha = (byte)System.Math.Min(System.Math.Max(channels[3][x, y], (ushort)0), (ushort)255);
                byte red = (byte)System.Math.Min(System.Math.Max(channels[2][x, y], (ushort)0), (ushort)255);
                byte green = (byte)System.Math.Min(System.Math.Max(channels[1][x, y], (ushort)0), (ushort)255);
                byte blue = (byte)System.Math.Min(System.Math.Max(channels[0][x, y], (ushort)0), (ushort)255);
                // Inverting again undoes the inversion done in SplitChannels when the same flag is
                // used.
                if (invertAlpha) { alpha = (byte)~alpha; }
                result[position++] = (alpha << 24) | (red << 16) | (green << 8) | blue;
            }
        }
        return result;
    }
}
