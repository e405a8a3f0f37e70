/// <summary>
/// Resizes an ARGB pixel block to the rectangle that getImageRectangle returns, then passes the
/// result to the active matrix. ResizeImage unpacks the int pixels into four 16-bit planes with
/// edge-replicated padding. Resample filters those planes in two separable passes: a horizontal
/// pass into an intermediate buffer, then a vertical pass into the output. ToPixels then crops the
/// centered target window and repacks the bytes. A shared ResampleContext carries the sizes, the
/// current channel and the weight table between the nested weight builders and the filter passes,
/// which run under Parallel.For. Where a kernel window mixes transparent and opaque pixels, color
/// channels are weighted over the opaque samples only.
/// </summary>
internal sealed class ResizeProcessor : ImageProcessorBase {
    /// <summary>
    /// Passed to ResampleKernel.calculateVisualizationType on every call to choose the kernel.
    /// </summary>
    private readonly FilterKernelSpec consistencyLevel;

    public ResizeProcessor(int handlerId, int viewportId, int targetId, int backgroundId, CopyStepBase viewMatrix, FilterKernelSpec consistencyLevel, BufferFactory3 colorFormat)
        : base(handlerId, viewportId, targetId, backgroundId, viewMatrix, colorFormat) {
        this.consistencyLevel = consistencyLevel;
    }
    
    /// <summary>
    /// Does nothing when the mapped rectangle is empty. Padding is added only when either side
    /// grows, so the kernel near the edges reads replicated edge pixels. The padded size is scaled
    /// by the same ratio, so ToPixels can crop the target size from the center.
    /// </summary>
    public override void ResizeImage(IntRect region, int[] pixelData, PackedPoint mapping2d, PackedPoint relative2d) {
        var transformed = getImageRectangle(region);
        if (transformed.GetWidth() > 0 && transformed.GetHeight() > 0) {
            var x = transformed.Left();
            var y = transformed.Top();
            var viz = ResampleKernel.calculateVisualizationType(consistencyLevel);
            var surfaceWidth = region.GetWidth();
            var surfaceHeight = region.GetHeight();
            var filterFootprint = transformed.GetWidth() > surfaceWidth || transformed.GetHeight() > surfaceHeight ? (int)System.Math.Ceiling(viz.calculateTransform()) : 0;
            // For a 100x50 region mapped to 200x100 with a calculateTransform value of 2.0, the
            // footprint is 2 and the resample size is round(104*2)=208 by round(54*2)=108;
            // ToPixels then crops 200x100 starting at offset 4,4.
            var newWidth = (int)System.Math.Round((double)((surfaceWidth + filterFootprint * 2) * ((double)transformed.GetWidth() / (double)surfaceWidth)));
            var newHeight = (int)System.Math.Round((double)((surfaceHeight + filterFootprint * 2) * ((double)transformed.GetHeight() / (double)surfaceHeight)));
            var adjustedData = ToPixels(Resample(ToChannels(pixelData, surfaceWidth, surfaceHeight, filterFootprint), newWidth, newHeight, viz), transformed.GetWidth(), transformed.GetHeight());
            var adjustedRegion = new IntRect(x, y, transformed.GetWidth(), transformed.GetHeight());
            var boundToReference = getActiveMatrix();
            // Besides the rectangle's location, the point passed on is its right and bottom edge.
            boundToReference.ResizeImage(adjustedRegion, adjustedData, adjustedRegion.GetLocation(), new PackedPoint(adjustedRegion.Right(), adjustedRegion.Bottom()));
        }
    }

