/*
 * Resizes a packed ARGB pixel array with a separable filter. The pixels are split into alpha, red,
 * green and blue byte planes, and each plane is padded with five mirrored lines along its second
 * axis. The planes are then resampled across the width, then across the padded height, and finally
 * trimmed to the requested height and packed back into ints. GetPrecalculatedData supplies the
 * contribution lists for both passes, and PassContext runs one channel per parallel iteration.
 * Colour planes give transparent neighbours special handling, so that pixels with alpha 0 do not
 * bleed their colour into the result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Resizer using a separable interpolation filter.
/// </summary>
internal sealed class ResizeFilter : IIntFilter
{
    /// <summary>
    /// Stores the padded source channels.
    /// </summary>
    private byte[][,] _source;

    /// <summary>
    /// Contains the result of the horizontal pass.
    /// </summary>
    private byte[][,] _preHorizontal;

    /// <summary>
    /// Contains the result of the vertical pass.
    /// </summary>
    private byte[][,] _destination;

    /// <summary>
    /// Filter implementation.
    /// </summary>
    private IScaleFunction _filter;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResizeFilter"/> class.
    /// </summary>
    /// <param name="filter">The scale function.</param>
    public ResizeFilter(IScaleFunction filter)
    {
        this._filter = filter;
        // Every support and weight comes from the scale function, so a null one is rejected at
        // once.
        if (_filter == null)
        {
            throw new ArgumentNullException("BicubicFilter");
        }

        // Filter replaces this array on each call.
        _destination = new byte[4][,];
    }

    /// <summary>
    /// Resizes bitmap with specified width and height.
    /// </summary>
    /// <param name="source">Source bitmap.</param>
    /// <param name="sourceWidth">Source image width.</param>
    /// <param name="destinationWidth">The width of destination bitmap.</param>
    /// <param name="destinationHeight">The height of destination bitmap.</param>
    /// <returns>Returns resized pixels.</returns>
    public int[] Filter(int[] source, int sourceWidth, int destinationWidth, int destinationHeight)
    {
        var matrix = new ImageMatrix(source, sourceWidth);
        this._preHorizontal = new byte[matrix.GetChannelsCount()][,];
        this._destination = new byte[matrix.GetChannelsCount()][,];

        // Five lines are added on each side of the height. For an image 100 high, the padded
        // height is 110.
        int passedWidth = 5, newSourceHeight = matrix.GetHeight() + 2 * passedWidth;
        // Each scale is destination size over source size, so values below 1 shrink the image. For
        // example, 200 pixels down to 50 gives 0.25.
        double horizontalScale = (double)destinationWidth / matrix.GetWidth();
        double verticalScale = (double)destinationHeight / matrix.GetHeight();
        // The padded height is scaled and rounded up. For a height of 100 going to 50, 110 × 0.5
        // gives 55 lines, and CutChannel later keeps the middle 50 of them.
        int newDestinationHeight = (int)Math.Ceiling(verticalScale * newSourceHeight);

        // Plane 0 must be alpha, because the transparency checks and the packing step both read
        // plane 0 as alpha.
        this._source = new[]
        {
            this.PrepareChannel(matrix.GetAlphaChannel(), passedWidth),
            this.PrepareChannel(matrix.GetRedChannel(), passedWidth),
            this.PrepareChannel(matrix.GetGreenChannel(), passedWidth),
            this.PrepareChannel(matrix.GetBlueChannel(), passedWidth)
        };

        // The horizontal result already has the target width but keeps the padded height. The
        // vertical result has the target width and the scaled padded height.
        for (int index = 0; index < matrix.GetChannelsCount(); index++)
        {
            this._preHorizontal[index] = new byte[destinationWidth, newSourceHeight];
            this._destination[index] = new byte[destinationWidth, newDestinationHeight];
        }

        var precalculatedHorizontalPoints = this.GetPrecalculatedData(matrix.GetWidth(), destinationWidth, horizontalScale);
        // This pass must finish first, because the vertical pass reads _preHorizontal, including
        // its alpha plane.
        this.CalculateHorizontal(destinationWidth, newSourceHeight, matrix.GetChannelsCount(), precalculatedHorizontalPoints, true);

        // The vertical pass maps the padded height onto the scaled padded height, so the mirrored
        // lines are resampled together with the image.
        precalculatedHorizontalPoints = this.GetPrecalculatedData(newSourceHeight, newDestinationHeight, verticalScale);
        this.CalculateHorizontal(destinationWidth, newDestinationHeight, matrix.GetChannelsCount(), precalculatedHorizontalPoints, false);

        return this.GetResizedPixelData(destinationWidth, destinationHeight);
    }

    /// <summary>
    /// Calculates the source points and their coefficients for every destination position.
    /// </summary>
    /// <param name="sourceSize">The source size.</param>
    /// <param name="destinationSize">The destination size.</param>
    /// <param name="scale">The scale factor.</param>
    /// <returns>The contributions for every destination position.</returns>
    private ContributionLine[] GetPrecalculatedData(int sourceSize, int destinationSize, double scale)
    {
        var lines = new ContributionLine[destinationSize];
        // When shrinking, the support widens by 1 over scale so that each output covers all the
        // source pixels it spans. A support of 2 at scale 0.5 becomes 4.
        double support = scale < 1d ? this._filter.GetValue() / scale : this._filter.GetValue();

        for (int position = 0; position < destinationSize; position++)
        {
            lines[position].SourcePoints = new List<Contribution>();
            lines[position].SumOfCoeffs = 0d;
            // This is the output pixel's centre in source coordinates. Source pixel i is centred
            // at i + 0.5, which is why the distance below subtracts 0.5.
            double center = (position + 0.5) / scale;
            // For example, scale 2, position 3 and support 2 give a centre of 1.75, left -1 and
            // right 4. Index -1 is then dropped by the range check.
            int left = (int)Math.Floor(center - support);
            int right = (int)Math.Ceiling(center + support);

            for (int index = left; index <= right; index++)
            {
                // When shrinking, the distance is multiplied by scale and so is the result. This
                // stretches the kernel over 1 over scale source pixels and lowers its height to
                // match.
                double weight = scale < 1d ? (scale * this._filter.Transform((center - index - 0.5) * scale)) : this._filter.Transform(center - index - 0.5);
                // Edge lines lose their out-of-range points, which gives them a smaller
                // SumOfCoeffs. The horizontal pass divides by that smaller sum.
                if (weight != 0d && index >= 0 && index < sourceSize)
                {
                    var contribution = default(Contribution);
                    contribution.SourceIndex = index;
                    contribution.weight = weight;
                    lines[position].SourcePoints.Add(contribution);
                    lines[position].SumOfCoeffs += weight;
                }
            }
        }

        return lines;
    }

    /// <summary>
    /// Runs one filter pass over all channels.
    /// </summary>
    /// <param name="width">The pass width.</param>
    /// <param name="height">The pass height.</param>
    /// <param name="channelsCount">The channels count.</param>
    /// <param name="lines">The precalculated contributions.</param>
    /// <param name="horizontal">If set to <c>true</c> the horizontal pass is run.</param>
    private void CalculateHorizontal(int width, int height, int channelsCount, ContributionLine[] lines, bool horizontal)
    {
        var context = new PassContext();
        context.lines = lines;
        context.owner = this;
        context.horizontal = horizontal;
        // outerCount is the number of output positions that index into lines, and innerCount is
        // the number of lines the pass crosses. For the horizontal pass these are the destination
        // width and the padded height.
        context.outerCount = context.horizontal ? width : height;
        context.innerCount = context.horizontal ? height : width;
        // Each iteration writes only its own channel's plane. Colour channels also read alpha
        // plane 0, which is never written during the same pass.
        Parallel.For(0, channelsCount, context.ProcessLine);
    }

    private double Accumulate(
        bool hasTransparency,
        byte alpha,
        double sum,
        byte value,
        double weight,
        ref double weightSum,
        ref double valueSum,
        ref int opaqueCount,
        ref int transparentCount)
    {
        // With mixed alpha, contributors whose alpha is 0 are only counted. Opaque contributors
        // add their weighted value and also feed weightSum and the unweighted valueSum used for
        // their average.
        if (hasTransparency)
        {
            if (alpha > 0)
            {
                sum += value * weight;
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
            sum += value * weight;
        }

        return sum;
    }

    private double FillTransparent(
        bool hasTransparency,
        int transparentCount,
        int opaqueCount,
        double valueSum,
        ContributionLine line,
        int column,
        double sum)
    {
        // Only the vertical pass calls this. Each transparent contributor adds the average of the
        // opaque values times its own weight. For example, opaque values 100 and 200 and a
        // transparent weight of 0.25 add 150 × 0.25 = 37.5.
        if (hasTransparency && transparentCount > 0 && opaqueCount > 0)
        {
            double average = valueSum / opaqueCount;
            for (int i = 0; i < line.SourcePoints.Count; i++)
            {
                double weight = line.SourcePoints[i].weight;
                int sourceIndex = line.SourcePoints[i].SourceIndex;
                if (_preHorizontal[0][column, sourceIndex] <= 0)
                {
                    sum += average * weight;
                }
            }
        }

        return sum;
    }

    private double GetWeightSum(bool hasTransparency, double weightSum, ContributionLine line)
    {
        double result;
        // In the mixed case only the opaque weights are used as the divisor. With weights 0.3, 0.4
        // and 0.3 and the middle point transparent, the divisor is 0.6 instead of 1.0.
        if (hasTransparency)
        {
            result = weightSum;
        }
        else
        {
            result = line.SumOfCoeffs;
        }

        return result;
    }

    private bool HasMixedAlpha(ContributionLine line, int position, bool horizontal)
    {
        bool hasTransparent = false;
        bool hasOpaque = false;
        bool mixed = false;
        for (int i = 0; i < line.SourcePoints.Count; i++)
        {
            int sourceIndex = line.SourcePoints[i].SourceIndex;
            byte alpha;
            // The horizontal pass checks the padded source alpha, and the vertical pass checks the
            // alpha produced by the horizontal pass.
            if (horizontal)
            {
                alpha = _source[0][sourceIndex, position];
            }
            else
            {
                alpha = _preHorizontal[0][position, sourceIndex];
            }

            if (alpha > 0)
            {
                hasOpaque = true;
            }
            else
            {
                hasTransparent = true;
            }

            // The loop stops at the first line that shows both kinds. Lines that are all opaque or
            // all transparent count as not mixed and are filtered plainly.
            if (hasTransparent & hasOpaque)
            {
                mixed = true;
                break;
            }
        }

        return mixed;
    }

    private unsafe int[] GetResizedPixelData(int width, int height)
    {
        var context = new ArgbPackContext();
        context.width = width;
        var pixelData = new int[context.width * height];
        context.channels = new[]
        {
            this.CutChannel(_destination[0], height),
            this.CutChannel(_destination[1], height),
            this.CutChannel(_destination[2], height),
            this.CutChannel(_destination[3], height)
        };

        // The pointer stays valid only while the array is pinned, so the parallel packing has to
        // finish inside this using block.
        using (var pinned = new PinnedArray<int>(pixelData))
        {
            context.destination = pinned.GetPointer();
            Parallel.For(0, height, context.PackRow);
        }

        return pixelData;
    }

    private byte[,] PrepareChannel(byte[,] sourceArray, int passedWidth)
    {
        var context = new EdgePadContext();
        context.padding = passedWidth;
        context.source = sourceArray;
        context.height = context.source.GetLength(0);
        int width = context.source.GetLength(1);
        // Only the second dimension grows, by passedWidth on each side. The first dimension keeps
        // its length.
        context.section = new byte[context.height, width + 2 * passedWidth];
        // Each column lands in its own slot shifted by passedWidth, so the parallel copies never
        // write the same cells.
        Parallel.For(0, width, context.CopyColumn);

        int up = 0;
        int alpha = 1;
        // Mirrors the edge lines outward. With passedWidth 5, slots 4, 3, 2, 1 and 0 copy slots 5,
        // 6, 7, 8 and 9, and the far side mirrors the same way.
        while (up < passedWidth)
        {
            int firstItem = up + passedWidth;
            int beforeFirst = firstItem - alpha;
            int lastItem = firstItem + width;
            int afterLast = lastItem - alpha;

            for (int i = 0; i < context.height; i++)
            {
                context.section[i, beforeFirst] = context.section[i, firstItem];
                context.section[i, lastItem] = context.section[i, afterLast];
            }

            up++;
            alpha += 2;
        }

        return context.section;
    }

    private byte[,] CutChannel(byte[,] section, int width)
    {
        int sectionWidth = section.GetLength(0);
        int sectionHeight = section.GetLength(1);
        // Throws when the second dimension is shorter than the number of lines to keep.
        if (sectionHeight < width)
        {
            throw new SelneNo.CoreExceptions.ImageException(string.Format(ExceptionMessages.DestinationHeightNotValid));
        }

        int diff = sectionHeight - width;
        int up = diff % 2 == 0 ? diff / 2 : diff / 2 + 1;
        var targetChannel = new byte[sectionWidth, width];

        for (var y = 0; y < width; y++)
        {
            int yy = y + up;
            for (var x = 0; x < sectionWidth; x++)
            {
                targetChannel[x, y] = section[x, yy];
            }
        }

        return targetChannel;
    }

    /// <summary>
    /// Copies source columns into the padded section.
    /// </summary>
    private sealed class EdgePadContext
    {
        public int padding;
        public byte[,] section;
        public byte[,] source;
        public int height;

        internal void CopyColumn(int column)
        {
            int target = column + padding;
            int row = 0;
            while (row < height)
            {
                section[row, target] = source[row, column];
                row++;
            }
        }
    }

    /// <summary>
    /// Packs the channels into ARGB pixels.
    /// </summary>
    private sealed class ArgbPackContext
    {
        public int width;
        public byte[][,] channels;
        public unsafe int* destination;

        internal unsafe void PackRow(int y)
        {
            int yIndex = y * width;
            for (int x = 0; x < width; x++)
            {
                // Planes 1, 2 and 3 fill bits 16, 8 and 0, and plane 0 fills the top byte, so
                // alpha values above 127 give a negative int. Each call writes only row y.
                destination[yIndex + x] =
                   channels[1][x, y] << 16 |
                   channels[2][x, y] << 8 |
                   channels[3][x, y] |
                   channels[0][x, y] << 24;
            }
        }
    }

    /// <summary>
    /// Runs one pass of the filter for a channel.
    /// </summary>
    private sealed class PassContext
    {
        public ContributionLine[] lines;
        public ResizeFilter owner;
        public bool horizontal;
        public int outerCount;
        public int innerCount;

        internal void ProcessLine(int channel)
        {
            for (int position = 0; position < innerCount; position++)
            {
                for (int index = 0; index < outerCount; index++)
                {
                    double sum = 0d;
                    double weightSum = 0d;
                    double valueSum = 0d;
                    int transparentCount = 0;
                    int opaqueCount = 0;
                    bool hasTransparency = false;
                    ContributionLine line = lines[index];
                    int count = line.SourcePoints.Count;

                    // The alpha plane is always filtered plainly. Only colour planes check for
                    // mixed alpha.
                    if (channel > 0)
                    {
                        hasTransparency = owner.HasMixedAlpha(line, position, horizontal);
                    }

                    for (int i = 0; i < count; i++)
                    {
                        Contribution point = line.SourcePoints[i];
                        double weight = point.weight;
                        if (weight != 0d)
                        {
                            int sourceIndex = point.SourceIndex;
                            // Horizontally, the source index runs along the first dimension of the
                            // padded source. Vertically, it runs along the second dimension of the
                            // horizontal result.
                            if (horizontal)
                            {
                                byte value = owner._source[channel][sourceIndex, position];
                                byte alpha = owner._source[0][sourceIndex, position];
                                sum = owner.Accumulate(hasTransparency, alpha, sum, value, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                            }
                            else
                            {
                                byte value = owner._preHorizontal[channel][position, sourceIndex];
                                byte alpha = owner._preHorizontal[0][position, sourceIndex];
                                sum = owner.Accumulate(hasTransparency, alpha, sum, value, weight, ref weightSum, ref valueSum, ref opaqueCount, ref transparentCount);
                            }
                        }
                    }

                    if (horizontal)
                    {
                        // Dividing by the weights actually used corrects edge lines that lost
                        // their out-of-range points.
                        double divisor = owner.GetWeightSum(hasTransparency, weightSum, line);
                        owner._preHorizontal[channel][index, position] = (byte)Math.Min(Math.Max(sum / divisor, 0d), 255d);
                    }
                    else
                    {
                        // The vertical result is the weighted sum plus the transparent share, with
                        // no division. Both passes clamp their results to the range 0 to 255.
                        sum = owner.FillTransparent(hasTransparency, transparentCount, opaqueCount, valueSum, line, position, sum);
                        owner._destination[channel][position, index] = (byte)Math.Min(Math.Max(sum, 0d), 255d);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Container for nearest source pixels with their coefficients.
    /// </summary>
    private struct ContributionLine
    {
        /// <summary>
        /// List of source indexes with their coefficients.
        /// </summary>
        public List<Contribution> SourcePoints;

        /// <summary>
        /// Precalculated sum of coefficients.
        /// </summary>
        public double SumOfCoeffs;
    }

    /// <summary>
    /// Container for source index and its coefficient.
    /// </summary>
    private struct Contribution
    {
        /// <summary>
        /// Source index.
        /// </summary>
        public int SourceIndex;

        /// <summary>
        /// Coefficient for current source index.
        /// </summary>
        public double weight;
    }
}
