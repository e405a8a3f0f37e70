/*
 * Resizes a block of packed 32-bit ARGB pixels with a separable filter and writes the result
 * through a region mapper. Process pads the source by repeating its edge pixels when enlarging.
 * SplitChannels turns the packed ints into four 16-bit planes, Resample scales those planes first
 * along x and then along y, and MergeChannels crops the padded result back to the target size and
 * repacks it. Each pass builds, per output pixel, a list of source indices and filter weights.
 * Where a window mixes zero and nonzero alpha, color samples are averaged only over the
 * nonzero-alpha neighbours, which keeps color hidden under zero alpha out of the blend.
 */
using System;

internal sealed class ImageResizer2 : ResamplerBase
{
    /// <summary>
    /// Filter kind fixed at construction; Process builds a fresh ResampleFilter2 from it on every
    /// call.
    /// </summary>
    private readonly ResampleFilter filterType;
    /// <summary>
    /// Passes sizes, mapper and budget straight to the base class and keeps only the filter kind
    /// itself.
    /// </summary>
    public ImageResizer2(
        int width,
        int height,
        int targetWidth,
        int targetHeight,
        IRegionMapper mapper,
        ResampleFilter filter,
        MemoryBudget budget)
    : base(width, height, targetWidth, targetHeight, mapper, budget)
    {
        filterType = filter;
    }

    public override void Process(ImageRegion region, int[] pixels, Extent origin, Extent size)
    {
        int sourceWidth;
        int sourceHeight;
        int targetWidth;
        int targetHeight;
        int padding;
        ResampleFilter2 resampleFilter;
        int targetX;
        int targetY;
        int scaledWidth;
        int scaledHeight;
        int[] result;
        ImageRegion targetRegion = this.d(region);
        // Nothing is resized or written to the mapper unless the region returned by d has positive
        // c() and t().
        if (targetRegion.c() > 0 && targetRegion.t() > 0)
        {
            targetX = targetRegion.n();
            targetY = targetRegion.B();
            IRegionMapper mapper = this.iyh();
            resampleFilter = ResampleFilter2.Create(filterType);
            sourceWidth = region.c();
            sourceHeight = region.t();
            targetWidth = targetRegion.c();
            targetHeight = targetRegion.t();
            // When either dimension grows, the source gets a border of ceil(support) replicated
            // pixels on every side so the filter has real neighbours at the edges; for example,
            // support 2.5 gives padding 3. When neither dimension grows, no border is added.
            padding = (targetWidth > sourceWidth || targetHeight > sourceHeight ? ((int)Math.Ceiling(resampleFilter.GetSupport())) : 0);
            // The padded size is scaled by the unpadded ratio, so the padded image keeps the same
            // scale factor: source 100, target 200 and padding 2 give round(104 × 2) = 208
            // columns, of which MergeChannels later keeps the middle 200.
            scaledWidth = (int)Math.Round((double)((sourceWidth + (padding * 2))) * ((double)targetWidth / (double)(sourceWidth)));
            scaledHeight = (int)Math.Round((double)((sourceHeight + (padding * 2))) * ((double)targetHeight / (double)(sourceHeight)));
            // The order is split and pad, resample, then crop and repack. MergeChannels relies on
            // the extra rows and columns lying evenly around the wanted area.
            result = ImageResizer2.MergeChannels(ImageResizer2.Resample(ImageResizer2.SplitChannels(pixels, sourceWidth, sourceHeight, padding), scaledWidth, scaledHeight, resampleFilter), targetWidth, targetHeight);
            ImageRegion outputRegion = new ImageRegion(targetX, targetY, targetWidth, targetHeight);
            // The resized block goes to the mapper at the mapped region's position, with an Extent
            // built from b() and m() of the new region.
            mapper.MapRegion(outputRegion, result, outputRegion.GetLocation(), new Extent(outputRegion.b(), outputRegion.m()));
        }
    }