    /// <summary>
    /// Returns null for a null or empty channel array or for a target side below 1; otherwise every
    /// plane must be the size of the first. Each stage's Parallel.For finishes before the next
    /// stage starts, and both the shared pass field and the reused contributions array depend on
    /// that.
    /// </summary>
    private static ushort[][,] Resample(ushort[][,] channels, int targetWidth, int targetHeight, ResampleKernel kernel) {
        ResampleContext context = new ResampleContext();
        context.kernel = kernel;
        context.source = channels;
        context.targetWidth = targetWidth;
        context.targetHeight = targetHeight;
        if (context.source == null || context.source.Length == 0 || context.targetWidth < 1 || context.targetHeight < 1) {
            return null;
        }
        context.sourceWidth = context.source[0].GetLength(0);
        context.sourceHeight = context.source[0].GetLength(1);
        int channelCount = context.source.Length;
        context.intermediate = new ushort[channelCount][,];
        context.output = new ushort[channelCount][,];
        for (context.pass = 0; context.pass < channelCount; context.pass++) {
            context.intermediate[context.pass] = new ushort[context.targetWidth, context.sourceHeight];
            context.output[context.pass] = new ushort[context.targetWidth, context.targetHeight];
        }
        // A scale below 1 means shrinking on that axis. It selects the builders that widen the
        // kernel by 1/scale, so every source pixel under a target pixel is averaged; at 1 or above
        // the kernel is used without widening.
        context.scaleX = (double)context.targetWidth / (double)context.sourceWidth;
        context.scaleY = (double)context.targetHeight / (double)context.sourceHeight;
        context.contributions = new WeightSet[context.targetWidth];
        if (context.scaleX < 1d) {
            ScaledRowWeightBuilder scaledBuilder = new ScaledRowWeightBuilder();
            scaledBuilder.context = context;
            scaledBuilder.radius = context.kernel.calculateTransform() / context.scaleX;
            scaledBuilder.kernelSize = (int)System.Math.Floor(2d * scaledBuilder.radius + 1d);
            System.Threading.Tasks.Parallel.For(0, context.targetWidth, new System.Action<int>(scaledBuilder.ComputeScaledWeights));
        } else {
            RowWeightBuilder rowBuilder = new RowWeightBuilder();
            rowBuilder.context = context;
            rowBuilder.kernelSize = (int)System.Math.Floor(2d * context.kernel.calculateTransform() + 1d);
            System.Threading.Tasks.Parallel.For(0, context.targetWidth, new System.Action<int>(rowBuilder.ComputeWeights));
        }
        // pass names the channel for every worker in the loop, so it may only change between
        // Parallel.For calls, each of which blocks until all its rows are done.
        for (context.pass = 0; context.pass < channelCount; context.pass++) {
            System.Threading.Tasks.Parallel.For(0, context.sourceHeight, new System.Action<int>(context.FilterFirstPass));
        }
        // Once the first pass has filled intermediate, the horizontal weights are no longer
        // needed, so the array is replaced by one sized for target rows.
        context.contributions = new WeightSet[context.targetHeight];
        if (context.scaleY < 1d) {
            ColumnWeightBuilder columnBuilder = new ColumnWeightBuilder();
            columnBuilder.context = context;
            columnBuilder.radius = context.kernel.calculateTransform() / context.scaleY;
            columnBuilder.kernelSize = (int)System.Math.Floor(2d * columnBuilder.radius + 1d);
            System.Threading.Tasks.Parallel.For(0, context.targetHeight, new System.Action<int>(columnBuilder.ComputeColumnWeights));
        } else {
            // When enlarging vertically, the context's ComputeRowWeights builds the weights over
            // source rows with the kernel not widened.
            System.Threading.Tasks.Parallel.For(0, context.targetHeight, new System.Action<int>(context.ComputeRowWeights));
        }
        for (context.pass = 0; context.pass < channelCount; context.pass++) {
            System.Threading.Tasks.Parallel.For(0, context.targetWidth, new System.Action<int>(context.FilterSecondPass));
        }
        // Only output is returned; the context drops its reference to the intermediate planes.
        context.intermediate = null;
        return context.output;
    }

    /// <summary>
    /// Spreads the weight of dropped samples evenly over the kept ones, so the set's total matches
    /// the kernel's. For example, kept weights 0.5 and 0.3 with 0.2 dropped become 0.6 and 0.4,
    /// with Sum 1.0. If no samples were kept, only Sum changes.
    /// </summary>
    private static void DistributeRemainder(ref WeightSet weights, double remainder) {
        if (remainder == 0d) {
            return;
        }
        for (int i = 0; i < weights.Count; i++) {
            weights.Weights[i].Value += remainder / weights.Count;
        }
        weights.Sum += remainder;
    }

