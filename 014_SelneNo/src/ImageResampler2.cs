/*
 * Resizes an ARGB pixel array with a separable kernel filter. The image is split into four 8-bit
 * planes, and each plane is mirrored by five rows at the top and bottom. The planes are resampled
 * horizontally into horizontalChannels, then vertically into resultChannels, and finally cropped
 * to the requested height and packed into integers. Plane 0 is alpha. For the other planes,
 * wherever a kernel window mixes zero-alpha and nonzero-alpha pixels, only the nonzero-alpha
 * pixels contribute colour. Each pass handles its planes in parallel, and the vertical pass and
 * its masking need the horizontal pass to have filled every plane, alpha included.
 */
using SelneNo;

using System;
using System.Collections.Generic;

using SelneNo.Extensions;

using Aspose.Rendering;

using SelneNo.CoreExceptions;

internal sealed class ImageResampler2 : IIntFilter
{
    /// <summary>
    /// Source planes indexed [x, y], with padding rows mirrored above and below along the second
    /// index.
    /// </summary>
    private byte[][,] paddedChannels;
    /// <summary>
    /// Output of the horizontal pass, sized [newWidth, paddedHeight]; its plane 0 is the alpha that
    /// the vertical pass masks against.
    /// </summary>
    private byte[][,] horizontalChannels;
    /// <summary>
    /// Output of the vertical pass, sized [newWidth, scaledHeight]; it still carries the scaled
    /// padding rows until CropChannel removes them.
    /// </summary>
    private byte[][,] resultChannels;
    private FilterKernelProvider kernelProvider;

    public ImageResampler2(FilterKernelProvider provider)
    {
        kernelProvider = provider;
        if (kernelProvider == null)
            throw new ArgumentNullException(StringTable.GetString(1522893020));

        resultChannels = new byte[4][,];
    }

    public int[] Filter(int[] pixels, int width, int newWidth, int newHeight)
    {
        var planes = new ColorPlaneSplitter(pixels, width);

        this.horizontalChannels = new byte[planes.GetPlaneCount()][,];
        this.resultChannels = new byte[planes.GetPlaneCount()][,];

        // Example: going from 100 rows to 50 gives verticalScale 0.5, paddedHeight 110 and
        // scaledHeight 55, so each 5-row pad shrinks to 2.5 rows before cropping keeps 50 rows.
        int padding = 5, channel, paddedHeight = planes.GetHeight() + 2 * padding, scaledHeight;
        ImageResampler2.PixelWeights[] weights;
        double verticalScale;
        // Only the vertical axis is padded; at the left and right edges the weights just drop
        // out-of-range columns.
        double horizontalScale = (double)newWidth / planes.GetWidth();
        verticalScale = (double)newHeight / planes.GetHeight();
        scaledHeight = (int)Math.Ceiling(verticalScale * paddedHeight);

        paddedChannels = new byte[][,] { PadChannel(planes.GetPlane0(), padding), PadChannel(planes.GetPlane1(), padding), PadChannel(planes.GetPlane2(), padding), PadChannel(planes.GetPlane3(), padding) };
        for (channel = 0; channel < planes.GetPlaneCount(); channel++)
        {
            this.horizontalChannels[channel] = new byte[newWidth, paddedHeight];
            this.resultChannels[channel] = new byte[newWidth, scaledHeight];
        }

        // The horizontal pass has to finish first, because the vertical pass reads
        // horizontalChannels for every plane.
        weights = this.ComputeWeights(planes.GetWidth(), newWidth, horizontalScale);
        this.RunPass(newWidth, paddedHeight, planes.GetPlaneCount(), weights, true);

        weights = this.ComputeWeights(paddedHeight, scaledHeight, verticalScale);
        this.RunPass(newWidth, scaledHeight, planes.GetPlaneCount(), weights, false);

        return this.PackResult(newWidth, newHeight);
    }

