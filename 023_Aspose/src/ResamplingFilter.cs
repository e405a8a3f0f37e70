/// <summary>
/// Resizes 64-bit pixels, 16 bits each for alpha, red, green and blue, with a separable kernel
/// filter. ResizeInto splits the pixels into four int planes, padding the edges by repeating border
/// pixels when enlarging. It resamples horizontally and then vertically with precomputed weight
/// tables, and merges the planes while clamping to 16 bits and cropping a centered target. The
/// result goes to the next mapper. Where a kernel window mixes samples with positive and
/// non-positive alpha, color channels draw only on the positive-alpha samples.
/// </summary>
internal sealed class ResamplingFilter : ResamplerBase, BitCursor, IRegionMapper
{
    private readonly ResampleFilter filter;

    public ResamplingFilter(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRegionMapper next, ResampleFilter filter, MemoryBudget budget)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, next, budget)
    {
        this.filter = filter;
    }

    public override void MapRegion(ImageRegion region, int[] pixels, Extent location, Extent size)
    {
        // The int-pixel path is not supported; only the long-pixel ResizeInto works.
        throw new System.NotSupportedException();
    }

    public void ResizeInto(ImageRegion region, long[] pixels, Extent location, Extent size)
    {
        ImageRegion target = this.GetTargetRegion(region);
        // An empty target region produces no output.
        if (target.GetWidth() > 0 && target.GetHeight() > 0)
        {
            int targetX = target.GetX();
            int targetY = target.GetY();
            // The next mapper must implement BitCursor, or this cast throws.
            BitCursor destination = (BitCursor)this.GetTarget();
            ResampleFilter2 kernel = ResampleFilter2.Create(this.filter);
            int sourceWidth = region.GetWidth();
            int sourceHeight = region.GetHeight();
            int targetWidth = target.GetWidth();
            int targetHeight = target.GetHeight();
            bool upscale = targetWidth > sourceWidth || targetHeight > sourceHeight;
            // When enlarging, pads each side by the kernel support rounded up; for example,
            // support 2.5 gives 3 pixels.
            int padding = (upscale ? ((int)System.Math.Ceiling(kernel.GetSupport())) : 0);
            // The padded plane is scaled by the same ratio. Example: width 10 to 25 with padding 3
            // gives round(16 × 2.5) = 40, and MergeChannels then crops 25 columns starting at
            // offset round(7.5) = 8.
            int paddedWidth = (int)System.Math.Round((sourceWidth + padding * 2) * ((double)targetWidth / (double)sourceWidth));

            int paddedHeight = (int)System.Math.Round((sourceHeight + padding * 2) * ((double)targetHeight / (double)sourceHeight));

            // invertAlpha is the upscale flag in both the split and the merge, so any alpha
            // inversion is undone on output.
            long[] result =
                ResamplingFilter.MergeChannels(
                    ResamplingFilter.Resample(
                        ResamplingFilter.SplitChannels(pixels, sourceWidth, sourceHeight, padding, upscale), paddedWidth, paddedHeight, kernel), targetWidth, targetHeight, upscale);

            ImageRegion output = new ImageRegion(targetX, targetY, targetWidth, targetHeight);
            destination.ResizeInto(output, result, output.GetLocation(), new Extent(output.GetRight(), output.GetBottom()));
        }
    }

    private static int[][,] Resample(int[][,] source, int newWidth, int newHeight, ResampleFilter2 kernel)
    {
        // Returns null for no planes or a target size below 1.
        if (source == null || source.Length == 0 || newWidth < 1 || newHeight < 1)
        {
            return null;
        }

        int width = source[0].GetLength(0);
        int height = source[0].GetLength(1);
        int channelCount = source.Length;
        var horizontal = new int[channelCount][,];
        var result = new int[channelCount][,];
        int channel;
        int x;
        int y;
        for (channel = 0; channel < channelCount; channel++)
        {
            horizontal[channel] = new int[newWidth, height];
            result[channel] = new int[newWidth, newHeight];
        }

        // A scale below 1 means shrinking; the kernel is then stretched by 1 / scale, so each
        // output pixel covers more source pixels.
        double scaleX = (double)newWidth / (double)width;
        double scaleY = (double)newHeight / (double)height;
        var columns = new WeightRow[newWidth];
        double radius;
        double center;
        double weight;
        double sum;
        int first;
        int last;
        int index;
        double remainder;
        if (scaleX < 1.0)
        {
            // Example: support 2 and scaleX 0.5 give radius 4. Output x = 0 then has center 1.0
            // and indices −3 through 5, which fills the 9-entry capacity.
            radius = kernel.GetSupport() / scaleX;
            for (x = 0; x < newWidth; x++)
            {
                columns[x].entryCount = 0;
                columns[x].entries = new WeightEntry[(int)System.Math.Floor(2.0 * radius + 1.0)];
                columns[x].totalWeight = 0.0;
                center = ((double)x + 0.5) / scaleX;
                first = (int)(center - radius);
                last = (int)(center + radius);
                remainder = 0.0;
                for (index = first; index <= last; index++)
                {
                    // The kernel is evaluated in output-pixel units, measured from each source
                    // pixel's center at index + 0.5.
                    weight = kernel.Evaluate((center - index - 0.5) * scaleX);
                    // Near-zero weights and indices outside the plane go into the remainder, which
                    // DistributeRemainder spreads over the kept entries, so the total weight is
                    // preserved.
                    if (System.Math.Abs(weight) < 1E-08 || index < 0 || index >= width)
                    {
                        remainder += weight;
                    }
                    else
                    {
                        columns[x].entries[columns[x].entryCount].index = index;
                        columns[x].entries[columns[x].entryCount].weight = weight;
                        columns[x].totalWeight += weight;
                        columns[x].entryCount++;
                    }
                }

                ResamplingFilter.DistributeRemainder(ref columns[x], remainder);
            }
        }
        else
        {
            // When enlarging, the kernel keeps source-pixel units. Example: scaleX 2 and support 1
            // give x = 0 a center of 0.25 and indices −1 through 2.
            for (x = 0; x < newWidth; x++)
            {
                columns[x].entryCount = 0;
                columns[x].entries = new WeightEntry[(int)System.Math.Floor(2.0 * kernel.GetSupport() + 1.0)];
                columns[x].totalWeight = 0.0;
                center = ((double)x + 0.5) / scaleX;
                first = (int)System.Math.Floor(center - kernel.GetSupport());
                last = (int)System.Math.Ceiling(center + kernel.GetSupport());
                remainder = 0.0;
                for (index = first; index <= last; index++)
                {
                    weight = kernel.Evaluate(center - index - 0.5);
                    if (System.Math.Abs(weight) < 1E-08 || index < 0 || index >= width)
                    {
                        remainder += weight;
                    }
                    else
                    {
                        columns[x].entries[columns[x].entryCount].index = index;
                        columns[x].entries[columns[x].entryCount].weight = weight;
                        columns[x].totalWeight += weight;
                        columns[x].entryCount++;
                    }
                }

                ResamplingFilter.DistributeRemainder(ref columns[x], remainder);
            }
        }

        bool mixedAlpha;
        WeightRow row;
        double opaqueWeight;
        double divisor;
        for (channel = 0; channel < channelCount; channel++)
        {
            for (y = 0; y < height; y++)
            {
                for (x = 0; x < newWidth; x++)
                {
                    sum = 0.0;
                    opaqueWeight = 0.0;
                    mixedAlpha = false;
                    row = columns[x];
                    // Only channels 0 to 2 are alpha-aware; channel 3 is alpha itself and is
                    // filtered plainly.
                    if (channel < 3)
                    {
                        mixedAlpha = ResamplingFilter.HasMixedAlpha(source, row, y, true);
                    }

                    ResamplingFilter.AccumulateHorizontal(source, row, channel, y, mixedAlpha, ref opaqueWeight, ref sum);
                    // In a mixed window the sum covers only positive-alpha samples, so it is
                    // divided by their weight alone. The result is clamped to the int range.
                    divisor = (mixedAlpha ? opaqueWeight : row.totalWeight);
                    horizontal[channel][x, y] = (int)System.Math.Min(System.Math.Max(sum / divisor, -2.147483648E+09), 2147483647.0);
                }
            }
        }

        // The vertical tables are built the same way over the height, reading the horizontally
        // filtered planes.
        var rows = new WeightRow[newHeight];
        if (scaleY < 1.0)
        {
            radius = kernel.GetSupport() / scaleY;
            for (y = 0; y < newHeight; y++)
            {
                rows[y].entryCount = 0;
                rows[y].entries = new WeightEntry[(int)System.Math.Floor(2.0 * radius + 1.0)];
                rows[y].totalWeight = 0.0;
                center = ((double)y + 0.5) / scaleY;
                first = (int)(center - radius);
                last = (int)(center + radius);
                remainder = 0.0;
                for (index = first; index <= last; index++)
                {
                    weight = kernel.Evaluate((center - index - 0.5) * scaleY);
                    if (System.Math.Abs(weight) < 1E-08 || index < 0 || index >= height)
                    {
                        remainder += weight;
                    }
                    else
                    {
                        rows[y].entries[rows[y].entryCount].index = index;
                        rows[y].entries[rows[y].entryCount].weight = weight;
                        rows[y].totalWeight += weight;
                        rows[y].entryCount++;
                    }
                }

                ResamplingFilter.DistributeRemainder(ref rows[y], remainder);
            }
        }
        else
        {
            for (y = 0; y < newHeight; y++)
            {
                rows[y].entryCount = 0;
                rows[y].entries = new WeightEntry[(int)System.Math.Floor(2.0 * kernel.GetSupport() + 1.0)];
                rows[y].totalWeight = 0.0;
                center = ((double)y + 0.5) / scaleY;
                first = (int)(center - kernel.GetSupport());
                last = (int)(center + kernel.GetSupport());
                remainder = 0.0;
                for (index = first; index <= last; index++)
                {
                    weight = kernel.Evaluate(center - index - 0.5);
                    if (System.Math.Abs(weight) < 1E-08 || index < 0 || index >= height)
                    {
                        remainder += weight;
                    }
                    else
                    {
                        rows[y].entries[rows[y].entryCount].index = index;
                        rows[y].entries[rows[y].entryCount].weight = weight;
                        rows[y].totalWeight += weight;
                        rows[y].entryCount++;
                    }
                }

                ResamplingFilter.DistributeRemainder(ref rows[y], remainder);
            }
        }

        for (channel = 0; channel < channelCount; channel++)
        {
            for (x = 0; x < newWidth; x++)
            {
                for (y = 0; y < newHeight; y++)
                {
                    sum = 0.0;
                    row = rows[y];
                    mixedAlpha = false;
                    int transparentCount = 0;
                    int opaqueCount = 0;
                    long opaqueSum = 0L;
                    if (channel < 3)
                    {
                        // The mixed-alpha test for the vertical pass reads the horizontal planes
                        // down column x.
                        mixedAlpha = ResamplingFilter.HasMixedAlpha(horizontal, row, x, false);
                    }

                    ResamplingFilter.AccumulateVertical(row, horizontal, channel, x, mixedAlpha, ref opaqueCount, ref sum, ref opaqueSum, ref transparentCount);
                    // Transparent samples in a mixed window are filled with the mean of the opaque
                    // ones, so dividing by the full total weight stays normalized.
                    sum = ResamplingFilter.FillTransparent(mixedAlpha, transparentCount, opaqueCount, opaqueSum, row, horizontal, x, sum);
                    int value = (int)System.Math.Min(System.Math.Max(sum / row.totalWeight, -2.147483648E+09), 2147483647.0);

                    result[channel][x, y] = value;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds an equal share of the remainder to each kept entry and the whole remainder to
    /// totalWeight; for example, 0.2 over 4 entries adds 0.05 to each. With no entries, only the
    /// total changes.
    /// </summary>
    private static void DistributeRemainder(ref WeightRow row, double remainder)
    {
        if (remainder == 0.0)
        {
            return;
        }

        for (int i = 0; i < row.entryCount; i++)
        {
            row.entries[i].weight += remainder / row.entryCount;
        }

        row.totalWeight += remainder;
    }

    /// <summary>
    /// When alpha-aware, sums weighted values only for positive-alpha samples and also keeps their
    /// count and plain sum. Samples with non-positive alpha are only counted, for FillTransparent.
    /// </summary>
    private static void AccumulateVertical(WeightRow row, int[][,] data, int channel, int x, bool alphaAware, ref int opaqueCount, ref double sum, ref long opaqueSum, ref int transparentCount)
    {
        for (int i = 0; i < row.entryCount; i++)
        {
            double weight = row.entries[i].weight;
            if (!(System.Math.Abs(weight) < 1E-08))
            {
                int index = row.entries[i].index;
                int value = data[channel][x, index];
                int alpha = data[3][x, index];
                if (alphaAware)
                {
                    if (alpha > 0)
                    {
                        opaqueCount++;
                        sum += (double)value * weight;
                        opaqueSum += value;
                    }
                    else
                    {
                        transparentCount++;
                    }
                }
                else
                {
                    sum += (double)value * weight;
                }
            }
        }
    }

    /// <summary>
    /// When alpha-aware, accumulates both the weight and the weighted value over positive-alpha
    /// samples only; the weight total becomes the divisor.
    /// </summary>
    private static void AccumulateHorizontal(int[][,] data, WeightRow row, int channel, int y, bool alphaAware, ref double opaqueWeight, ref double sum)
    {
        for (int i = 0; i < row.entryCount; i++)
        {
            double weight = row.entries[i].weight;
            if (!(System.Math.Abs(weight) < 1E-08))
            {
                int value = data[channel][row.entries[i].index, y];
                if (alphaAware)
                {
                    if (data[3][row.entries[i].index, y] > 0)
                    {
                        opaqueWeight += weight;
                        sum += (double)value * weight;
                    }
                }
                else
                {
                    sum += (double)value * weight;
                }
            }
        }
    }

    /// <summary>
    /// Adds the opaque mean times the weight for each transparent sample. The mean uses integer
    /// division; for example, values 100 and 201 give 150. Nothing is added unless both kinds of
    /// sample are present.
    /// </summary>
    private static double FillTransparent(bool alphaAware, int transparentCount, int opaqueCount, long opaqueSum, WeightRow row, int[][,] data, int x, double sum)
    {
        if (alphaAware && transparentCount > 0 && opaqueCount > 0)
        {
            long average = opaqueSum / opaqueCount;
            for (int i = 0; i < row.entryCount; i++)
            {
                double weight = row.entries[i].weight;
                if (!(System.Math.Abs(weight) < 1E-08))
                {
                    int index = row.entries[i].index;
                    int alpha = data[3][x, index];
                    if (alphaAware && alpha <= 0)
                    {
                        sum += (double)average * weight;
                    }
                }
            }
        }

        return sum;
    }

    /// <summary>
    /// True as soon as the window holds both positive and non-positive alpha. The horizontal flag
    /// selects whether the entry indices are x positions, with position as the row, or y positions,
    /// with position as the column.
    /// </summary>
    private static bool HasMixedAlpha(int[][,] data, WeightRow row, int position, bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool result = false;
        for (int i = 0; i < row.entryCount; i++)
        {
            int alpha;
            if (horizontal)
            {
                alpha = data[3][row.entries[i].index, position];
            }
            else
            {
                alpha = data[3][position, row.entries[i].index];
            }

            if (alpha > 0)
            {
                hasOpaque = true;
            }
            else
            {
                hasTransparent = true;
            }

            if (hasTransparent && hasOpaque)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Plane 0 takes bits 0 to 15 (blue), plane 1 bits 16 to 31 (green), plane 2 bits 32 to 47
    /// (red), and plane 3 bits 48 to 63 (alpha). The planes are indexed [x, y], and padding
    /// coordinates are clamped to the nearest edge pixel.
    /// </summary>
    private static int[][,] SplitChannels(long[] pixels, int width, int height, int padding, bool invertAlpha)
    {
        int paddedWidth = width + padding * 2;
        int paddedHeight = height + padding * 2;
        var array = new int[4][,];
        int i;
        for (i = 0; i < 4; i++)
        {
            array[i] = new int[paddedWidth, paddedHeight];
        }

        int y;
        for (y = 0; y < paddedHeight; y++)
        {
            int sourceY = y - padding;
            if (sourceY < 0)
            {
                sourceY = 0;
            }

            if (sourceY >= height)
            {
                sourceY = height - 1;
            }

            int x;
            for (x = 0; x < paddedWidth; x++)
            {
                int sourceX = x - padding;
                if (sourceX < 0)
                {
                    sourceX = 0;
                }

                if (sourceX >= width)
                {
                    sourceX = width - 1;
                }

                int sourceIndex = sourceY * width + sourceX;
                long pixel = pixels[sourceIndex];

                ushort red = (ushort)(pixel >> 32);
                ushort green = (ushort)(pixel >> 16);
                ushort blue = (ushort)pixel;

                ushort alpha = (ushort)(pixel >> 48);
                if (invertAlpha)
                {
                    alpha = (ushort)~alpha;
                }

                array[3][x, y] = alpha;
                array[2][x, y] = red;
                array[1][x, y] = green;
                array[0][x, y] = blue;
            }
        }

        return array;
    }

    /// <summary>
    /// Crops a width by height window centered in the planes, clamps each channel to 0 through
    /// 65535, restores any alpha inversion, and packs the values back into 64-bit pixels.
    /// </summary>
    private static long[] MergeChannels(int[][,] channels, int width, int height, bool invertAlpha)
    {
        int length = channels[0].GetLength(0);
        int length2 = channels[0].GetLength(1);
        int offsetX = (int)System.Math.Round(((double)length - (double)width) / 2.0);
        int offsetY = (int)System.Math.Round(((double)length2 - (double)height) / 2.0);
        var array = new long[width * height];
        int position = 0;
        int y;
        for (y = 0; y < height; y++)
        {
            int x;
            for (x = 0; x < width; x++)
            {
                int sourceX = x + offsetX;
                int sourceY = y + offsetY;
                ushort alpha = (ushort)System.Math.Min(System.Math.Max(channels[3][sourceX, sourceY], 0), 65535);
                ushort red = (ushort)System.Math.Min(System.Math.Max(channels[2][sourceX, sourceY], 0), 65535);

                ushort green = (ushort)System.Math.Min(System.Math.Max(channels[1][sourceX, sourceY], 0), 65535);

                ushort blue = (ushort)System.Math.Min(System.Math.Max(channels[0][sourceX, sourceY], 0), 65535);

                if (invertAlpha)
                {
                    alpha = (ushort)~alpha;
                }

                array[position++] = ((long)alpha << 48) | ((long)red << 32) | ((long)green << 16) | blue;
            }
        }

        return array;
    }

    /// <summary>
    /// One source index and its kernel weight.
    /// </summary>
    private struct WeightEntry
    {
        public int index;

        public double weight;
    }

    /// <summary>
    /// Kept entries occupy entries[0..entryCount); totalWeight is their sum, including any
    /// distributed remainder.
    /// </summary>
    private struct WeightRow
    {
        public int entryCount;

        public WeightEntry[] entries;

        public double totalWeight;
    }
}