    /// <summary>
    /// Second-pass sum for one output pixel, reading down the intermediate rows of a column. In
    /// mixed mode only samples with alpha above 0 are weighted into total; their raw values and
    /// their count feed the opaque average, and transparent samples are only counted. In both
    /// modes, weights below 1e-08 in magnitude are skipped.
    /// </summary>
    private static void AccumulateSecondPass(WeightSet weights, ushort[][,] channels, int channel, int column, bool mixedAlpha, ref int opaqueCount, ref double total, ref int opaqueSum, ref int transparentCount) {
        for (int i = 0; i < weights.Count; i++) {
            double weight = weights.Weights[i].Value;
            if (!(System.Math.Abs(weight) < 1e-08)) {
                int index = weights.Weights[i].Index;
                ushort value = channels[channel][column, index];
                ushort alpha = channels[3][column, index];
                if (mixedAlpha) {
                    if (alpha > 0) {
                        opaqueCount = opaqueCount + 1;
                        total = total + value * weight;
                        opaqueSum = opaqueSum + value;
                    } else {
                        transparentCount = transparentCount + 1;
                    }
                } else {
                    total = total + value * weight;
                }
            }
        }
    }

    /// <summary>
    /// First-pass sum for one output pixel, reading across the source columns of a row. In mixed
    /// mode weightSum collects only the weights of opaque samples, so the caller can divide by it
    /// and keep the color stored in transparent pixels out of the result.
    /// </summary>
    private static void AccumulateFirstPass(ushort[][,] channels, WeightSet weights, int channel, int row, bool mixedAlpha, ref double weightSum, ref double total) {
        for (int i = 0; i < weights.Count; i++) {
            double weight = weights.Weights[i].Value;
            if (!(System.Math.Abs(weight) < 1e-08)) {
                ushort value = channels[channel][weights.Weights[i].Index, row];
                if (mixedAlpha) {
                    if (channels[3][weights.Weights[i].Index, row] > 0) {
                        weightSum = weightSum + weight;
                        total = total + value * weight;
                    }
                } else {
                    total = total + value * weight;
                }
            }
        }
    }

    /// <summary>
    /// Second-pass counterpart to the first pass's reweighting: the divisor stays the full
    /// weights.Sum, and each transparent sample instead adds the integer average of the opaque
    /// values times its own weight. For example, opaque values 100 and 200 average to 150, so a
    /// transparent sample of weight 0.25 adds 37.5. total is returned unchanged unless both kinds
    /// of sample were seen.
    /// </summary>
    private static double FillTransparentSamples(bool mixedAlpha, int transparentCount, int opaqueCount, int opaqueSum, WeightSet weights, ushort[][,] channels, int column, double total) {
        if (mixedAlpha && transparentCount > 0 && opaqueCount > 0) {
            int average = opaqueSum / opaqueCount;
            for (int i = 0; i < weights.Count; i++) {
                double weight = weights.Weights[i].Value;
                if (!(System.Math.Abs(weight) < 1e-08)) {
                    var index = weights.Weights[i].Index;
                    ushort alpha = channels[3][column, index];
                    if (mixedAlpha && alpha <= 0) {
                        total += average * weight;
                    }
                }
            }
        }

        return total;
    }

    /// <summary>
    /// Returns true as soon as the window holds at least one sample with alpha 0 and one with alpha
    /// above 0. alongFirstAxis reads alpha at [index, position] for the first pass or at [position,
    /// index] for the second. Every entry up to Count is checked, whatever its weight.
    /// </summary>
    private static bool HasMixedAlpha(ushort[][,] channels, WeightSet weights, int position, bool alongFirstAxis) {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        for (int i = 0; i < weights.Count; i++) {
            ushort alpha;
            if (alongFirstAxis) {
                alpha = channels[3][weights.Weights[i].Index, position];
            } else {
                alpha = channels[3][position, weights.Weights[i].Index];
            }

            if (alpha > 0) {
                hasOpaque = true;
            } else {
                hasTransparent = true;
            }

            if (hasTransparent & hasOpaque) {
                mixed = true;
                break;
            }
        }

        return mixed;
    }

