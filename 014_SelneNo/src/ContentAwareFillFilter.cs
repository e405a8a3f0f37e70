/*
 * Fills a masked hole in a four-channel image by patch matching over a multi-level pyramid.
 * CreateSource builds the hole mask from the tiles painted red, picks a level count from the ratio
 * of patch area to hole size, crops to an even-sized working region and builds the pyramid.
 * Inpaint then walks the levels, refining a match field with the range builder and rebuilding hole
 * pixels from matched patches until few pixels change. The result goes through LabToRgb and is
 * pasted back into the matrix image, which is returned. The builders are created once in the
 * constructor and reused by every CreateSource call.
 */
using System;
using System.Linq;
using System.Text;
using SelneNo;
using SelneNo.Sources;
using SelneNo.Watermark;
using SelneNo.Watermark.Options;
using ProgressManagement = SelneNo.ProgressManagement;

internal sealed partial class ContentAwareFillFilter : TileMatrix
{
    /// <summary>
    /// Turns the image, mask and interest area into per-level tables of image, hole region and
    /// cache, which Inpaint reads level by level.
    /// </summary>
    private PyramidBuilder pyramidBuilder;

    /// <summary>
    /// Seeds and propagates the match field that Inpaint refines on each attempt.
    /// </summary>
    private RangeBuilder rangeBuilder;

    /// <summary>
    /// Options cast from the general watermark options; the constructor clamps the attempt count
    /// and defaults the interest area.
    /// </summary>
    private ContentAwareFillWatermarkOptions options;

    internal ContentAwareFillFilter(ColorData2 image, byte[][] tiles, WatermarkOptions watermarkOptions)
        : base(image, tiles)
    {
        // The as-cast yields null for any other options type, so the following check rejects those
        // with an exception.
        SetOptions(watermarkOptions as ContentAwareFillWatermarkOptions);
        if (GetOptions() == null)
        {
            throw new Exception(StringTable.GetString(1522534753));
        }

        // Clamps attempts to 1..40, so 0 becomes 1 and 100 becomes 40; Inpaint multiplies progress
        // and loops by this value.
        GetOptions().MaxPaintingAttempts = Math.Max(1, Math.Min(40, GetOptions().MaxPaintingAttempts));
        // An unset interest area means the whole image.
        if (GetOptions().InterestArea == default(Rectangle))
        {
            GetOptions().InterestArea = new Rectangle(0, 0, image.GetWidth(), image.GetHeight());
        }

        SetPyramidBuilder(new PyramidBuilder());
        SetRangeBuilder(new RangeBuilder());
    }

    private PyramidBuilder GetPyramidBuilder()
    {
        return pyramidBuilder;
    }

    private void SetPyramidBuilder(PyramidBuilder value)
    {
        pyramidBuilder = value;
    }

    private RangeBuilder GetRangeBuilder()
    {
        return rangeBuilder;
    }

    private void SetRangeBuilder(RangeBuilder value)
    {
        rangeBuilder = value;
    }

    private ContentAwareFillWatermarkOptions GetOptions()
    {
        return options;
    }

    private void SetOptions(ContentAwareFillWatermarkOptions value)
    {
        options = value;
    }