    /// <summary>
    /// Two-pass separable resampler over planes indexed [x, y]. It returns null for null or empty
    /// input or for a target size below 1; otherwise it returns new width × height planes with the
    /// same channel count. The first pass scales only x into an intermediate width × sourceHeight
    /// set, and the second scales only y from that set. Channel 3 is read as alpha, and channels
    /// 0–2 as colors that alpha may mask.
    /// </summary>
    private static ushort[][,] Resample(
        ushort[][,] channels,
        int width,
        int height,
        ResampleFilter2 filter)
    {
        if (channels == null || channels.Length == 0 || width < 1 || height < 1)
        {
            return null;
        }
        int i;
        ImageResizer2.ContributorList[] contributors;
        int j;
        int channel;
        double weight;
        double center;
        int k;
        double radius;
        int end;
        double scaleY;
        ushort[][,] intermediate;
        double value;
        int sourceHeight;
        int channelCount;
        double scaleX;
        // All planes are taken to share the size of the first one.
        int sourceWidth = channels[0].GetLength(0);
        sourceHeight = channels[0].GetLength(1);
        channelCount = channels.Length;
        intermediate = new ushort[channelCount][,];
        ushort[][,] output = new ushort[channelCount][,];
        channel = 0;
        for (channel = 0; channel < channelCount; channel++)
        {
            intermediate[channel] = new ushort[width, sourceHeight];
            output[channel] = new ushort[width, height];
        }
        // A scale factor above 1 enlarges and one below 1 shrinks; each factor picks which
        // weight-building branch runs below.
        scaleX = (double)(width) / (double)(sourceWidth);
        scaleY = (double)(height) / (double)(sourceHeight);
        contributors = new ImageResizer2.ContributorList[width];

        radius = 0;
        center = 0;
        weight = 0;
        value = 0;
        end = 0;
        i = 0;
        j = 0;
        k = 0;
        // When shrinking, the filter is stretched by 1/scale so each output pixel averages over
        // all the source pixels it covers. Scale 0.5 with support 2 gives radius 4 and room for 9
        // entries; output 0 then has centre 1 and candidate source indices −3 to 5.
        if (scaleX < 1)
        {
            radius = filter.GetSupport() / scaleX;
            for (i = 0; i < width; i = i + 1)
            {
                contributors[i].Count = 0;
                contributors[i].Entries = new ImageResizer2.WeightEntry[(int)Math.Floor(2 * radius + 1)];
                contributors[i].Sum = 0;
                // Output pixel centres are mapped back to source coordinates; the −0.5 in the
                // weight argument measures the distance to each source pixel's centre.
                center = (i + 0.5) / scaleX;
                int start = (int)(center - radius);
                end = (int)(center + radius);
                double discarded = 0;
                for (j = start; j <= end; j = j + 1)
                {
                    weight = filter.Evaluate((center - j - 0.5) * scaleX);
                    // Negligible weights and taps outside the source are not stored. Their weight
                    // is kept in discarded so DistributeWeight can hand it to the kept taps, and
                    // the total stays as if they were present.
                    if ((Math.Abs(weight) < 1e-08) || j < 0 || j >= sourceWidth)
                    {
                        discarded = discarded + weight;
                    }
                    else
                    {
                        contributors[i].Entries[contributors[i].Count].Index = j;
                        contributors[i].Entries[contributors[i].Count].Weight = weight;
                        contributors[i].Sum = contributors[i].Sum + weight;
                        contributors[i].Count = contributors[i].Count + 1;
                    }
                }
                ImageResizer2.DistributeWeight(ref contributors[i], discarded);
            }
        }
        else
        {
            // When enlarging or keeping the size, the filter keeps its own width in source pixels.
            // Scale 2 with support 2 puts output 0 at centre 0.25 and tries source indices
            // floor(−1.75) = −2 through ceil(2.25) = 3, dropping −2 and −1 as out of range.
            for (i = 0; i < width; i = i + 1)
            {
                contributors[i].Count = 0;
                contributors[i].Entries = new ImageResizer2.WeightEntry[(int)Math.Floor(2 * filter.GetSupport() + 1)];
                contributors[i].Sum = 0;
                center = (i + 0.5) / scaleX;
                int start = (int)Math.Floor(center - filter.GetSupport());
                end = (int)Math.Ceiling(center + filter.GetSupport());
                double discarded = 0;
                for (j = start; j <= end; j = j + 1)
                {
                    weight = filter.Evaluate(center - j - 0.5);
                    if ((Math.Abs(weight) < 1e-08) || j < 0 || j >= sourceWidth)
                    {
                        discarded = discarded + weight;
                    }
                    else
                    {
                        contributors[i].Entries[contributors[i].Count].Index = j;
                        contributors[i].Entries[contributors[i].Count].Weight = weight;
                        contributors[i].Sum = contributors[i].Sum + weight;
                        contributors[i].Count = contributors[i].Count + 1;
                    }
                }
                ImageResizer2.DistributeWeight(ref contributors[i], discarded);
            }
        }

        // Horizontal pass: for each row k and output column i, a color channel first checks
        // whether its taps mix zero and nonzero alpha. If they do, only nonzero-alpha taps are
        // summed and the divisor is their weight total; otherwise all taps count and the divisor
        // is the list Sum. Alpha (channel 3) is always filtered plainly.
        for (channel = 0; channel < channelCount; channel = channel + 1)
        {
            for (k = 0; k < sourceHeight; k = k + 1)
            {
                for (i = 0; i < width; i = i + 1)
                {
                    value = 0;
                    double opaqueWeight = 0;
                    bool mixedAlpha = false;
                    ImageResizer2.ContributorList list = contributors[i];
                    if (channel < 3)
                    {
                        mixedAlpha = ImageResizer2.HasMixedAlpha(channels, list, k, true);
                    }
                    ImageResizer2.AccumulateHorizontal(channels, list, channel, k, mixedAlpha, ref opaqueWeight, ref value);
                    double divisor;
                    if (mixedAlpha)
                    {
                        divisor = opaqueWeight;
                    }
                    else
                    {
                        divisor = list.Sum;
                    }
                    // Adding 0.5 before the int cast rounds positive results to the nearest
                    // integer, and the clamp keeps results within ushort range; for example, a
                    // result of −3.2 becomes (int)(−2.7) = −2 and is then clamped to 0.
                    intermediate[channel][i, k] = ((ushort)(ImageResizer2.Clamp((int)(value / divisor + 0.5), 0, ushort.MaxValue)));
                }
            }
        }
        // Weights are rebuilt for the vertical pass from scaleY and sourceHeight, mirroring the
        // horizontal branches.
        contributors = new ImageResizer2.ContributorList[height];
        if (scaleY < 1)
        {
            radius = filter.GetSupport() / scaleY;
            for (i = 0; i < height; i = i + 1)
            {
                contributors[i].Count = 0;
                contributors[i].Entries = new ImageResizer2.WeightEntry[(int)Math.Floor(2 * radius + 1)];
                contributors[i].Sum = 0;
                center = (i + 0.5) / scaleY;
                int start = (int)(center - radius);
                end = (int)(center + radius);
                double discarded = 0;
                for (j = start; j <= end; j = j + 1)
                {
                    weight = filter.Evaluate((center - j - 0.5) * scaleY);
                    if ((Math.Abs(weight) < 1e-08) || j < 0 || j >= sourceHeight)
                    {
                        discarded = discarded + weight;
                    }
                    else
                    {
                        contributors[i].Entries[contributors[i].Count].Index = j;
                        contributors[i].Entries[contributors[i].Count].Weight = weight;
                        contributors[i].Sum = contributors[i].Sum + weight;
                        contributors[i].Count = contributors[i].Count + 1;
                    }
                }
                ImageResizer2.DistributeWeight(ref contributors[i], discarded);
            }
        }
        else
        {
            for (i = 0; i < height; i = i + 1)
            {
                contributors[i].Count = 0;
                contributors[i].Entries = new ImageResizer2.WeightEntry[(int)Math.Floor(2 * filter.GetSupport() + 1)];
                contributors[i].Sum = 0;
                center = (i + 0.5) / scaleY;
                // In this enlarging branch, the bounds come from truncating centre ± support
                // toward zero.
                int start = (int)(center - filter.GetSupport());
                end = (int)(center + filter.GetSupport());
                double discarded = 0;
                for (j = start; j <= end; j = j + 1)
                {
                    weight = filter.Evaluate(center - j - 0.5);
                    if ((Math.Abs(weight) < 1e-08) || j < 0 || j >= sourceHeight)
                    {
                        discarded = discarded + weight;
                    }
                    else
                    {
                        contributors[i].Entries[contributors[i].Count].Index = j;
                        contributors[i].Entries[contributors[i].Count].Weight = weight;
                        contributors[i].Sum = contributors[i].Sum + weight;
                        contributors[i].Count = contributors[i].Count + 1;
                    }
                }
                ImageResizer2.DistributeWeight(ref contributors[i], discarded);
            }
        }

        // Vertical pass over the intermediate planes: k is the x position and i the output row. In
        // a mixed-alpha window, zero-alpha taps are not dropped as in the horizontal pass but are
        // filled with the mean of the nonzero-alpha samples, so the full list Sum stays the
        // divisor.
        for (channel = 0; channel < channelCount; channel = channel + 1)
        {
            for (k = 0; k < width; k = k + 1)
            {
                for (i = 0; i < height; i = i + 1)
                {
                    value = 0;
                    ImageResizer2.ContributorList list = contributors[i];
                    bool mixedAlpha = false;
                    int transparentCount = 0;
                    int opaqueCount = 0;
                    int opaqueSum = 0;
                    if (channel < 3)
                    {
                        mixedAlpha = ImageResizer2.HasMixedAlpha(intermediate, list, k, false);
                    }
                    ImageResizer2.AccumulateVertical(list, intermediate, channel, k, mixedAlpha, ref opaqueCount, ref value, ref opaqueSum, ref transparentCount);
                    value = ImageResizer2.FillTransparent(mixedAlpha, transparentCount, opaqueCount, opaqueSum, list, intermediate, k, value);
                    ushort sample = ((ushort)(ImageResizer2.Clamp((int)(value / list.Sum + 0.5), 0, ushort.MaxValue)));
                    // Output planes stay indexed [x, y], like the input.
                    output[channel][k, i] = sample;
                }
            }
        }
        intermediate = null;
        return output;
    }