    /// <summary>
    /// Splits row-major ARGB ints into planes indexed [x, y]: 0 is blue, 1 green, 2 red and 3
    /// alpha. Coordinates outside the image are clamped, so the padding repeats edge pixels; with
    /// padding 2, both x = 0 and x = 1 read column 0. width and height must be at least 1.
    /// </summary>
    private static ushort[][,] ToChannels(int[] pixels, int width, int height, int padding) {
        int paddedWidth = width + padding * 2;
        int paddedHeight = height + padding * 2;
        ushort[][,] channels = new ushort[4][,];
        for (int channel = 0; channel < 4; channel++) {
            channels[channel] = new ushort[paddedWidth, paddedHeight];
        }
        for (int y = 0; y < paddedHeight; y++) {
            int sourceY = y - padding;
            if (sourceY < 0) {
                sourceY = 0;
            }
            if (sourceY >= height) {
                sourceY = height - 1;
            }
            for (int x = 0; x < paddedWidth; x++) {
                int sourceX = x - padding;
                if (sourceX < 0) {
                    sourceX = 0;
                }
                if (sourceX >= width) {
                    sourceX = width - 1;
                }
                int pixel = pixels[sourceY * width + sourceX];
                byte red = (byte)(pixel >> 16);
                byte green = (byte)(pixel >> 8);
                byte blue = (byte)pixel;
                byte alpha = (byte)(pixel >> 24);
                channels[3][x, y] = alpha;
                channels[2][x, y] = red;
                channels[1][x, y] = green;
                channels[0][x, y] = blue;
            }
        }
        return channels;
    }