    internal override ColorData2 CreateSource(ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        // Reserves progress for the three stage events raised below.
        ProgressHelper.AddToMax(progressInfo, 3);
        if (GetMatrixInfo() == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534690));
        }

        if (GetMatrixInfo().GetChannelCount() != 4)
        {
            throw new BadImageFormatException(StringTable.GetString(1522534678));
        }

        ColorData2 image;
        // Pixels of the tiles buffer that carry red form the hole to fill, and it must also have
        // four channels.
        ColorData2 mask = PathPixelHelper.CreateColoredBuffer(GetTiles(), Color.Red);
        if (mask == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534885));
        }

        if (mask.GetChannelCount() != 4)
        {
            throw new BadImageFormatException(StringTable.GetString(1522534890));
        }

        ProgressHelper.HasEvent(progressInfo, ProgressManagement.EventType.PreProcessing);
        RunLengthRegion workRegion;
        byte levels;
        ObjectTables pyramid;
        RunLengthRegion resultRegion;
        // Used only to tell whether the working region shrank, which decides whether to crop.
        RunLengthRegion fullRegion = RunLengthRegion.Create(0, 0, GetMatrixInfo().GetWidth(), GetMatrixInfo().GetHeight());
        levels = CalculateLevels(GetMatrixInfo(), mask, GetOptions().PatchSize);
        workRegion = FindWorkingRegion(GetMatrixInfo(), mask, levels);
        ColorData2 croppedMask;
        if (!workRegion.IsSameAs(fullRegion))
        {
            // Image and mask are cropped with the same region so that their pixels stay aligned.
            image = CropToRegion(GetMatrixInfo(), workRegion);
            croppedMask = CropToRegion(mask, workRegion);
            pyramid = CreatePyramid(image, croppedMask, levels, GetOptions().InterestArea, GetOptions().PatchSize);
        }
        else
        {
            image = GetMatrixInfo().Clone();
            pyramid = CreatePyramid(image, mask, levels, GetOptions().InterestArea, GetOptions().PatchSize);
        }

        ProgressHelper.HasEvent(progressInfo, ProgressManagement.EventType.Processing);
        image = Inpaint(pyramid, progressInfo);
        ProgressHelper.HasEvent(progressInfo, ProgressManagement.EventType.Finalization);
        // The inpainted image is taken whole and pasted at the working region's place in the
        // matrix image, leaving pixels outside it untouched.
        resultRegion = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
        ColorData2 result = ImageFilters2.ExtractRegion(ColorSpaceConverter.LabToRgb(image), resultRegion);
        ImageFilters2.PasteRegion(GetMatrixInfo(), workRegion, result, resultRegion);
        return GetMatrixInfo();
    }

    /// <summary>
    /// Counts pyramid levels so that at the coarsest level a patch covers at least 15% of the hole.
    /// Throws if the mask covers every pixel, because nothing is left to copy from, and returns 1
    /// for an empty mask.
    /// </summary>
    internal byte CalculateLevels(ColorData2 image, ColorData2 mask, byte patchSize)
    {
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534842));
        }

        if (mask == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534831));
        }

        if (patchSize < 2)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522534800));
        }

        int maskSize;
        RunLengthRegion maskRegion;
        byte levels;
        RunLengthRegion imageRegion = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
        maskRegion = ImageFilters2.GetMaskRegion(mask).Intersect(imageRegion);
        if (imageRegion.Subtract(maskRegion).IsEmpty())
        {
            throw new Exception(StringTable.GetString(1522534789));
        }

        if (maskRegion.IsEmpty())
        {
            return 1;
        }

        int patchArea = patchSize * patchSize;
        maskSize = maskRegion.GetCount();
        double ratio = (double)patchArea / maskSize;
        levels = 1;
        // Each level quarters the hole area. Example with patch 7 (area 49) and a 10000-pixel
        // hole: ratios 0.0049, 0.0196, 0.0784, then 0.314 with 156 pixels, so 4 levels. A hole
        // reduced to 0 gives an infinite ratio and ends the loop.
        while (ratio < 0.15)
        {
            levels++;
            maskSize /= 4;
            ratio = (double)patchArea / maskSize;
        }

        return levels;
    }

    /// <summary>
    /// Runs the pyramid levels in table order and returns the image of the last one. The match
    /// field is created at the first level and upscaled into each later one. Each level makes up to
    /// MaxPaintingAttempts passes of match refinement and pixel reconstruction.
    /// </summary>
    private ColorData2 Inpaint(ObjectTables pyramid, ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        ProgressHelper.AddToMax(progressInfo, pyramid.GetFirstTableCount() * GetOptions().MaxPaintingAttempts);
        ColorData2 image;
        ComplexBuffer2 field;
        byte level;
        LayerCache cache;
        RunLengthRegion searchRegion;
        int attempt;
        RunLengthRegion holeRegion, levelRegion;
        ComplexBuffer2 standardized;
        byte patchSize = GetOptions().PatchSize;
        // Reconstruction stops once fewer than 0.5% of hole pixels change noticeably in a pass.
        double threshold = 0.005;
        image = null;
        field = null;
        for (level = 0; level < pyramid.GetFirstTableCount(); level++)
        {
            image = pyramid.GetFirstItem(level);
            cache = pyramid.GetThirdItem(level);
            holeRegion = pyramid.GetSecondItem(level);
            levelRegion = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
            // The first level starts with a fresh field; later levels inherit the previous level's
            // matches through UpscaleField.
            field = field == null ? new ComplexBuffer2(image.GetWidth(), image.GetHeight(), image.GetWidth(), image.GetHeight(), patchSize) : UpscaleField(field, image, image, cache, null);
            for (attempt = 0; attempt < GetOptions().MaxPaintingAttempts; attempt++)
            {
                ProgressHelper.HasEvent(progressInfo, ProgressManagement.EventType.RelativeProgress);
                searchRegion = levelRegion;
                // On the very first pass the hole is excluded from the search region, so matches
                // can only point at known pixels.
                if (level == 0 && attempt == 0)
                {
                    searchRegion = levelRegion.Subtract(holeRegion);
                }

                // At later levels the first attempt reconstructs straight from the upscaled field,
                // without re-running the range builder.
                if (level == 0 || attempt > 0)
                {
                    GetRangeBuilder().Initialize(field, image, image, cache, searchRegion, GetOptions().PatchSize);
                    // Five propagation sweeps in alternating directions let good matches spread
                    // both ways across the field.
                    GetRangeBuilder().Propagate(field, image, image, cache, searchRegion, GetOptions().PatchSize, Direction3.Forward);
                    GetRangeBuilder().Propagate(field, image, image, cache, searchRegion, GetOptions().PatchSize, Direction3.Backward);
                    GetRangeBuilder().Propagate(field, image, image, cache, searchRegion, GetOptions().PatchSize, Direction3.Forward);
                    GetRangeBuilder().Propagate(field, image, image, cache, searchRegion, GetOptions().PatchSize, Direction3.Backward);
                    GetRangeBuilder().Propagate(field, image, image, cache, searchRegion, GetOptions().PatchSize, Direction3.Forward);
                }

                // Standardizing works on a copy, so the raw match distances stay in the field for
                // the next attempt.
                standardized = field.Clone();
                Standardize(standardized);
                if (ReconstructPixels(image, holeRegion, standardized) < threshold)
                {
                    break;
                }
            }
        }

        return image;
    }

    /// <summary>
    /// Standardizes the field's second component over the whole buffer.
    /// </summary>
    internal static void Standardize(ComplexBuffer2 buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534513));
        }

        RunLengthRegion region = RunLengthRegion.Create(0, 0, buffer.Width(), buffer.Height());
        Standardize(buffer, region);
    }

    /// <summary>
    /// Replaces the second value of each pair in the region with its absolute z-score. Example:
    /// values 1, 2 and 3 give mean 2, squared deviations 1, 0 and 1, and deviation sqrt(2 / 2) = 1,
    /// so the results are 1, 0 and 1.
    /// </summary>
    internal static void Standardize(ComplexBuffer2 buffer, RunLengthRegion region)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534522));
        }

        if (region == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522534511));
        }

        double[] values;
        double value;
        int i, j, k;
        int[] indices;
        double sum, squareSum;
        double[] data = buffer.ExposeData();
        values = new double[region.GetCount()];
        indices = new int[region.GetCount()];
        region.FillIndices(indices, buffer.Width(), false);
        sum = 0d;
        double item, mean;
        double[] squares;
        double square;
        int offset;
        // The data holds two doubles per element, and only the odd slot (the second value) is
        // collected here.
        for (i = 0; i < values.Length; i = checked(i + 1))
        {
            offset = checked(indices[i] * 2);
            item = data[checked(offset + 1)];
            values[i] = item;
            sum += item;
        }

        mean = sum / values.Length;
        squares = new double[values.Length];
        squareSum = 0d;
        for (j = 0; j < values.Length; j = checked(j + 1))
        {
            double difference = values[j] - mean;
            square = difference * difference;
            squares[j] = square;
            squareSum += square;
        }

        // Uses the sample deviation with n - 1 in the divisor.
        double deviation = Math.Sqrt(squareSum / checked(squares.Length - 1));
        for (k = 0; k < values.Length; k = checked(k + 1))
        {
            int position = checked(indices[k] * 2);
            value = values[k];
            value = (value - mean) / deviation;
            // Taking the absolute value makes below-mean and above-mean distances count the same
            // when ReconstructPixels turns them into weights.
            if (value < 0d)
            {
                value = -value;
            }

            data[checked(position + 1)] = value;
        }
    }

    /// <summary>
    /// Recomputes each hole pixel as a weighted average of the pixels that overlapping matched
    /// patches place at its position. The image is updated in place, and the method returns the
    /// fraction of hole pixels whose first three channels moved beyond the tolerance.
    /// </summary>
    private double ReconstructPixels(ColorData2 image, RunLengthRegion region, ComplexBuffer2 field)
    {
        byte channels;
        int pixelIndex;
        byte patchSize = GetOptions().PatchSize;
        double[] average;
        int i, sampleCount, row, column, channel, channelIndex;
        int[] indices;
        int halfPatch, fieldWidth, patchRow, patchColumn, imageWidth;
        double[] samples;
        int changedCount, sourceX, sourceY;
        double[] fieldData;
        int fieldIndex;
        double delta1, delta2, distance;
        double tolerance = 3e-05;
        indices = new int[region.GetCount()];
        region.FillIndices(indices, image.GetWidth(), false);
        // Offset from a patch's centre to its edge, for example 3 for patch size 7.
        halfPatch = (patchSize - 1) / 2;
        imageWidth = image.GetWidth();
        fieldWidth = field.Width();
        int fieldHeight = field.Height();
        int fieldDepth = field.Depth();
        int fieldStride = field.Stride();
        fieldData = field.ExposeData();
        channels = image.GetChannelCount();
        // Each sample holds one value per channel followed by its weight, with room for one sample
        // per patch position.
        samples = new double[patchSize * patchSize * (channels + 1)];
        // One weight per hole pixel, indexed in the same order as the indices.
        double[] weights = region.GetDistanceWeights(1.5, 1.3);
        average = new double[(int)channels];
        changedCount = 0;
        for (i = 0; i < indices.Length; i++)
        {
            pixelIndex = indices[i];
            int centerY = pixelIndex / imageWidth;
            int centerX = pixelIndex % imageWidth;
            sampleCount = 0;
            row = centerY - halfPatch;
            patchRow = 0;
            while (patchRow < patchSize)
            {
                column = centerX - halfPatch;
                patchColumn = 0;
                while (patchColumn < patchSize)
                {
                    // Walks every field entry whose patch covers the current pixel, skipping
                    // window positions that fall off the field.
                    if (0 <= column && column < fieldWidth && 0 <= row && row < fieldHeight)
                    {
                        fieldIndex = row * fieldWidth + column;
                        // The first value of a field entry is a flat pixel index of its match,
                        // split into x and y with the field width.
                        int matchIndex = (int)fieldData[fieldIndex * 2];
                        int matchX = matchIndex % fieldWidth;
                        int matchY = matchIndex / fieldWidth;
                        // Shifts back by the window offset to reach the pixel in the matched patch
                        // that corresponds to the centre. Example with half patch 3: a neighbour
                        // at window (0,0) matched to (20,30) gives the source (23,33).
                        sourceX = matchX - patchColumn + halfPatch;
                        sourceY = matchY - patchRow + halfPatch;
                        if (0 <= sourceX && sourceX < fieldDepth && 0 <= sourceY && sourceY < fieldStride)
                        {
                            int sourceIndex = sourceY * imageWidth + sourceX;
                            for (channel = 0; channel < channels; channel++)
                            {
                                samples[sampleCount * (channels + 1) + channel] = image.GetData()[sourceIndex * channels + channel];
                            }

                            // The base is below 1, so entries with a larger standardized distance
                            // get less weight, scaled further by the pixel's region weight.
                            samples[sampleCount * (channels + 1) + channels] = Math.Pow(0.3337397804916308, fieldData[fieldIndex * 2 + 1]) * weights[i];
                            sampleCount++;
                        }
                    }

                    patchColumn++;
                    column++;
                }

                patchRow++;
                row++;
            }

            ComputeWeightedAverage(samples, 0, sampleCount, channels, average, 0);
            // Change is measured on the first three channels only, as a squared distance scaled
            // down before comparing with the tolerance.
            double delta0 = average[0] - image.GetData()[pixelIndex * channels];
            delta1 = average[1] - image.GetData()[(pixelIndex * channels) + 1];
            delta2 = average[2] - image.GetData()[(pixelIndex * channels) + 2];
            distance = ((delta0 * delta0) + (delta1 * delta1) + (delta2 * delta2)) / 32668.1151;
            if (distance > tolerance)
            {
                changedCount++;
            }

            // The average is written back at once, so hole pixels handled later in the loop read
            // this pixel's updated values.
            for (channelIndex = 0; channelIndex < channels; channelIndex++)
            {
                image.GetData()[(pixelIndex * channels) + channelIndex] = average[channelIndex];
            }
        }

        // Fraction of hole pixels that changed, which Inpaint compares against its threshold.
        return (double)changedCount / indices.Length;
    }

    /// <summary>
    /// Averages count samples from start, each laid out as channel values followed by a weight, and
    /// writes channels values to result at resultIndex * channels.
    /// </summary>
    internal static void ComputeWeightedAverage(double[] samples, int start, int count, byte channels, double[] result, int resultIndex)
    {
        int channel, i, sample, k;
        double weightSum = 0d;
        int resultOffset, sampleOffset;
        double weight;
        int end = start + count;
        resultOffset = resultIndex * channels;
        for (i = 0; i < channels; i++)
        {
            result[resultOffset + i] = 0d;
        }

        for (sample = start; sample < end; sample++)
        {
            sampleOffset = sample * (channels + 1);
            weight = samples[sampleOffset + channels];
            weightSum += weight;
            for (channel = 0; channel < channels; channel++)
            {
                result[resultOffset + channel] += samples[sampleOffset + channel] * weight;
            }
        }

        for (k = 0; k < channels; k++)
        {
            // Normalizes by the total weight so that the weights need not sum to 1.
            result[resultOffset + k] /= weightSum;
        }
    }

    /// <summary>
    /// Configures the shared pyramid builder, then builds; the two calls must come in this order.
    /// </summary>
    private ObjectTables CreatePyramid(ColorData2 image, ColorData2 mask, byte levels, Rectangle interestArea, byte patchSize)
    {
        GetPyramidBuilder().SetInputs(image, mask, interestArea);
        return GetPyramidBuilder().BuildPyramid(levels, patchSize);
    }

    /// <summary>
    /// Shrinks both sides to the largest size, no bigger than the input, that is divisible by
    /// 2^(levels-1), keeping each side even. Example with width 102 and 4 levels: 102, 100 and 98
    /// fail, and 96 is returned.
    /// </summary>
    internal Pair<int, int> FindEvenSize(int width, int height, byte levels)
    {
        int evenWidth = width;
        int evenHeight = height;
        if (width % 2 != 0)
        {
            evenWidth--;
        }

        if (height % 2 != 0)
        {
            evenHeight--;
        }

        // Even sizes are stepped down by 2, so each candidate stays even.
        while (!IsDivisible(evenWidth, levels))
        {
            evenWidth -= 2;
        }

        while (!IsDivisible(evenHeight, levels))
        {
            evenHeight -= 2;
        }

        return new Pair<int, int>(evenWidth, evenHeight);
    }

    /// <summary>
    /// True when value halves evenly levels-1 times, that is when it is divisible by 2^(levels-1);
    /// with one level any value passes.
    /// </summary>
    private static bool IsDivisible(int value, byte levels)
    {
        bool divisible = true;
        for (int i = 0; i < levels - 1 && divisible; i++)
        {
            if (value % 2 != 0)
            {
                divisible = false;
            }

            value /= 2;
        }

        return divisible;
    }

    /// <summary>
    /// Returns the first x and y at which a box of the given size would extend past the right or
    /// bottom edge of the region bounds, or 0 when even 0 does. Example: bounds X 10, width 20
    /// (right edge 30) with box width 24 gives x = 7, since 7 + 24 = 31.
    /// </summary>
    internal Pair<int, int> FindPlacementRange(int width, int height, RunLengthRegion region)
    {
        int x = 0;
        int y = 0;
        while (x + width <= region.GetBounds().Width + region.GetBounds().X)
        {
            x++;
        }

        while (y + height <= region.GetBounds().Height + region.GetBounds().Y)
        {
            y++;
        }

        return new Pair<int, int>(x, y);
    }

    /// <summary>
    /// Tests a channel snapshot for MaskIndex in its green set.
    /// </summary>
    private sealed class MaskFilter
    {
        public int MaskIndex;

        public MaskFilter()
        {
        }

        internal bool Matches(ChannelSnapshot snapshot)
        {
            return snapshot.Green().Contains(MaskIndex);
        }
    }

    /// <summary>
    /// Copies the region into a new four-channel buffer of the region's bounding size, placed at
    /// the origin.
    /// </summary>
    private static ColorData2 CropToRegion(ColorData2 source, RunLengthRegion region)
    {
        ColorData2 target = new ColorData2(new double[region.GetBounds().Width * region.GetBounds().Height * 4], region.GetBounds().Width, region.GetBounds().Height, 4);
        {
            RunLengthRegion targetRegion = RunLengthRegion.Create(0, 0, region.GetBounds().Width, region.GetBounds().Height);
            return ColorData2.CopyRegion(target, targetRegion, source, region);
        }
    }

    /// <summary>
    /// Places an even, level-divisible box of nearly the image's size using the mask bounds, and
    /// CreateSource crops and pastes with this box.
    /// </summary>
    private RunLengthRegion FindWorkingRegion(ColorData2 image, ColorData2 mask, byte levels)
    {
        Pair<int, int> size = FindEvenSize(image.GetWidth(), image.GetHeight(), levels);
        RunLengthRegion maskRegion = ImageFilters2.GetMaskRegion(mask);
        Pair<int, int> placement = FindPlacementRange(size.GetFirst(), size.GetSecond(), maskRegion);
        return RunLengthRegion.Create(placement.GetFirst(), placement.GetSecond(), size.GetFirst(), size.GetSecond());
    }
}