    /// <summary>
    /// Spreads the discarded weight evenly over the Count kept entries and adds it to Sum, so the
    /// list still totals what the full window summed to: kept weights 0.6 and 0.3 with 0.1
    /// discarded become 0.65 and 0.35, with Sum 1.0. Zero discarded weight leaves the list
    /// untouched; with no kept entries only Sum changes.
    /// </summary>
    private static void DistributeWeight(
        ref ImageResizer2.ContributorList list,
        double discarded)
    {
        if (discarded == 0)
        {
            return;
        }
        for (int i = 0; i < list.Count; i = i + 1)
        {
            list.Entries[i].Weight = list.Entries[i].Weight + discarded / list.Count;
        }
        list.Sum = list.Sum + discarded;
    }

    /// <summary>
    /// Sums weighted samples along the second plane index, with the first index fixed at row.
    /// Without mixed alpha every tap counts. With mixed alpha, nonzero-alpha taps are weighted into
    /// value and their raw samples totalled in opaqueSum, while zero-alpha taps are only counted
    /// for FillTransparent. Taps below 1e-8 in magnitude are skipped.
    /// </summary>
    private static void AccumulateVertical(
        ImageResizer2.ContributorList list,
        ushort[][,] channels,
        int channel,
        int row,
        bool mixedAlpha,
        ref int opaqueCount,
        ref double value,
        ref int opaqueSum,
        ref int transparentCount)
    {
        for (int i = 0; i < list.Count; i = i + 1)
        {
            double weight = list.Entries[i].Weight;
            if (!(Math.Abs(weight) < 1e-08))
            {
                int index = list.Entries[i].Index;
                ushort sample = channels[channel][row, index];
                ushort alpha = channels[3][row, index];
                if (mixedAlpha)
                {
                    if (alpha > 0)
                    {
                        opaqueCount = opaqueCount + 1;
                        value = value + (sample * weight);
                        opaqueSum = opaqueSum + sample;
                    }
                    else
                    {
                        transparentCount = transparentCount + 1;
                    }
                }
                else
                {
                    value = value + (sample * weight);
                }
            }
        }
    }