    /// <summary>
    /// Inverse of ToChannels: takes the width by height window centered in the planes, clamps each
    /// channel to 0..255, and packs alpha, red, green and blue from high byte to low.
    /// </summary>
    private static int[] ToPixels(ushort[][,] channels, int width, int height) {
        int paddedWidth = channels[0].GetLength(0);
        int paddedHeight = channels[0].GetLength(1);
        // For a 208-wide plane and a width of 200 the offset is 4, matching the padding that
        // ResizeImage scaled.
        int offsetX = (int)System.Math.Round(((double)paddedWidth - (double)width) / 2d);
        int offsetY = (int)System.Math.Round(((double)paddedHeight - (double)height) / 2d);
        int[] pixels = new int[width * height];
        int index = 0;
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                int sourceX = x + offsetX;
                int sourceY = y + offsetY;
                byte alpha = (byte)Clamp(channels[3][sourceX, sourceY], 0, 255);
                byte red = (byte)Clamp(channels[2][sourceX, sourceY], 0, 255);
                byte green = (byte)Clamp(channels[1][sourceX, sourceY], 0, 255);
                byte blue = (byte)Clamp(channels[0][sourceX, sourceY], 0, 255);
                pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
            }
        }
        return pixels;
    }

    /// <summary>
    /// Returns max for values above the range, min for values below it, and value otherwise; this
    /// also turns negative filter results into 0.
    /// </summary>
    private static int Clamp(int value, int min, int max) {
        if (value > max) {
            return max;
        }
        if (value >= min) {
            return value;
        }
        return min;
    }

    /// <summary>
    /// Builds horizontal weights with the kernel not widened, for target widths equal to or larger
    /// than the source, one Parallel.For iteration per target column.
    /// </summary>
    private sealed class RowWeightBuilder {
        public int kernelSize;
        public ResampleContext context;
        public RowWeightBuilder() { }

        internal void ComputeWeights(int index) {
            context.contributions[index].Count = 0;
            context.contributions[index].Weights = new Weight[kernelSize];
            context.contributions[index].Sum = 0d;
            // Center of the target pixel in source coordinates; the kernel receives the distance
            // from it to each source pixel's center. With scaleX 2, column 3 has its center at
            // 1.75, and source pixel 1 lies 0.25 away.
            double center = (index + 0.5) / context.scaleX;
            int start = (int)System.Math.Floor(center - context.kernel.calculateTransform());
            int end = (int)System.Math.Ceiling(center + context.kernel.calculateTransform());
            double outside = 0d;
            for (int source = start; source <= end; source++) {
                double weight = context.kernel.evaluate(center - source - 0.5);
                // Samples with negligible weight or outside the source width are dropped, but
                // their weight is kept in outside for DistributeRemainder.
                if (System.Math.Abs(weight) < 1e-08 || source < 0 || source >= context.sourceWidth) {
                    outside += weight;
                } else {
                    context.contributions[index].Weights[context.contributions[index].Count].Index = source;
                    context.contributions[index].Weights[context.contributions[index].Count].Value = weight;
                    context.contributions[index].Sum += weight;
                    context.contributions[index].Count++;
                }
            }
            DistributeRemainder(ref context.contributions[index], outside);
        }
    }

    /// <summary>
    /// Shared state for one Resample call. The builders and filter passes read it from many
    /// threads, while each iteration writes only its own contributions entry or its own output
    /// cells.
    /// </summary>
    private sealed class ResampleContext {
        /// <summary>
        /// Holds weight sets per target column during the first pass and per target row during the
        /// second.
        /// </summary>
        public WeightSet[] contributions;
        public double scaleX;
        public ResampleKernel kernel;
        public int sourceWidth;
        /// <summary>
        /// The channel being filtered, set only by Resample's loops.
        /// </summary>
        public int pass;
        public ushort[][,] source;
        public ushort[][,] intermediate;
        public int targetWidth;
        public double scaleY;
        public int sourceHeight;
        public ushort[][,] output;
        public int targetHeight;
        public ResampleContext() { }

        /// <summary>
        /// Filters one source row of the current channel horizontally into intermediate; alpha
        /// (pass 3) never uses mixed mode. Adding 0.5 before the int cast rounds non-negative
        /// results. Values are kept up to 65535, so overshoot above 255 survives until ToPixels
        /// clamps it.
        /// </summary>
        internal void FilterFirstPass(int row) {
            for (int column = 0; column < targetWidth; column++) {
                double total = 0d;
                double weightSum = 0d;
                bool mixedAlpha = false;
                WeightSet weights = contributions[column];
                if (pass < 3) {
                    mixedAlpha = HasMixedAlpha(source, weights, row, true);
                }
                AccumulateFirstPass(source, weights, pass, row, mixedAlpha, ref weightSum, ref total);
                double divisor;
                if (mixedAlpha) {
                    divisor = weightSum;
                } else {
                    divisor = weights.Sum;
                }
                intermediate[pass][column, row] = (ushort)Clamp((int)(total / divisor + 0.5), 0, 65535);
            }
        }

        /// <summary>
        /// Builds vertical weights for target row index over source rows, used when scaleY is at
        /// least 1. start and end are truncated toward zero rather than floored and ceiled: for
        /// center 0.25 and a calculateTransform value of 2, the range is -1..2, where
        /// RowWeightBuilder would scan -2..3.
        /// </summary>
        internal void ComputeRowWeights(int index) {
            contributions[index].Count = 0;
            contributions[index].Weights = new Weight[(int)System.Math.Floor(2d * kernel.calculateTransform() + 1d)];
            contributions[index].Sum = 0d;
            double center = (index + 0.5) / scaleY;
            int start = (int)(center - kernel.calculateTransform());
            int end = (int)(center + kernel.calculateTransform());
            double outside = 0d;
            for (int source = start; source <= end; source++) {
                double weight = kernel.evaluate(center - source - 0.5);
                if (System.Math.Abs(weight) < 1e-08 || source < 0 || source >= sourceHeight) {
                    outside += weight;
                } else {
                    contributions[index].Weights[contributions[index].Count].Index = source;
                    contributions[index].Weights[contributions[index].Count].Value = weight;
                    contributions[index].Sum += weight;
                    contributions[index].Count++;
                }
            }
            DistributeRemainder(ref contributions[index], outside);
        }

        /// <summary>
        /// Filters one target column of the current channel vertically, from intermediate into
        /// output. Unlike the first pass, it always divides by weights.Sum and relies on
        /// FillTransparentSamples for mixed windows.
        /// </summary>
        internal void FilterSecondPass(int column) {
            for (int row = 0; row < targetHeight; row++) {
                double total = 0d;
                WeightSet weights = contributions[row];
                bool mixedAlpha = false;
                int transparentCount = 0;
                int opaqueCount = 0;
                int opaqueSum = 0;
                if (pass < 3) {
                    mixedAlpha = HasMixedAlpha(intermediate, weights, column, false);
                }
                AccumulateSecondPass(weights, intermediate, pass, column, mixedAlpha, ref opaqueCount, ref total, ref opaqueSum, ref transparentCount);
                total = FillTransparentSamples(mixedAlpha, transparentCount, opaqueCount, opaqueSum, weights, intermediate, column, total);
                ushort value = (ushort)Clamp((int)(total / weights.Sum + 0.5), 0, 65535);
                output[pass][column, row] = value;
            }
        }
    }

    /// <summary>
    /// Builds vertical weights when shrinking: the radius is stretched by 1/scaleY and distances
    /// are multiplied by scaleY, so the kernel is evaluated in target-pixel units.
    /// </summary>
    private sealed class ColumnWeightBuilder {
        public int kernelSize;
        public double radius;
        public ResampleContext context;
        public ColumnWeightBuilder() { }

        internal void ComputeColumnWeights(int index) {
            context.contributions[index].Count = 0;
            context.contributions[index].Weights = new Weight[kernelSize];
            context.contributions[index].Sum = 0d;
            double center = (index + 0.5) / context.scaleY;
            int start = (int)(center - radius);
            int end = (int)(center + radius);
            double outside = 0d;
            for (int source = start; source <= end; source++) {
                double weight = context.kernel.evaluate((center - source - 0.5) * context.scaleY);
                if (System.Math.Abs(weight) < 1e-08 || source < 0 || source >= context.sourceHeight) {
                    outside += weight;
                } else {
                    context.contributions[index].Weights[context.contributions[index].Count].Index = source;
                    context.contributions[index].Weights[context.contributions[index].Count].Value = weight;
                    context.contributions[index].Sum += weight;
                    context.contributions[index].Count++;
                }
            }
            DistributeRemainder(ref context.contributions[index], outside);
        }
    }

    /// <summary>
    /// Horizontal counterpart of ColumnWeightBuilder, used when scaleX is below 1.
    /// </summary>
    private sealed class ScaledRowWeightBuilder {
        public int kernelSize;
        public double radius;
        public ResampleContext context;
        public ScaledRowWeightBuilder() { }

        internal void ComputeScaledWeights(int index) {
            context.contributions[index].Count = 0;
            context.contributions[index].Weights = new Weight[kernelSize];
            context.contributions[index].Sum = 0d;
            double center = (index + 0.5) / context.scaleX;
            int start = (int)(center - radius);
            int end = (int)(center + radius);
            double outside = 0d;
            for (int source = start; source <= end; source++) {
                // With scaleX 0.5 and a calculateTransform value of 2, radius is 4 and kernelSize
                // is 9; a source pixel 3 away is evaluated at 1.5.
                double weight = context.kernel.evaluate((center - source - 0.5) * context.scaleX);
                if (System.Math.Abs(weight) < 1e-08 || source < 0 || source >= context.sourceWidth) {
                    outside += weight;
                } else {
                    context.contributions[index].Weights[context.contributions[index].Count].Index = source;
                    context.contributions[index].Weights[context.contributions[index].Count].Value = weight;
                    context.contributions[index].Sum += weight;
                    context.contributions[index].Count++;
                }
            }
            DistributeRemainder(ref context.contributions[index], outside);
        }
    }

    /// <summary>
    /// Count is the number of used entries in Weights, which can be longer. Sum is their total
    /// after DistributeRemainder and serves as the divisor.
    /// </summary>
    private struct WeightSet {
        public int Count;
        public Weight[] Weights;
        public double Sum;
    }

    /// <summary>
    /// One contribution: Index is a source coordinate on the axis being filtered, and Value is its
    /// kernel weight.
    /// </summary>
    private struct Weight {
        public int Index;
        public double Value;
    }
}
