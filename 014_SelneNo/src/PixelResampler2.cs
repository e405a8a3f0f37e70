/*
 * Resizes a rectangle of packed 64-bit ARGB pixels, 16 bits per channel, with a separable filter
 * and forwards the result to an inner 64-bit loader. Process64 unpacks the pixels into four int
 * planes, edge-padding them when upscaling. It then runs Resample and lets Pack crop and repack
 * the target area. Resample builds per-column weights and filters each row horizontally, then
 * swaps the shared ResampleContext weights for per-row weights and filters vertically; each stage
 * runs in parallel over columns, rows or channels. Colour samples whose filter window mixes
 * transparent and opaque pixels are computed from the opaque ones.
 */
using System;
using System.Threading.Tasks;
using SelneNo;

internal sealed class PixelResampler2 : ResizeLoaderBase, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    /// <summary>
    /// Selects the filter that each Process64 call creates through ResampleFilter2.Create.
    /// </summary>
    private readonly ResizeType resizeType;

    public PixelResampler2(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IPartialArgb32PixelLoader loader, ResizeType resizeType, BufferPool2 bufferPool)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, loader, bufferPool)
    {
        this.resizeType = resizeType;
    }

    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        throw new NotSupportedException();
    }

    public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
    {
        // Target-space rectangle for this source rectangle; an empty result means there is nothing
        // to resample or pass on.
        Rectangle target = ScaleRectangle(rectangle);
        if (target.Width <= 0 || target.Height <= 0)
        {
            return;
        }

        int left = target.Left;
        int top = target.Top;
        // The cast throws InvalidCastException unless the inner loader also implements the 64-bit
        // interface.
        IPartialArgb64PixelLoader innerLoader = (IPartialArgb64PixelLoader)GetInnerLoader();
        ResampleFilter2 filter = ResampleFilter2.Create(resizeType);
        int sourceWidth = rectangle.Width;
        int sourceHeight = rectangle.Height;
        int targetWidth = target.Width;
        int targetHeight = target.Height;
        // Upscaling in either direction turns on padding, alpha complementing and the later crop
        // for both axes.
        bool upscale = targetWidth > sourceWidth || targetHeight > sourceHeight;
        // Example: a filter radius of 2.5 gives 3 pixels of replicated border on each side, so
        // filter taps near the edge read real border values.
        int padding = upscale ? (int)Math.Ceiling(filter.GetRadius()) : 0;
        // Example: source width 10, target 20, padding 3 gives round(16 × 2) = 32 columns; Pack
        // then keeps the centred 20, starting at round((32 − 20) / 2) = 6, which is the 3 padding
        // columns scaled by 2.
        int scaledWidth = (int)Math.Round((sourceWidth + padding * 2) * ((double)targetWidth / (double)sourceWidth));
        int scaledHeight = (int)Math.Round((sourceHeight + padding * 2) * ((double)targetHeight / (double)sourceHeight));

        // upscale is passed as invert, so channel 3 holds the bitwise complement of alpha during
        // resampling and Pack complements it back.
        int[][,] unpacked = Unpack(pixels, sourceWidth, sourceHeight, padding, upscale);
        int[][,] resampled = Resample(unpacked, scaledWidth, scaledHeight, filter);
        long[] result = Pack(resampled, targetWidth, targetHeight, upscale);

        Rectangle area = new Rectangle(left, top, targetWidth, targetHeight);
        // The start and end handed on span the whole scaled area, whatever start and end this call
        // received.
        innerLoader.Process64(area, result, area.Location, new Point(area.Right, area.Bottom));
    }

    /// <summary>
    /// Returns null before allocating anything when there are no planes or a target size is below
    /// 1. Plane sizes come from source[0], so all planes must match it. The horizontal pass yields
    /// targetWidth × sourceHeight planes, and the vertical pass turns them into targetWidth ×
    /// targetHeight.
    /// </summary>
    private static int[][,] Resample(int[][,] source, int targetWidth, int targetHeight, ResampleFilter2 filter)
    {
        ResampleContext context = new ResampleContext();
        context.filter = filter;
        context.source = source;
        context.targetWidth = targetWidth;
        context.targetHeight = targetHeight;
        if (context.source == null || context.source.Length == 0 || context.targetWidth < 1 || context.targetHeight < 1)
        {
            return null;
        }

        context.sourceWidth = context.source[0].GetLength(0);
        context.sourceHeight = context.source[0].GetLength(1);
        int channelCount = context.source.Length;
        context.horizontalChannels = new int[channelCount][,];
        context.resultChannels = new int[channelCount][,];
        // context.channelCount serves as the loop counter, so it ends equal to the number of
        // planes.
        for (context.channelCount = 0; context.channelCount < channelCount; context.channelCount++)
        {
            context.horizontalChannels[context.channelCount] = new int[context.targetWidth, context.sourceHeight];
            context.resultChannels[context.channelCount] = new int[context.targetWidth, context.targetHeight];
        }

        context.widthScale = (double)context.targetWidth / (double)context.sourceWidth;
        context.heightScale = (double)context.targetHeight / (double)context.sourceHeight;

        // weights holds one entry per target column here and is replaced by per-row entries before
        // the vertical pass. Parallel.For returns only after all iterations finish, so the
        // horizontal pass never sees row weights.
        context.weights = new PixelWeights[context.targetWidth];
        // When shrinking, the kernel is widened by 1/scale. For example, a radius-2 filter at
        // scale 0.5 covers 4 source pixels on each side.
        if (context.widthScale < 1d)
        {
            HorizontalWeightBuilder horizontal = new HorizontalWeightBuilder();
            horizontal.context = context;
            horizontal.radius = context.filter.GetRadius() / context.widthScale;
            Parallel.For(0, context.targetWidth, horizontal.BuildHorizontalWeights);
        }
        else
        {
            Parallel.For(0, context.targetWidth, context.BuildWidthWeights);
        }

        Parallel.For(0, channelCount, context.ResampleHorizontal);

        context.weights = new PixelWeights[context.targetHeight];
        if (context.heightScale < 1d)
        {
            VerticalWeightBuilder vertical = new VerticalWeightBuilder();
            vertical.context = context;
            vertical.radius = context.filter.GetRadius() / context.heightScale;
            Parallel.For(0, context.targetHeight, vertical.BuildVerticalWeights);
        }
        else
        {
            Parallel.For(0, context.targetHeight, context.BuildHeightWeights);
        }

        Parallel.For(0, channelCount, context.ResampleVertical);
        // The intermediate planes are dropped once the vertical pass has consumed them.
        context.horizontalChannels = null;
        return context.resultChannels;
    }

    /// <summary>
    /// Spreads weight that fell on skipped taps, those outside the image or near zero, evenly over
    /// the kept taps so the total is preserved. Example: 3 kept taps and remainder 0.3 each gain
    /// 0.1, and weightSum grows by 0.3. With no kept taps only weightSum changes.
    /// </summary>
    private static void DistributeRemainder(ref PixelWeights weights, double remainder)
    {
        if (remainder == 0d)
        {
            return;
        }

        for (int i = 0; i < weights.count; i++)
        {
            weights.entries[i].weight += remainder / weights.count;
        }

        weights.weightSum += remainder;
    }

    /// <summary>
    /// Vertical-pass accumulator reading channels[channel][x, index] down column x. When
    /// alphaAware, only taps whose stored alpha is above zero add to sum and to the raw total used
    /// by FillTransparent; the rest are only counted. Taps with |weight| below 1e-8 are ignored.
    /// </summary>
    private static void AccumulateColumn(PixelWeights weights, int[][,] channels, int channel, int x, bool alphaAware, ref int opaqueCount, ref double sum, ref long total, ref int transparentCount)
    {
        for (int i = 0; i < weights.count; i++)
        {
            double weight = weights.entries[i].weight;
            if (Math.Abs(weight) < 1e-08)
            {
                continue;
            }

            int index = weights.entries[i].index;
            int value = channels[channel][x, index];
            if (!alphaAware)
            {
                sum += value * weight;
            }
            else if (channels[3][x, index] > 0)
            {
                opaqueCount++;
                sum += value * weight;
                total += value;
            }
            else
            {
                transparentCount++;
            }
        }
    }

    /// <summary>
    /// Horizontal-pass accumulator along row y. When alphaAware, opaque taps feed both sum and
    /// opaqueWeight, which becomes the divisor. Example: weights 0.25, 0.5, 0.25 with the last tap
    /// transparent give the sum of the first two divided by 0.75.
    /// </summary>
    private static void AccumulateRow(int[][,] channels, PixelWeights weights, int channel, int y, bool alphaAware, ref double opaqueWeight, ref double sum)
    {
        for (int i = 0; i < weights.count; i++)
        {
            double weight = weights.entries[i].weight;
            if (Math.Abs(weight) < 1e-08)
            {
                continue;
            }

            int index = weights.entries[i].index;
            int value = channels[channel][index, y];
            if (!alphaAware)
            {
                sum += value * weight;
            }
            else if (channels[3][index, y] > 0)
            {
                opaqueWeight += weight;
                sum += value * weight;
            }
        }
    }

    /// <summary>
    /// Adds, for each transparent tap, the integer mean of the opaque raw values times its weight,
    /// so dividing by the full weightSum stays balanced. Example: weights 0.5 and 0.5, one opaque
    /// value 100 and one transparent tap turn sum 50 into 100, and 100 / 1.0 = 100. Returns sum
    /// unchanged unless both kinds of tap occurred.
    /// </summary>
    private static double FillTransparent(bool alphaAware, int transparentCount, int opaqueCount, long total, PixelWeights weights, int[][,] channels, int x, double sum)
    {
        if (!alphaAware || transparentCount <= 0 || opaqueCount <= 0)
        {
            return sum;
        }

        long average = total / opaqueCount;
        for (int i = 0; i < weights.count; i++)
        {
            double weight = weights.entries[i].weight;
            if (Math.Abs(weight) < 1e-08)
            {
                continue;
            }

            if (channels[3][x, weights.entries[i].index] <= 0)
            {
                sum += average * weight;
            }
        }

        return sum;
    }

    /// <summary>
    /// Returns true once the taps include both a stored alpha above zero and one at or below zero.
    /// horizontal selects the index order: taps along x for row line, or along y for column line.
    /// Unlike the accumulators, it does not skip near-zero weights.
    /// </summary>
    private static bool HasMixedAlpha(int[][,] channels, PixelWeights weights, int line, bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        for (int i = 0; i < weights.count; i++)
        {
            int index = weights.entries[i].index;
            int alpha = horizontal ? channels[3][index, line] : channels[3][line, index];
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
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Splits each packed value into blue, green, red and alpha planes (indices 0 to 3) sized
    /// (width + 2·padding) × (height + 2·padding). Coordinates are clamped, so padding cells copy
    /// the nearest edge pixel, and the same padding applies to both axes. Each parallel iteration
    /// writes only its own row.
    /// </summary>
    private static int[][,] Unpack(long[] pixels, int width, int height, int padding, bool invert)
    {
        PixelUnpacker unpacker = new PixelUnpacker();
        unpacker.offsetX = padding;
        unpacker.sourceHeight = height;
        unpacker.sourceWidth = width;
        unpacker.packedPixels = pixels;
        unpacker.invert = invert;
        unpacker.paddedWidth = unpacker.sourceWidth + unpacker.offsetX * 2;
        int paddedHeight = unpacker.sourceHeight + unpacker.offsetX * 2;
        unpacker.channels = new int[4][,];
        for (int channel = 0; channel < 4; channel++)
        {
            unpacker.channels[channel] = new int[unpacker.paddedWidth, paddedHeight];
        }

        Parallel.For(0, paddedHeight, unpacker.UnpackPixels);
        return unpacker.channels;
    }

    /// <summary>
    /// Crops a width × height window centred in the planes; each offset is half the size
    /// difference, rounded. The int planes may hold values outside 16 bits, so each channel is
    /// clamped to 0..65535 before packing.
    /// </summary>
    private static long[] Pack(int[][,] channels, int width, int height, bool invert)
    {
        PixelPacker packer = new PixelPacker();
        packer.width = width;
        packer.channels = channels;
        packer.invert = invert;
        int paddedWidth = packer.channels[0].GetLength(0);
        int paddedHeight = packer.channels[0].GetLength(1);
        packer.offsetX = (int)Math.Round(((double)paddedWidth - (double)packer.width) / 2d);
        packer.offsetY = (int)Math.Round(((double)paddedHeight - (double)height) / 2d);
        packer.packed = new long[packer.width * height];
        Parallel.For(0, height, packer.PackRow);
        return packer.packed;
    }

    /// <summary>
    /// Builds row weights for shrinking, with radius already widened by 1/heightScale. Taps run
    /// between the truncated ends of center ± radius.
    /// </summary>
    private sealed class VerticalWeightBuilder
    {
        public double radius;
        public ResampleContext context;

        internal void BuildVerticalWeights(int index)
        {
            ref PixelWeights current = ref context.weights[index];
            current.count = 0;
            current.entries = new WeightEntry[(int)Math.Floor(2d * radius + 1d)];
            current.weightSum = 0d;
            // Maps the centre of target row index into source coordinates, where source row i is
            // centred at i + 0.5. Example: heightScale 0.5 and index 0 give center 1.0.
            double center = (index + 0.5) / context.heightScale;
            int first = (int)(center - radius);
            int last = (int)(center + radius);
            double remainder = 0d;
            for (int i = first; i <= last; i++)
            {
                // Multiplying the distance by the scale stretches the filter to match the widened
                // radius.
                double weight = context.filter.Apply((center - i - 0.5) * context.heightScale);
                if (Math.Abs(weight) < 1e-08 || i < 0 || i >= context.sourceHeight)
                {
                    remainder += weight;
                }
                else
                {
                    current.entries[current.count].index = i;
                    current.entries[current.count].weight = weight;
                    current.weightSum += weight;
                    current.count++;
                }
            }

            DistributeRemainder(ref current, remainder);
        }
    }

    /// <summary>
    /// Column counterpart of VerticalWeightBuilder, using widthScale and sourceWidth.
    /// </summary>
    private sealed class HorizontalWeightBuilder
    {
        public double radius;
        public ResampleContext context;

        internal void BuildHorizontalWeights(int index)
        {
            ref PixelWeights current = ref context.weights[index];
            current.count = 0;
            current.entries = new WeightEntry[(int)Math.Floor(2d * radius + 1d)];
            current.weightSum = 0d;
            double center = (index + 0.5) / context.widthScale;
            int first = (int)(center - radius);
            int last = (int)(center + radius);
            double remainder = 0d;
            for (int i = first; i <= last; i++)
            {
                double weight = context.filter.Apply((center - i - 0.5) * context.widthScale);
                if (Math.Abs(weight) < 1e-08 || i < 0 || i >= context.sourceWidth)
                {
                    remainder += weight;
                }
                else
                {
                    current.entries[current.count].index = i;
                    current.entries[current.count].weight = weight;
                    current.weightSum += weight;
                    current.count++;
                }
            }

            DistributeRemainder(ref current, remainder);
        }
    }

    /// <summary>
    /// Per-row worker for Pack. Each call fills one row of packed, so parallel rows never overlap.
    /// </summary>
    private sealed class PixelPacker
    {
        public int width;
        public int offsetX;
        public int offsetY;
        public int[][,] channels;
        public bool invert;
        public long[] packed;

        internal void PackRow(int y)
        {
            int rowStart = y * width;
            for (int x = 0; x < width; x++)
            {
                int sourceX = x + offsetX;
                int sourceY = y + offsetY;
                ushort alpha = (ushort)Math.Min(Math.Max(channels[3][sourceX, sourceY], 0), 65535);
                ushort red = (ushort)Math.Min(Math.Max(channels[2][sourceX, sourceY], 0), 65535);
                ushort green = (ushort)Math.Min(Math.Max(channels[1][sourceX, sourceY], 0), 65535);
                ushort blue = (ushort)Math.Min(Math.Max(channels[0][sourceX, sourceY], 0), 65535);
                if (invert)
                {
                    alpha = (ushort)~alpha;
                }

                // Alpha occupies bits 48–63, red 32–47, green 16–31 and blue 0–15, the same layout
                // Unpack reads.
                packed[rowStart + x] = (long)alpha << 48 | (long)red << 32 | (long)green << 16 | blue;
            }
        }
    }

    /// <summary>
    /// State shared by both passes and their parallel workers. Each worker writes only its own
    /// weights slot or its own channel plane.
    /// </summary>
    private sealed class ResampleContext
    {
        public PixelWeights[] weights;
        public double widthScale;
        public ResampleFilter2 filter;
        public int sourceWidth;
        public int[][,] source;
        public int[][,] horizontalChannels;
        public int targetWidth;
        public int sourceHeight;
        public double heightScale;
        public int channelCount;
        public int[][,] resultChannels;
        public int targetHeight;

        internal void BuildWidthWeights(int index)
        {
            ref PixelWeights current = ref weights[index];
            current.count = 0;
            current.entries = new WeightEntry[(int)Math.Floor(2d * filter.GetRadius() + 1d)];
            current.weightSum = 0d;
            double center = (index + 0.5) / widthScale;
            // Unlike the other builders, this one widens the tap range outward with Floor and
            // Ceiling instead of truncating.
            int first = (int)Math.Floor(center - filter.GetRadius());
            int last = (int)Math.Ceiling(center + filter.GetRadius());
            double remainder = 0d;
            for (int i = first; i <= last; i++)
            {
                double weight = filter.Apply(center - i - 0.5);
                if (Math.Abs(weight) < 1e-08 || i < 0 || i >= sourceWidth)
                {
                    remainder += weight;
                }
                else
                {
                    current.entries[current.count].index = i;
                    current.entries[current.count].weight = weight;
                    current.weightSum += weight;
                    current.count++;
                }
            }

            DistributeRemainder(ref current, remainder);
        }

        /// <summary>
        /// Filters one channel over every source row and target column. Alpha (channel 3) is never
        /// alpha-aware, while colour channels are whenever the taps mix transparent and opaque
        /// pixels. Results are clamped to the int range before storing.
        /// </summary>
        internal void ResampleHorizontal(int channel)
        {
            for (int y = 0; y < sourceHeight; y++)
            {
                for (int x = 0; x < targetWidth; x++)
                {
                    double sum = 0d;
                    double opaqueWeight = 0d;
                    bool alphaAware = false;
                    PixelWeights current = weights[x];
                    if (channel < 3)
                    {
                        alphaAware = HasMixedAlpha(source, current, y, true);
                    }

                    AccumulateRow(source, current, channel, y, alphaAware, ref opaqueWeight, ref sum);
                    // With alphaAware set, dividing by opaqueWeight renormalises over the opaque
                    // taps only.
                    double divisor = alphaAware ? opaqueWeight : current.weightSum;
                    horizontalChannels[channel][x, y] = (int)Math.Min(Math.Max(sum / divisor, int.MinValue), int.MaxValue);
                }
            }
        }

        internal void BuildHeightWeights(int index)
        {
            ref PixelWeights current = ref weights[index];
            current.count = 0;
            current.entries = new WeightEntry[(int)Math.Floor(2d * filter.GetRadius() + 1d)];
            current.weightSum = 0d;
            double center = (index + 0.5) / heightScale;
            int first = (int)(center - filter.GetRadius());
            int last = (int)(center + filter.GetRadius());
            double remainder = 0d;
            for (int i = first; i <= last; i++)
            {
                double weight = filter.Apply(center - i - 0.5);
                if (Math.Abs(weight) < 1e-08 || i < 0 || i >= sourceHeight)
                {
                    remainder += weight;
                }
                else
                {
                    current.entries[current.count].index = i;
                    current.entries[current.count].weight = weight;
                    current.weightSum += weight;
                    current.count++;
                }
            }

            DistributeRemainder(ref current, remainder);
        }

        /// <summary>
        /// Second pass over horizontalChannels. Mixed-alpha colour taps use the opaque samples plus
        /// the opaque average for the transparent ones, and the result is always divided by the
        /// full weightSum.
        /// </summary>
        internal void ResampleVertical(int channel)
        {
            for (int x = 0; x < targetWidth; x++)
            {
                for (int y = 0; y < targetHeight; y++)
                {
                    double sum = 0d;
                    PixelWeights current = weights[y];
                    bool alphaAware = false;
                    int transparentCount = 0;
                    int opaqueCount = 0;
                    long total = 0L;
                    if (channel < 3)
                    {
                        alphaAware = HasMixedAlpha(horizontalChannels, current, x, false);
                    }

                    AccumulateColumn(current, horizontalChannels, channel, x, alphaAware, ref opaqueCount, ref sum, ref total, ref transparentCount);
                    sum = FillTransparent(alphaAware, transparentCount, opaqueCount, total, current, horizontalChannels, x, sum);
                    resultChannels[channel][x, y] = (int)Math.Min(Math.Max(sum / current.weightSum, int.MinValue), int.MaxValue);
                }
            }
        }
    }

    private sealed class PixelUnpacker
    {
        public int offsetX;
        public int sourceHeight;
        public int sourceWidth;
        public long[] packedPixels;
        public bool invert;
        public int[][,] channels;
        public int paddedWidth;

        internal void UnpackPixels(int row)
        {
            // Clamping replicates the top and bottom source rows into the vertical padding;
            // offsetX is the padding for both axes.
            int sourceY = row - offsetX;
            if (sourceY < 0)
            {
                sourceY = 0;
            }

            if (sourceY >= sourceHeight)
            {
                sourceY = sourceHeight - 1;
            }

            for (int x = 0; x < paddedWidth; x++)
            {
                int sourceX = x - offsetX;
                if (sourceX < 0)
                {
                    sourceX = 0;
                }

                if (sourceX >= sourceWidth)
                {
                    sourceX = sourceWidth - 1;
                }

                long value = packedPixels[sourceY * sourceWidth + sourceX];
                ushort red = (ushort)(value >> 32);
                ushort green = (ushort)(value >> 16);
                ushort blue = (ushort)value;
                ushort alpha = (ushort)(value >> 48);
                if (invert)
                {
                    alpha = (ushort)~alpha;
                }

                channels[3][x, row] = alpha;
                channels[2][x, row] = red;
                channels[1][x, row] = green;
                channels[0][x, row] = blue;
            }
        }
    }

    /// <summary>
    /// Taps for one target column or row. Only the first count items of entries are valid, and
    /// weightSum is their total including any distributed remainder.
    /// </summary>
    private struct PixelWeights
    {
        public int count;
        public WeightEntry[] entries;
        public double weightSum;
    }

    private struct WeightEntry
    {
        public int index;
        public double weight;
    }
}