    /// <summary>
    /// Does the same summation along the first plane index, with column fixed. In mixed mode,
    /// zero-alpha taps are dropped entirely and the weights of the kept taps collect in
    /// opaqueWeight, which the caller then divides by instead of Sum.
    /// </summary>
    private static void AccumulateHorizontal(
        ushort[][,] channels,
        ImageResizer2.ContributorList list,
        int channel,
        int column,
        bool mixedAlpha,
        ref double opaqueWeight,
        ref double value)
    {
        for (int i = 0; i < list.Count; i = i + 1)
        {
            double weight = list.Entries[i].Weight;
            if (!(Math.Abs(weight) < 1e-08))
            {
                ushort sample = channels[channel][list.Entries[i].Index, column];
                if (mixedAlpha)
                {
                    if (channels[3][list.Entries[i].Index, column] > 0)
                    {
                        opaqueWeight = opaqueWeight + weight;
                        value = value + (sample * weight);
                    }
                }
                else
                {
                    value = value + (sample * weight);
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the window is mixed and both kinds of taps were actually summed. Each
    /// zero-alpha tap then adds the integer mean of the nonzero-alpha samples times its weight; for
    /// example, samples 100 and 201 give a mean of 150. Otherwise value comes back unchanged.
    /// </summary>
    private static double FillTransparent(
        bool mixedAlpha,
        int transparentCount,
        int opaqueCount,
        int opaqueSum,
        ImageResizer2.ContributorList list,
        ushort[][,] channels,
        int row,
        double value)
    {
        if (mixedAlpha && (transparentCount > 0 && opaqueCount > 0))
        {
            int average = opaqueSum / opaqueCount;
            for (int i = 0; i < list.Count; i = i + 1)
            {
                double weight = list.Entries[i].Weight;
                if (!(Math.Abs(weight) < 1e-08))
                {
                    int index = list.Entries[i].Index;
                    ushort alpha = channels[3][row, index];
                    if (mixedAlpha && alpha <= 0)
                    {
                        value = value + (average * weight);
                    }
                }
            }
        }

        return value;
    }

    /// <summary>
    /// Returns true as soon as the taps include at least one zero and one nonzero alpha, reading
    /// channel 3 at [index, line] for horizontal lists and at [line, index] otherwise. Unlike the
    /// accumulators, it also looks at taps with negligible weight. Lists that are all zero, all
    /// nonzero or empty give false.
    /// </summary>
    private static bool HasMixedAlpha(
        ushort[][,] channels,
        ImageResizer2.ContributorList list,
        int line,
        bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        for (int i = 0; i < list.Count; i = i + 1)
        {
            ushort alpha;
            if (horizontal)
            {
                alpha = channels[3][list.Entries[i].Index, line];
            }
            else
            {
                alpha = channels[3][line, list.Entries[i].Index];
            }
            if (alpha > 0)
            {
                hasOpaque = true;
            }
            else
            {
                hasTransparent = true;
            }
            if (hasTransparent & hasOpaque)
            {
                mixed = true;
                break;
            }
        }
        return mixed;
    }

    /// <summary>
    /// Unpacks row-major ARGB ints into four [x, y] planes ordered blue, green, red, alpha, each
    /// padded by padding on every side. Border cells copy the nearest edge pixel: with padding 2,
    /// padded x 0 and 1 both read source x 0. Values stay within 0–255 although the planes are
    /// ushort.
    /// </summary>
    private static ushort[][,] SplitChannels(
        int[] pixels,
        int width,
        int height,
        int padding)
    {
        int y;
        int x;
        ushort[][,] channels;
        int sourceY;
        int sourceX;
        int channel;
        int paddedWidth = width + padding * 2;
        int paddedHeight = height + padding * 2;
        channels = new ushort[4][,];
        for (channel = 0; channel < 4; channel = channel + 1)
        {
            channels[channel] = new ushort[paddedWidth, paddedHeight];
        }
        for (y = 0; y < paddedHeight; y = y + 1)
        {
            sourceY = y - padding;
            if (sourceY < 0)
            {
                sourceY = 0;
            }
            if (sourceY >= height)
            {
                sourceY = height - 1;
            }
            for (x = 0; x < paddedWidth; x = x + 1)
            {
                sourceX = x - padding;
                if (sourceX < 0)
                {
                    sourceX = 0;
                }
                if (sourceX >= width)
                {
                    sourceX = width - 1;
                }
                int offset = sourceY * width + sourceX;
                int pixel = pixels[offset];
                // Each byte cast keeps only the low eight bits, so each shift isolates one
                // component.
                byte red = ((byte)(pixel >> 16));
                byte green = ((byte)(pixel >> 8));
                byte blue = ((byte)pixel);
                byte alpha = ((byte)(pixel >> 24));
                channels[3][x, y] = alpha;
                channels[2][x, y] = red;
                channels[1][x, y] = green;
                channels[0][x, y] = blue;
            }
        }
        return channels;
    }

    /// <summary>
    /// Takes a width × height window centred in the planes, clamps each component to 0–255 and
    /// packs the components back as alpha, red, green and blue from the high byte to the low. With
    /// 208 padded columns and width 200, the offset is round(8 / 2) = 4, so x 0 reads column 4. The
    /// planes must be at least width × height.
    /// </summary>
    private static int[] MergeChannels(
        ushort[][,] channels,
        int width,
        int height)
    {
        int paddedWidth = channels[0].GetLength(0);
        int y;
        int x;
        int sourceX;
        int sourceY;
        int[] pixels;
        int index;
        int paddedHeight = channels[0].GetLength(1);
        // Math.Round rounds halves to even by default, so an odd surplus of 9 gives round(4.5) = 4
        // rather than 5.
        int offsetX = (int)Math.Round(((double)(paddedWidth) - (double)(width)) / 2);
        int offsetY = (int)Math.Round(((double)(paddedHeight) - (double)(height)) / 2);
        pixels = new int[width * height];
        index = 0;
        for (y = 0; y < height; y = y + 1)
        {
            for (x = 0; x < width; x = x + 1)
            {
                sourceX = x + offsetX;
                sourceY = y + offsetY;
                byte alpha = ((byte)ImageResizer2.Clamp((int)channels[3][sourceX, sourceY], 0, 255));
                byte red = ((byte)ImageResizer2.Clamp((int)channels[2][sourceX, sourceY], 0, 255));
                byte green = ((byte)ImageResizer2.Clamp((int)channels[1][sourceX, sourceY], 0, 255));
                byte blue = ((byte)ImageResizer2.Clamp((int)channels[0][sourceX, sourceY], 0, 255));
                // alpha << 24 gives a negative int for alpha of 128 or more; the bit pattern is
                // still ARGB.
                pixels[index++] = ((alpha << 24) | (red << 16) | (green << 8) | blue);
            }
        }
        return pixels;
    }

    /// <summary>
    /// Checks the upper bound first, so when min exceeds max the result is max.
    /// </summary>
    private static int Clamp(
        int value,
        int min,
        int max)
    {
        if (value > max)
        {
            return max;
        }
        else if (value < min)
        {
            return min;
        }
        else
        {
            return value;
        }
    }

    /// <summary>
    /// One tap: a source index along the pass axis and its filter weight.
    /// </summary>
    private struct WeightEntry
    {
        public int Index;
        public double Weight;
    }

    /// <summary>
    /// Taps for one output pixel. Entries is sized for the widest window, Count says how many
    /// entries are filled, and Sum is their total weight plus any weight DistributeWeight
    /// redistributed.
    /// </summary>
    private struct ContributorList
    {
        public int Count;
        public ImageResizer2.WeightEntry[] Entries;
        public double Sum;
    }
}
