/*
 * Resizes an image of packed 64-bit pixels with two separable passes. Resample splits the pixels
 * into 16-bit channel planes and pads each plane's second dimension by mirroring. A horizontal
 * pass writes _intermediate, a vertical pass writes _buffers, and PackChannels crops away the
 * padding and repacks the planes. Both passes use contribution lists built from the
 * IScaleFunction, with GetValue giving the support radius and Transform giving the weights. Plane
 * 0 supplies the alpha values: where a window mixes zero and non-zero plane-0 values, the other
 * planes use only the non-zero samples. Every Resample call replaces the array fields.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions;
using System.Threading.Tasks;

/// <summary> Separable image resampling with a pluggable filter.</summary>
internal sealed class FilterResampler : ISignalFilter
{
    #region Fields
    private readonly IScaleFunction _vectorProvider;
    /// <summary>
    /// Four edge-padded planes indexed [x, y], read by the horizontal pass.
    /// </summary>
    private ushort[][,] _source;
    /// <summary>
    /// Horizontal-pass output indexed [destination x, padded y], read by the vertical pass.
    /// </summary>
    private ushort[][,] _intermediate;
    /// <summary>
    /// Vertical-pass output indexed [destination x, scaled padded y], before cropping.
    /// </summary>
    private ushort[][,] _buffers;
    #endregion

    #region Constructor
    public FilterResampler(IScaleFunction vectorProvider)
    {
        this._vectorProvider = vectorProvider;
        if (this._vectorProvider == null)
        {
            throw new System.ArgumentNullException($"{nameof(FilterResampler)}");
        }
        // buffer for each channel
        this._buffers = new ushort[4][,];
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Resamples the image to the destination size.
    /// </summary>
    public long[] Resample(long[] srcData, int srcWidth, int dstWidth, int dstHeight)
    {
        Rgba64Unpacker baseImageData = new Rgba64Unpacker(srcData, srcWidth);
        this._intermediate = new ushort[baseImageData.GetChannelCount()][,];
        this._buffers = new ushort[baseImageData.GetChannelCount()][,];
        // Five mirrored samples are added at each end of every column.
        int wingEdgeSize = 5;
        int srcHeight = baseImageData.GetHeight();
        int srcStride = srcHeight + (2 * wingEdgeSize);
        // The scale factors are destination size over source size; for example, 200 to 100 gives
        // 0.5.
        double vnom = (double)dstWidth / baseImageData.GetWidth();
        double wnom = (double)dstHeight / srcHeight;

        // scaled height including the edges
        int prWidth = (int)System.Math.Ceiling(wnom * srcStride);

        // initialize buffer for each channel
        this._source = new ushort[][,]
        {
            this.ExtendEdges(baseImageData.GetRedChannel(), wingEdgeSize),
            this.ExtendEdges(baseImageData.GetGreenChannel(), wingEdgeSize),
            this.ExtendEdges(baseImageData.GetBlueChannel(), wingEdgeSize),
            this.ExtendEdges(baseImageData.GetAlphaChannel(), wingEdgeSize),
        };

        // Each pass reads plane 0 only from the previous stage, which is complete before the pass
        // starts, so the channels can run in parallel.
        for (int i = 0; i < baseImageData.GetChannelCount(); i++)
        {
            this._intermediate[i] = new ushort[dstWidth, srcStride];
            this._buffers[i] = new ushort[dstWidth, prWidth];
        }

        // ------------------- horizontal transformation ---------------------
        ContributionSet[] contributions = this.ComputeContributions(baseImageData.GetWidth(), dstWidth, vnom);
        this.RunPass(dstWidth, srcStride, baseImageData.GetChannelCount(), contributions, true);

        // ------------------- vertical transformation ---------------------
        contributions = this.ComputeContributions(srcStride, prWidth, wnom);
        // The vertical pass scales the whole padded height to prWidth. For example, height 100
        // gives a stride of 110, and with dstHeight 50 (scale 0.5) prWidth is 55, which
        // PackChannels later crops to 50.
        this.RunPass(dstWidth, prWidth, baseImageData.GetChannelCount(), contributions, false);

        // Cropping and packing read exactly four planes from _buffers.
        return this.PackChannels(dstWidth, dstHeight);
    }

    #endregion

    #region Private and Internal methods

    private ContributionSet[] ComputeContributions(int sourceLength, int destLength, double scale)
    {
        ContributionSet[] result = new ContributionSet[destLength];
        double center;
        double weight;
        int right;
        // When downscaling, the support widens by 1/scale, so each output covers more source
        // samples.
        double support = scale < 1d ? this._vectorProvider.GetValue() / scale : this._vectorProvider.GetValue();
        for (int i = 0; i < destLength; i++)
        {
            result[i].Contributions = new List<Contribution>();
            result[i].WeightSum = 0d;
            // Output i maps back to the source coordinate (i+0.5)/scale. For example, with scale
            // 0.5 and support 4, output 0 has center 1 and window −3 to 5.
            center = (i + 0.5) / scale;
            int left = (int)System.Math.Floor(center - support);
            right = (int)System.Math.Ceiling(center + support);
            for (int j = left; j <= right; j++)
            {
                // When downscaling, the kernel is stretched and its weights are scaled by the same
                // factor.
                weight = scale < 1d ? (scale * this._vectorProvider.Transform((center - j - 0.5) * scale)) : this._vectorProvider.Transform(center - j - 0.5);
                // Indices outside the source and zero weights are dropped, and WeightSum sums only
                // the weights that are kept.
                if (weight != 0d && j >= 0 && j < sourceLength)
                {
                    Contribution contribution = default(Contribution);
                    contribution.SourceIndex = j;
                    contribution.Weight = weight;
                    result[i].Contributions.Add(contribution);
                    result[i].WeightSum += weight;
                }
            }
        }

        return result;
    }

    private void RunPass(int width, int height, int channelCount, ContributionSet[] contributions, bool isHorizontal)
    {
        // In the horizontal pass, a line is a padded row with dstWidth outputs. In the vertical
        // pass, a line is a destination column with prWidth outputs.
        int outputsPerLine = isHorizontal ? width : height;
        int lineCount = isHorizontal ? height : width;
        Parallel.For(0, channelCount, channel =>
        {
            for (int line = 0; line < lineCount; line++)
            {
                for (int i = 0; i < outputsPerLine; i++)
                {
                    double pixel = 0d;
                    ContributionSet set = contributions[i];
                    bool mixedAlpha = false;
                    double opaqueWeight = 0d;
                    double opaqueSum = 0d;
                    int opaqueCount = 0;
                    int transparentCount = 0;
                    // Plane 0 is never treated as mixed, so it is always filtered with every
                    // weight.
                    if (channel > 0)
                    {
                        mixedAlpha = this.HasMixedAlpha(set, line, isHorizontal);
                    }

                    for (int k = 0; k < set.Contributions.Count; k++)
                    {
                        Contribution contribution = set.Contributions[k];
                        double weight = contribution.Weight;
                        if (weight != 0d)
                        {
                            int index = contribution.SourceIndex;
                            if (isHorizontal)
                            {
                                ushort value = this._source[channel][index, line];
                                ushort alpha = this._source[0][index, line];
                                pixel = this.Accumulate(mixedAlpha, alpha, pixel, value, weight, ref opaqueWeight, ref opaqueSum, ref opaqueCount, ref transparentCount);
                            }
                            else
                            {
                                ushort value = this._intermediate[channel][line, index];
                                ushort alpha = this._intermediate[0][line, index];
                                pixel = this.Accumulate(mixedAlpha, alpha, pixel, value, weight, ref opaqueWeight, ref opaqueSum, ref opaqueCount, ref transparentCount);
                            }
                        }
                    }

                    if (isHorizontal)
                    {
                        // Horizontal results are divided by the weights used: only the
                        // non-zero-alpha weights in a mixed window, otherwise the full WeightSum.
                        double normalizer = this.GetNormalizer(mixedAlpha, opaqueWeight, set);
                        // The result is clamped to the 16-bit range before storing.
                        this._intermediate[channel][i, line] = (ushort)System.Math.Min(System.Math.Max(pixel / normalizer, 0d), ushort.MaxValue);
                    }
                    else
                    {
                        // Vertical results are not divided. Instead, mixed windows get the
                        // transparent samples' share filled in as described in
                        // CompensateTransparent.
                        pixel = this.CompensateTransparent(mixedAlpha, transparentCount, opaqueCount, opaqueSum, set, line, pixel);
                        this._buffers[channel][line, i] = (ushort)System.Math.Min(System.Math.Max(pixel, 0d), ushort.MaxValue);
                    }
                }
            }
        });
    }

    private double Accumulate(bool mixedAlpha, ushort alpha, double pixel, ushort value, double weight, ref double opaqueWeight, ref double opaqueSum, ref int opaqueCount, ref int transparentCount)
    {
        // In a mixed window, only samples with non-zero alpha add to the sum. Their weights and
        // raw values are tracked for normalising and for compensation.
        if (mixedAlpha)
        {
            if (alpha > 0)
            {
                pixel += value * weight;
                opaqueWeight += weight;
                opaqueSum += value;
                opaqueCount++;
            }
            else
            {
                transparentCount++;
            }
        }
        else
        {
            pixel += value * weight;
        }

        return pixel;
    }

    private double CompensateTransparent(bool mixedAlpha, int transparentCount, int opaqueCount, double opaqueSum, ContributionSet set, int line, double pixel)
    {
        // Applies only when a mixed window has both kinds of sample. Each transparent sample adds
        // the plain mean of the opaque values times its weight; for example, opaque values 100 and
        // 200 with a transparent weight of 0.25 add 37.5.
        if (mixedAlpha && transparentCount > 0 && opaqueCount > 0)
        {
            double average = opaqueSum / opaqueCount;
            for (int k = 0; k < set.Contributions.Count; k++)
            {
                double weight = set.Contributions[k].Weight;
                int index = set.Contributions[k].SourceIndex;
                // The alpha values always come from _intermediate, because this is used only in
                // the vertical pass.
                if (this._intermediate[0][line, index] <= 0)
                {
                    pixel += average * weight;
                }
            }
        }

        return pixel;
    }

    private double GetNormalizer(bool mixedAlpha, double opaqueWeight, ContributionSet set)
    {
        return mixedAlpha ? opaqueWeight : set.WeightSum;
    }

    private bool HasMixedAlpha(ContributionSet set, int line, bool isHorizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        // The scan stops at the first point where both zero and non-zero alpha have been seen.
        for (int k = 0; k < set.Contributions.Count; k++)
        {
            int index = set.Contributions[k].SourceIndex;
            ushort alpha = isHorizontal ? this._source[0][index, line] : this._intermediate[0][line, index];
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

    private unsafe long[] PackChannels(int destWidth, int destHeight)
    {
        int writeIndex = 0;
        long[] res = new long[destWidth * destHeight];
        ushort[][,] createdData = new ushort[][,]{
            this.CropToHeight(this._buffers[0], destHeight),
            this.CropToHeight(this._buffers[1], destHeight),
            this.CropToHeight(this._buffers[2], destHeight),
            this.CropToHeight(this._buffers[3], destHeight),
        };

        NativeMemory.UsePointers(res, (long[])null, (destination, unused) =>
        {
            for (int y = 0; y < destHeight; y++)
            {
                for (int i = 0; i < destWidth; ++i)
                {
                    // Packs plane 0 into bits 48–63, plane 1 into 32–47, plane 2 into 16–31 and
                    // plane 3 into 0–15, in row-major order.
                    destination[writeIndex++] =
                        (((long)createdData[1][i, y]) << 32) |
                        ((long)createdData[2][i, y] << 16) | createdData[3][i, y] |
                        (((long)createdData[0][i, y]) << 48);
                }
            }
        });

        return res;
    }

    private ushort[,] ExtendEdges(ushort[,] srcData, int wingEdgeSize)
    {
        int destHeight, destWidth;
        int destXIndex, destYIndex;
        int srcYIndex;
        int destStride;

        // result corresponds to source data with pre- and post- stepped edges
        int originalWidth = srcData.GetLength(0);
        destWidth = srcData.GetLength(1);
        int destStep = wingEdgeSize * 2;
        destStride = destWidth + destStep;
        // The result keeps the first dimension and widens the second by two wing widths.
        ushort[,] result = new ushort[originalWidth, destStride];
        for (int j = 0; j < destWidth; j++)
        {
            destXIndex = j + wingEdgeSize;
            for (int i = 0; i < originalWidth; i++)
            {
                result[i, destXIndex] = srcData[i, j];
            }
        }

        // edge steps
        destXIndex = 0;
        int edgeStep = 1;
        // Fills the padding as a mirror that repeats the edge sample. With a wing of 5, padded
        // index 4 copies index 5 (the first real row) and index 0 copies index 9; the right edge
        // is filled the same way.
        while (destXIndex < wingEdgeSize)
        {
            //left edge
            srcYIndex = destXIndex + wingEdgeSize;
            int destYIndexPrep = srcYIndex - edgeStep;

            // right edge
            destYIndex = destXIndex + destWidth + wingEdgeSize;
            int destYIndexPost = destYIndex - edgeStep;

            for (destHeight = 0; destHeight < originalWidth; destHeight++)
            {
                result[destHeight, destYIndexPrep] = result[destHeight, srcYIndex];
                result[destHeight, destYIndex] = result[destHeight, destYIndexPost];
            }

            destXIndex++;
            edgeStep += 2;
        }

        return result;
    }

    private ushort[,] CropToHeight(ushort[,] srcData, int height)
    {
        int destYIndex;

        int originalWidth = srcData.GetLength(0);
        int srcStride = srcData.GetLength(1);
        // The plane cannot be shorter than the requested height.
        if (srcStride < height)
        {
            throw new ImageException(string.Format("Stride value is incorrect"));
        }
        int edgeDstWidth = srcStride - height;
        // The surplus is split around the kept rows, with the extra odd row dropped at the start.
        // For example, 55 to 50 leaves 5 surplus rows, so the first kept row is 3.
        int edgeBegin = edgeDstWidth % 2 == 0 ? edgeDstWidth / 2 : (edgeDstWidth / 2) + 1;
        ushort[,] result = new ushort[originalWidth, height];
        for (int j = 0; j < height; j++)
        {
            destYIndex = j + edgeBegin;
            for (int i = 0; i < originalWidth; ++i)
            {
                result[i, j] = srcData[i, destYIndex];
            }
        }

        return result;
    }
    #endregion

    /// <summary>
    /// A single output sample's kept source indices and weights, plus the sum of those weights.
    /// </summary>
    private struct ContributionSet
    {
        public List<Contribution> Contributions;
        public double WeightSum;
    }

    private struct Contribution
    {
        public int SourceIndex;
        public double Weight;
    }
}