    /// <summary>
    /// Builds, for each target index, the source indices and weights under the kernel. When
    /// downscaling, the support widens by 1/scale, and the kernel is sampled at scaled distances
    /// and multiplied by scale. Example: scale 0.5 and radius 2 give a support of 4, and target 3
    /// centres at 3.5 / 0.5 = 7, so sources 3 to 11 are visited.
    /// </summary>
    private ImageResampler2.PixelWeights[] ComputeWeights(int sourceSize, int targetSize, double scale)
    {
        int target, source;
        ImageResampler2.PixelWeights[] weights = new ImageResampler2.PixelWeights[targetSize];
        double center, weight;
        double radius = scale < 1 ? this.kernelProvider.GetRadius() / scale : this.kernelProvider.GetRadius();
        for (target = 0; target < targetSize; target++)
        {
            weights[target].Entries = new System.Collections.Generic.List<ImageResampler2.WeightEntry>();
            weights[target].WeightSum = 0.0;
            center = ((double)target + 0.5) / scale;
            int first = (int)Math.Floor(center - radius);
            {
                int last = (int)Math.Ceiling(center + radius);
                source = first;
                for (; source <= last; source++)
                {
                    weight = scale < 1 ? (scale * this.kernelProvider.Evaluate((center - source - 0.5) * scale)) : this.kernelProvider.Evaluate(center - source - 0.5);
                    // Sources outside 0 to sourceSize-1 are dropped, so near an edge WeightSum
                    // covers only in-range pixels and dividing by it renormalises the edge.
                    if (weight != 0.0 && source >= 0 && source < sourceSize)
                    {
                        ImageResampler2.WeightEntry entry;
                        entry = default(ImageResampler2.WeightEntry);
                        entry.Index = source;
                        entry.Weight = weight;
                        weights[target].Entries.Add(entry);
                        weights[target].WeightSum += weight;
                    }
                }
            }
        }
        return weights;
    }

    /// <summary>
    /// OuterCount runs over the targets along the pass axis and InnerCount over the other axis;
    /// each worker handles one whole plane.
    /// </summary>
    private void RunPass(int width, int height, int channelCount, ImageResampler2.PixelWeights[] weights, bool horizontal)
    {
        ImageResampler2.RowPassRunner runner = new ImageResampler2.RowPassRunner();
        runner.Weights = weights;
        runner.Owner = this;
        runner.IsHorizontal = horizontal;
        runner.OuterCount = runner.IsHorizontal ? width : height;
        runner.InnerCount = runner.IsHorizontal ? height : width;
        ParallelRunner.ParallelForRange(0, channelCount, new Action1<int>(runner.ProcessIndex));
    }

    /// <summary>
    /// With the mask on, only nonzero-alpha pixels add to sum and to the masked weight sum, and
    /// their unweighted values feed valueSum for an average; zero-alpha pixels are only counted.
    /// </summary>
    private double Accumulate(bool useMask, byte alpha, double sum, byte value, double weight, ref double weightSum, ref double valueSum, ref int opaqueCount, ref int transparentCount)
    {
        if (useMask)
        {
            if (alpha > 0)
            {
                sum = (double)sum + (double)value * weight;
                weightSum = weightSum + weight;
                valueSum = valueSum + value;
                opaqueCount = opaqueCount + 1;
            }
            else
            {
                transparentCount = transparentCount + 1;
            }
        }
        else
        {
            sum = (double)sum + (double)value * weight;
        }
        return sum;
    }

    /// <summary>
    /// Used after the vertical pass: when the mask was on, each zero-alpha source adds the plain
    /// average of the nonzero-alpha values times its weight. Example: values 100 and 200 average
    /// 150, so a zero-alpha source of weight 0.25 adds 37.5.
    /// </summary>
    private double CompensateMissing(bool useMask, int transparentCount, int opaqueCount, double valueSum, ImageResampler2.PixelWeights weights, int column, double sum)
    {
        if (useMask && transparentCount > 0 && opaqueCount > 0)
        {
            double average = valueSum / opaqueCount;
            for (int i = 0; i < weights.Entries.Count; i++)
            {
                double weight = weights.Entries[i].Weight;
                int index = weights.Entries[i].Index;
                if (this.horizontalChannels[0][column, index] <= 0)
                {
                    sum += average * weight;
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// The horizontal pass divides by this value: the masked weight sum when only nonzero-alpha
    /// pixels were added, otherwise the weight sum of all in-range sources.
    /// </summary>
    private double GetNormalizer(bool useMask, double maskedWeightSum, ImageResampler2.PixelWeights weights)
    {
        double normalizer;
        if (useMask)
        {
            normalizer = maskedWeightSum;
        }
        else
        {
            normalizer = weights.WeightSum;
        }
        return normalizer;
    }

    /// <summary>
    /// True only when the window holds at least one zero-alpha and one nonzero-alpha pixel. Alpha
    /// comes from the padded source in the horizontal pass and from horizontalChannels in the
    /// vertical pass, and the scan stops at the first proof of a mix.
    /// </summary>
    private bool HasMixedCoverage(ImageResampler2.PixelWeights weights, int position, bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        for (int i = 0; i < weights.Entries.Count; i++)
        {
            int index = weights.Entries[i].Index;
            byte alpha;
            if (horizontal)
            {
                alpha = this.paddedChannels[0][index, position];
            }
            else
            {
                alpha = this.horizontalChannels[0][position, index];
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
                mixed = true;
                break;
            }
        }
        return mixed;
    }

    /// <summary>
    /// The int pointer is valid only while the array is pinned, so every row is written inside the
    /// using block.
    /// </summary>
    private unsafe int[] PackResult(int width, int height)
    {
        ImageResampler2.ResultPacker packer = new ImageResampler2.ResultPacker();
        packer.Width = width;
        var result = new int[packer.Width * height];
        // CropChannel trims the scaled padding so that each plane ends at exactly the requested
        // height.
        packer.Channels = new byte[][,]{
            this.CropChannel(this.resultChannels[0], height),
            this.CropChannel(this.resultChannels[1], height),
            this.CropChannel(this.resultChannels[2], height),
            this.CropChannel(this.resultChannels[3], height)
        };
        using (var data = new PinnedArray<int>(result))
        {
            var pointer = data.GetPointer();

            packer.Output = pointer;
            ParallelRunner.ParallelForRange(0, height, new Action1<int>(packer.PackRow));
        }

        return result;
    }

    /// <summary>
    /// Copies the source into the middle of a longer second dimension, then fills each pad by
    /// reflecting across the edge, edge included. With padding 5, indices 4, 3, 2, 1 and 0 take the
    /// values at 5, 6, 7, 8 and 9, and the far side mirrors in the same way.
    /// </summary>
    private byte[,] PadChannel(byte[,] source, int padding)
    {
        ImageResampler2.EdgePadder padder = new ImageResampler2.EdgePadder();
        padder.Padding = padding;
        padder.SourceChannel = source;
        padder.RowCount = padder.SourceChannel.GetLength(0);
        int row, step, offset;
        int length = padder.SourceChannel.GetLength(1);
        int inner, outer;
        int paddedLength = length + 2 * padder.Padding;
        padder.PaddedChannel = new byte[padder.RowCount, paddedLength];
        ParallelRunner.ParallelForRange(0, length, new Action1<int>(padder.CopyColumn));
        step = 0;
        offset = 1;
        // Each step moves one index further out while offset grows by 2, which keeps mirrorLow and
        // inner symmetric about the edge.
        while (step < padder.Padding)
        {
            inner = step + padder.Padding;
            int mirrorLow = inner - offset;
            outer = step + length + padder.Padding;
            int mirrorHigh = outer - offset;
            for (row = 0; row < padder.RowCount; row++)
            {
                padder.PaddedChannel[row, mirrorLow] = padder.PaddedChannel[row, inner];
                padder.PaddedChannel[row, outer] = padder.PaddedChannel[row, mirrorHigh];
            }
            step++;
            offset += 2;
        }
        return padder.PaddedChannel;
    }

    /// <summary>
    /// Keeps a centred window of the second dimension and takes the odd extra index from the start:
    /// an excess of 5 starts at 3 and keeps indices 3 to 52 out of 55.
    /// </summary>
    private byte[,] CropChannel(byte[,] source, int length)
    {
        int column, row, excess;
        int rowCount = source.GetLength(0);
        int sourceLength = source.GetLength(1);
        // Throws instead of padding when the scaled plane is shorter than requested.
        if (sourceLength < length)
        {
            throw new ImageException(String.Format(StringTable.GetString(1522892993)));
        }
        excess = sourceLength - length;
        byte[,] result;
        int start = (excess % 2 == 0) ? excess / 2 : (excess / 2 + 1);
        result = new byte[rowCount, length];
        for (column = 0; column < length; column++)
        {
            int sourceColumn = column + start;
            for (row = 0; row < rowCount; row++)
            {
                result[row, column] = source[row, sourceColumn];
            }
        }
        return result;
    }

    /// <summary>
    /// Carries one pass's settings to the parallel workers. The horizontal pass reads
    /// paddedChannels and writes horizontalChannels; the vertical pass reads horizontalChannels and
    /// writes resultChannels.
    /// </summary>
    private sealed class RowPassRunner
    {
        public PixelWeights[] Weights;
        public ImageResampler2 Owner;
        public bool IsHorizontal;
        public int OuterCount;
        public int InnerCount;

        public RowPassRunner()
        {
        }

        internal void ProcessIndex(int channel)
        {
            {
                for (int position = 0; position < InnerCount; position++)
                {
                    double sum;
                    int index = 0;
                    for (; index < OuterCount; index++)
                    {
                        sum = 0.0;
                        bool useMask;
                        PixelWeights weights;
                        double weight = 0.0;
                        useMask = false;
                        int k, sourceIndex;
                        WeightEntry entry;
                        double maskedWeightSum = 0.0;
                        double valueSum = 0.0;
                        weights = Weights[index];
                        int entryCount = weights.Entries.Count;
                        int transparentCount = 0;
                        int opaqueCount = 0;
                        // Plane 0 is the alpha itself and is never masked.
                        if (channel > 0)
                        {
                            useMask = Owner.HasMixedCoverage(weights, position, IsHorizontal);
                        }
                        for (k = 0; k < entryCount; k++)
                        {
                            entry = weights.Entries[k];
                            weight = entry.Weight;
                            if (weight != 0.0)
                            {
                                sourceIndex = entry.Index;
                                if (this.IsHorizontal)
                                {
                                    byte value = Owner.paddedChannels[channel][sourceIndex, position];
                                    byte alpha = Owner.paddedChannels[0][sourceIndex, position];
                                    sum = this.Owner.Accumulate(useMask, alpha, sum, value, weight, ref maskedWeightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                                }
                                else
                                {
                                    byte value = Owner.horizontalChannels[channel][position, sourceIndex];
                                    byte alpha = Owner.horizontalChannels[0][position, sourceIndex];
                                    sum = this.Owner.Accumulate(useMask, alpha, sum, value, weight, ref maskedWeightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                                }
                            }
                        }
                        // Only the horizontal result is divided by a normalizer; the vertical
                        // result is the compensated weighted sum clamped to 0 to 255.
                        if (IsHorizontal)
                        {
                            double normalizer = Owner.GetNormalizer(useMask, maskedWeightSum, weights);
                            Owner.horizontalChannels[channel][index, position] = (byte)Math.Min(Math.Max((double)(sum / normalizer), 0.0), 255.0);
                        }
                        else
                        {
                            sum = this.Owner.CompensateMissing(useMask, transparentCount, opaqueCount, valueSum, weights, position, sum);
                            Owner.resultChannels[channel][position, index] = (byte)Math.Min(Math.Max((double)sum, 0.0), 255.0);
                        }
                    }
                }
            }
        }
    }

    private sealed class EdgePadder
    {
        public int Padding;
        public byte[,] PaddedChannel;
        public byte[,] SourceChannel;
        public int RowCount;

        public EdgePadder()
        {
        }

        /// <summary>
        /// Shifts the second index by Padding; there is one call per source index along that
        /// dimension.
        /// </summary>
        internal void CopyColumn(int column)
        {
            int target = column + this.Padding;
            for (int row = 0; row < this.RowCount; row++)
            {
                this.PaddedChannel[row, target] = this.SourceChannel[row, column];
            }
        }
    }

    private sealed class ResultPacker
    {
        public int Width;
        public byte[][,] Channels;
        public unsafe int* Output;

        public ResultPacker()
        {
        }

        internal unsafe void PackRow(int row)
        {
            int start = row * this.Width;
            for (int column = 0; column < this.Width; column++)
            {
                // Planes 0 to 3 fill the bytes from most significant to least significant.
                Output[start + column] = (int)((this.Channels[1][column, row] << 16) | (this.Channels[2][column, row] << 8) | this.Channels[3][column, row] | (this.Channels[0][column, row] << 24) & ((int)-1));
            }
        }
    }

    /// <summary>
    /// One source index and its kernel weight.
    /// </summary>
    private struct WeightEntry
    {
        public int Index;
        public double Weight;
    }

    /// <summary>
    /// All nonzero, in-range contributions to one target index, together with the sum of their
    /// weights.
    /// </summary>
    private struct PixelWeights
    {
        public System.Collections.Generic.List<WeightEntry> Entries;
        public double WeightSum;
    }
}
