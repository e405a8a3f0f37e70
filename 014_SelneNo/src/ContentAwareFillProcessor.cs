internal sealed partial class ContentAwareFillProcessor : ByteMatrixBase
{
    private PyramidBuilder pyramidBuilder;
    private aro patchMatcher;
    private SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions options;

    /// <summary>
    /// Accepts only ContentAwareFillWatermarkOptions: any other options type, or null, gives null
    /// from the cast and throws. The options type is a reference type, so the clamping and
    /// defaulting below write into the caller's own object.
    /// </summary>
    internal ContentAwareFillProcessor(PixelBuffer5 image, byte[][] mask, SelneNo.Watermark.Options.WatermarkOptions watermarkOptions) : base(image, mask)
    {
        var fillOptions = (SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions)(watermarkOptions as SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions);
        this.SetOptions(fillOptions);
        if (this.GetOptions() == (SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions)null) { throw new System.Exception("Invalid outer paintParameters"); }
        // Attempts are clamped to 1..40; e.g. 0 becomes 1 and 55 becomes 40.
        this.GetOptions().MaxPaintingAttempts = System.Math.Max(1, System.Math.Min(40, this.GetOptions().MaxPaintingAttempts));
        // An unset (default) interest area becomes the whole image.
        if (this.GetOptions().InterestArea.Equals(default(SelneNo.Rectangle))) { this.GetOptions().InterestArea = new SelneNo.Rectangle(0, 0, image.GetWidth(), image.GetHeight()); }
        this.SetPyramidBuilder(new PyramidBuilder());
        this.SetPatchMatcher(new aro());
    }

    private PyramidBuilder GetPyramidBuilder()
    {
        var self = this;
        return self.pyramidBuilder;
    }

    private void SetPyramidBuilder(PyramidBuilder builder)
    {
        this.pyramidBuilder = builder;
    }

    private aro GetPatchMatcher()
    {
        var self = this;
        return self.patchMatcher;
    }

    private void SetPatchMatcher(aro matcher)
    {
        this.patchMatcher = matcher;
    }

    private SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions GetOptions()
    {
        var self = this;
        return self.options;
    }

    private void SetOptions(SelneNo.Watermark.Options.ContentAwareFillWatermarkOptions fillOptions)
    {
        this.options = fillOptions;
    }

    /// <summary>
    /// Fills the masked pixels. It derives a pyramid level count and a work region whose sides
    /// halve evenly across those levels, fills the pyramid level by level, and copies the result
    /// back into the layout, which is modified in place and returned.
    /// </summary>
    internal override PixelBuffer5 BuildLayout(SelneNo.ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        // Three steps are reserved here, matching the PreProcessing, Processing and Finalization
        // events raised below.
        ProgressTracker.TryExtendProgressRange(progressInfo, 3);
        if (this.GetLayout() == (PixelBuffer5)null) { throw new System.ArgumentNullException("image"); }
        if (this.GetLayout().GetChannels() != ((byte)4)) { throw new System.BadImageFormatException("Only RGB24 images are supported."); }
        // The mask rows are painted red into a 4-channel patch image; ComputePatchSize and
        // ComputeWorkRegion derive the mask region back from this patch.
        var patch = MaskUtilities.BuildColoredPixels(this.GetRows(), SelneNo.Color.Red);
        if (patch == null) { throw new System.ArgumentNullException("patch"); }
        if (patch.GetChannels() != ((byte)4)) { throw new System.BadImageFormatException("Only RGB24 patches are supported."); }
        ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.PreProcessing);
        var fullRegion = PixelRegion.Create(0, 0, this.GetLayout().GetWidth(), this.GetLayout().GetHeight());
        // Despite its name, ComputePatchSize returns the number of pyramid levels.
        var levelCount = this.ComputePatchSize(this.GetLayout(), patch, this.GetOptions().PatchSize);
        var workRegion = this.ComputeWorkRegion(this.GetLayout(), patch, levelCount);
        PixelBuffer5 working;
        LookupTables8 pyramid;
        // A work region smaller than the full image is cropped from both image and patch.
        // Otherwise the whole image is cloned, so the fill never writes into the layout before the
        // final copy-back.
        if (!workRegion.IsEqualTo(fullRegion))
        {
            working = ContentAwareFillProcessor.CropToRegion(this.GetLayout(), workRegion);
            var croppedPatch = ContentAwareFillProcessor.CropToRegion(patch, workRegion);
            pyramid = this.CreatePyramid(working, croppedPatch, levelCount, this.GetOptions().InterestArea, this.GetOptions().PatchSize);
        }
        else
        {
            working = this.GetLayout().Clone();
            pyramid = this.CreatePyramid(working, patch, levelCount, this.GetOptions().InterestArea, this.GetOptions().PatchSize);
        }
        ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.Processing);
        // The returned buffer is the last pyramid level, and it replaces the working image built
        // above.
        working = this.FillLevels(pyramid, progressInfo);
        ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.Finalization);
        var resultRegion = PixelRegion.Create(0, 0, working.GetWidth(), working.GetHeight());
        // The filled result goes through PelviliaToRgb and is copied back over the work region only, so
        // pixels outside it keep their values.
        var result = ImageFilters2.CreateSolidMask(ColorSpaceConverter.PelviliaToRgb(working), resultRegion);
        ImageFilters2.CopyRegion(this.GetLayout(), workRegion, result, resultRegion);
        // The same layout instance is returned; CopyRegion has overwritten its pixels inside the
        // work region.
        return this.GetLayout();
    }

    /// <summary>
    /// Requires a patch side of at least 2 and a mask that overlaps the source. Starting at one
    /// level, each extra level quarters the mask pixel count until the patch area is at least 0.15
    /// of it. E.g. patch size 7 (area 49) with 1000 mask pixels: ratio 0.049 moves to 2 levels and
    /// 250 pixels, ratio 0.196, so 2 is returned.
    /// </summary>
    internal byte ComputePatchSize(PixelBuffer5 source, PixelBuffer5 patch, byte patchSize)
    {
        if (source == (PixelBuffer5)null) { throw new System.ArgumentNullException("sourceBitmap"); }
        if (patch == (PixelBuffer5)null) { throw new System.ArgumentNullException("patch"); }
        if (patchSize < 2) { throw new System.ArgumentOutOfRangeException("patchSize"); }
        var sourceRegion = PixelRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
        var patchRegion = ImageFilters2.CreateMask(patch).Intersect(sourceRegion);
        if (sourceRegion.atul(patchRegion).IsEmpty()) { throw new System.Exception("The patch rect is outside the bitmap rect. Failed to calculate AutoOutBorderSize."); }
        // A mask with no pixels inside the source needs no downscaling, so one level is returned.
        if (patchRegion.IsEmpty()) { return 1; }
        var patchArea = patchSize * patchSize;
        int maskCount = patchRegion.Count();
        var ratio = ((double)(patchArea)) / ((double)(maskCount));
        byte levels = 1;
        // If integer division brings the count to 0, the ratio becomes infinity and the loop
        // stops.
        while (ratio < 0.15)
        {
            levels++;
            maskCount = maskCount / 4;
            ratio = ((double)(patchArea)) / ((double)(maskCount));
        }

        return levels;
    }

    /// <summary>
    /// Runs the fill from pyramid level 0 upward. The field in nearestField is created at the first
    /// level and afterwards passed to uxj together with each new level. Each level gets up to
    /// MaxPaintingAttempts rounds of matching, distance standardisation and pixel reconstruction.
    /// </summary>
    private PixelBuffer5 FillLevels(LookupTables8 pyramid, SelneNo.ProgressManagement.ProgressEventHandlerInfo progressInfo)
    {
        // One RelativeProgress event is raised per attempt, so levels × attempts steps are
        // reserved.
        ProgressTracker.TryExtendProgressRange(progressInfo, pyramid.GetPaletteCount() * this.GetOptions().MaxPaintingAttempts);
        ahd nearestField;
        PixelBuffer5 level = null;
        nearestField = null;
        var patchSize = this.GetOptions().PatchSize;
        // A round that changes fewer than 0.5% of the hole pixels ends that level early.
        var threshold = 0.005;
        for (byte levelIndex = 0; levelIndex < pyramid.GetPaletteCount(); levelIndex++)
        {
            level = pyramid.GetPalette(levelIndex);
            var chain = pyramid.GetBrush(levelIndex);
            var holeRegion = pyramid.GetLevel(levelIndex);
            var levelRegion = PixelRegion.Create(0, 0, level.GetWidth(), level.GetHeight());
            nearestField = nearestField == (ahd)null ? new ahd(level.GetWidth(), level.GetHeight(), level.GetWidth(), level.GetHeight(), patchSize) : this.uxj(nearestField, level, level, chain, null);
            for (int attempt = 0; attempt < this.GetOptions().MaxPaintingAttempts; attempt++)
            {
                ProgressTracker.TryRaiseProgressEvent(progressInfo, SelneNo.ProgressManagement.EventType.RelativeProgress);
                var searchRegion = levelRegion;
                // Only the very first round searches levelRegion.atul(holeRegion) instead of the
                // whole level.
                if (levelIndex == 0 && attempt == 0) { searchRegion = levelRegion.atul(holeRegion); }
                // At later levels the first round skips matching and reconstructs from the field
                // as uxj returned it. At every round of level 0, and from the second round on at
                // other levels, yyi runs once, followed by five yyj passes alternating Forward and
                // Backward.
                if (levelIndex == 0 || attempt > 0)
                {
                    this.GetPatchMatcher().yyi(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize);
                    this.GetPatchMatcher().yyj(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize, Direction2.Forward);
                    this.GetPatchMatcher().yyj(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize, Direction2.Backward);
                    this.GetPatchMatcher().yyj(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize, Direction2.Forward);
                    this.GetPatchMatcher().yyj(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize, Direction2.Backward);
                    this.GetPatchMatcher().yyj(nearestField, level, level, chain, searchRegion, this.GetOptions().PatchSize, Direction2.Forward);
                }

                var distances = nearestField.wjp();
                // StandardizeChannels rewrites the second value of each field pair, which
                // ReconstructPixels then uses to weight each match.
                ContentAwareFillProcessor.StandardizeChannels(distances);
                if (this.ReconstructPixels(level, holeRegion, distances) < threshold) { break; }
            }
        }

        // The last level processed is returned; with no pyramid levels this is null.
        return level;
    }

    /// <summary>
    /// Standardises over every cell of the field's wjm × wjn grid.
    /// </summary>
    internal static void StandardizeChannels(ahd image)
    {
        if (image == (ahd)null) { throw new System.ArgumentNullException("outputLabImage"); }
        var region = PixelRegion.Create(0, 0, image.wjm(), image.wjn());
        ContentAwareFillProcessor.StandardizeChannels(image, region);
    }

    /// <summary>
    /// The field holds two doubles per cell, and only the second of each pair changes: it becomes
    /// its absolute z-score, using the sample standard deviation (divisor n − 1). E.g. values 1, 2,
    /// 3 give mean 2, squared deviations 1, 0, 1, standard deviation sqrt(2/2) = 1, and results 1,
    /// 0, 1.
    /// </summary>
    internal static void StandardizeChannels(ahd image, PixelRegion region)
    {
        if (image == (ahd)null) { throw new System.ArgumentNullException("outputLabImage"); }
        if (region == (PixelRegion)null) { throw new System.ArgumentNullException("nnMask"); }
        var field = image.wjo();
        var values = new double[region.Count()];
        var indices = new int[region.Count()];
        region.FillLinearIndices(indices, image.wjm(), false);
        var sum = 0.0;
        for (int i = 0; i < values.Length; i++)
        {
            // checked makes an overflowing index throw instead of wrapping around.
            var offset = checked(indices[i] * 2);
            var value = field[offset + 1];
            values[i] = value;
            sum = sum + (double)(value);
        }

        var mean = sum / (double)values.Length;
        var squares = new double[values.Length];
        var squareSum = 0.0;
        for (int i = 0; i < values.Length; i++)
        {
            var deviation = values[i] - mean;
            var square = deviation * deviation;
            squares[i] = square;
            squareSum = squareSum + square;
        }

        var standardDeviation = System.Math.Sqrt(squareSum / checked(squares.Length - 1));
        for (int i = 0; i < values.Length; i++)
        {
            var offset = checked(indices[i] * 2);
            var value = values[i];
            value = (value - mean) / standardDeviation;
            if (value < 0.0) { value = -value; }
            field[offset + 1] = value;
        }
    }

    /// <summary>
    /// Rebuilds each hole pixel in place as a weighted mean of the source pixels that the matches
    /// of its window neighbours point to. Returns the fraction of hole pixels whose colour moved
    /// noticeably.
    /// </summary>
    private double ReconstructPixels(PixelBuffer5 image, PixelRegion holeRegion, ahd nearestField)
    {
        var patchSize = this.GetOptions().PatchSize;
        var indices = new int[holeRegion.Count()];
        holeRegion.FillLinearIndices(indices, image.GetWidth(), false);
        var channels = image.GetChannels();
        // Each sample takes channels + 1 doubles, the channel values followed by the sample's
        // weight; a window holds at most patchSize² samples.
        var samples = new double[patchSize * patchSize * ((byte)(channels + (byte)1))];
        var fieldWidth = nearestField.wjm();
        var fieldHeight = nearestField.wjn();
        var sourceWidth = nearestField.wjk();
        var sourceHeight = nearestField.wjl();
        var field = nearestField.wjo();
        var changedCount = 0;
        // E.g. patch size 7 gives radius 3, so the window spans offsets −3..+3 around the pixel.
        var radius = (patchSize - 1) / 2;
        var width = image.GetWidth();
        // One extra weight factor per hole pixel, indexed in the same order as indices.
        var weights = holeRegion.atuq(1.5, 1.3);
        var color = new double[channels];
        double totalError = 0.0;
        for (int i = 0; i < indices.Length; i++)
        {
            var index = indices[i];
            var row = index / width;
            var column = index % width;
            var sampleCount = 0;
            for (int offsetY = 0; offsetY < patchSize; offsetY++)
            {
                var y = row - radius + offsetY;
                for (int offsetX = 0; offsetX < patchSize; offsetX++)
                {
                    var x = column - radius + offsetX;
                    // Neighbours outside the field are skipped, so pixels near the border draw on
                    // fewer samples.
                    if (x < 0 || x >= fieldWidth || y < 0 || y >= fieldHeight) { continue; }
                    var fieldIndex = y * fieldWidth + x;
                    // The first value of each pair is a linear index of the matched position,
                    // split into x and y using the field width.
                    var match = (int)field[fieldIndex * 2];
                    var matchX = match % fieldWidth;
                    var matchY = match / fieldWidth;
                    // A neighbour at offset (offsetX − radius, offsetY − radius) from the pixel
                    // predicts the pixel at the opposite offset from its own match; e.g. radius 3,
                    // offset (0, 0) and match (20, 30) give source (23, 33).
                    var sourceX = matchX - offsetX + radius;
                    var sourceY = matchY - offsetY + radius;
                    if (sourceX < 0 || sourceX >= sourceWidth || sourceY < 0 || sourceY >= sourceHeight) { continue; }
                    var sourceIndex = sourceY * width + sourceX;
                    for (byte channel = 0; channel < channels; channel++) { samples[sampleCount * (channels + 1) + channel] = image.GetPixels()[sourceIndex * channels + channel]; }
                    // Because the base is below 1, the weight falls as the standardised distance
                    // grows; it is then scaled by the hole pixel's extra factor.
                    samples[sampleCount * (channels + 1) + channels] = System.Math.Pow(0.3337397804916308, field[fieldIndex * 2 + 1]) * weights[i];
                    sampleCount++;
                }
            }

            ContentAwareFillProcessor.AccumulateWeighted(samples, 0, sampleCount, channels, color, 0);
            var deltaFirst = color[0] - image.GetPixels()[index * channels];
            var deltaSecond = color[1] - image.GetPixels()[index * channels + 1];
            var deltaThird = color[2] - image.GetPixels()[index * channels + 2];
            // Only the first three channels enter the error, and a pixel counts as changed when
            // its error exceeds 3E-5.
            var error = (deltaFirst * deltaFirst + deltaSecond * deltaSecond + deltaThird * deltaThird) / 32668.1151;
            double errorThreshold = 3E-5;
            if (error > errorThreshold)
            {
                changedCount++;
                totalError = totalError + error;
            }

            // The colour is written back at once, so hole pixels later in indices can draw on
            // colours already rebuilt in this pass.
            for (byte channel = 0; channel < channels; channel++) { image.GetPixels()[index * channels + channel] = color[channel]; }
        }

        // E.g. 12 changed pixels out of 3000 give 0.004, which is below FillLevels' 0.005
        // threshold and ends the level.
        return (double)(changedCount) / (double)(indices.Length);
    }

    /// <summary>
    /// Writes the weighted mean of samples start..start+count−1 into result at resultIndex ×
    /// channels. E.g. with one channel, values 100 and 200 weighted 1 and 3 give (100 + 600) / 4 =
    /// 175.
    /// </summary>
    internal static void AccumulateWeighted(double[] samples, int start, int count, byte channels, double[] result, int resultIndex)
    {
        double weightSum = 0.0;
        var end = start + count;
        var resultOffset = resultIndex * channels;
        for (int channel = 0; channel < channels; channel++) { result[resultOffset + channel] = 0.0; }
        for (int sample = start; sample < end; sample++)
        {
            var sampleOffset = sample * (channels + 1);
            var weight = samples[sampleOffset + channels];
            weightSum = weightSum + weight;
            for (int channel = 0; channel < channels; channel++) { result[resultOffset + channel] = result[resultOffset + channel] + samples[sampleOffset + channel] * weight; }
        }

        for (int channel = 0; channel < channels; channel++) { result[resultOffset + channel] = result[resultOffset + channel] / weightSum; }
    }

    /// <summary>
    /// The builder instance is shared across calls, so its inputs must be set before BuildPyramid
    /// runs.
    /// </summary>
    private LookupTables8 CreatePyramid(PixelBuffer5 image, PixelBuffer5 patch, byte levelCount, SelneNo.Rectangle interestArea, byte patchSize)
    {
        var builder = this.GetPyramidBuilder();
        builder.SetInputs(image, patch, interestArea);
        return this.GetPyramidBuilder().BuildPyramid(levelCount, patchSize);
    }

    /// <summary>
    /// Shrinks each dimension to the largest even value not above it that can be halved levelCount
    /// − 1 times without a remainder. E.g. width 101 gives 100 for levelCount 3; for levelCount 4
    /// it gives 96, because 100 and 98 reach an odd value too early.
    /// </summary>
    internal Pair2<int, int> ComputeGridSize(int width, int height, byte levelCount)
    {
        var gridWidth = width;
        var gridHeight = height;
        if (gridWidth % 2 != 0) { gridWidth--; }
        if (gridHeight % 2 != 0) { gridHeight--; }
        bool widthFits = ContentAwareFillProcessor.IsDivisibleAcrossLevels(gridWidth, levelCount);
        while (!widthFits)
        {
            gridWidth = gridWidth - 2;
            widthFits = ContentAwareFillProcessor.IsDivisibleAcrossLevels(gridWidth, levelCount);
        }

        bool heightFits = ContentAwareFillProcessor.IsDivisibleAcrossLevels(gridHeight, levelCount);
        while (!heightFits)
        {
            gridHeight = gridHeight - 2;
            heightFits = ContentAwareFillProcessor.IsDivisibleAcrossLevels(gridHeight, levelCount);
        }

        return new Pair2<int, int>(gridWidth, gridHeight);
    }

    /// <summary>
    /// True when value is divisible by 2^(levelCount − 1); 0 always passes, which guarantees the
    /// shrinking loops above end.
    /// </summary>
    private static bool IsDivisibleAcrossLevels(int value, byte levelCount)
    {
        bool divisible = true;
        for (int level = 0; level < levelCount - 1 & divisible; level++)
        {
            if (value % 2 != 0) { divisible = false; }
            value = value / 2;
        }

        return divisible;
    }

    /// <summary>
    /// Each count comes out as right − gridWidth + 1 (or bottom − gridHeight + 1) when the mask's
    /// edge reaches the grid size, and 0 otherwise; e.g. right 100 and gridWidth 64 give 37.
    /// ComputeWorkRegion uses these counts as the work region's origin.
    /// </summary>
    internal Pair2<int, int> ComputeTileCounts(int gridWidth, int gridHeight, PixelRegion maskRegion)
    {
        var countX = 0;
        var countY = 0;
        var right = maskRegion.Bounds().Width + maskRegion.Bounds().X;
        var bottom = maskRegion.Bounds().Height + maskRegion.Bounds().Y;
        while (countX + gridWidth <= right) { countX++; }
        while (countY + gridHeight <= bottom) { countY++; }
        return new Pair2<int, int>(countX, countY);
    }

    /// <summary>
    /// Allocates a 4-channel buffer sized to the region's bounds and blits the source region into
    /// it.
    /// </summary>
    private static PixelBuffer5 CropToRegion(PixelBuffer5 source, PixelRegion region)
    {
        var pixels = new double[region.Bounds().Width * region.Bounds().Height * 4];
        PixelBuffer5 target = new PixelBuffer5(pixels, region.Bounds().Width, region.Bounds().Height, (byte)4);
        return PixelBuffer5.BlitRegion(target, PixelRegion.Create(0, 0, region.Bounds().Width, region.Bounds().Height), source, region);
    }

    /// <summary>
    /// The work region takes its size from ComputeGridSize and its origin from ComputeTileCounts,
    /// applied to the mask derived from the patch.
    /// </summary>
    private PixelRegion ComputeWorkRegion(PixelBuffer5 image, PixelBuffer5 patch, byte levelCount)
    {
        Pair2<int, int> gridSize = this.ComputeGridSize(image.GetWidth(), image.GetHeight(), levelCount);
        PixelRegion maskRegion = ImageFilters2.CreateMask(patch);
        Pair2<int, int> tileCounts = this.ComputeTileCounts(gridSize.First(), gridSize.__n39b138c8a2007343235ccab7(), maskRegion);
        return PixelRegion.Create(tileCounts.First(), tileCounts.__n39b138c8a2007343235ccab7(), gridSize.First(), gridSize.__n39b138c8a2007343235ccab7());
    }

    /// <summary>
    /// Predicate holder: IsTargetIncluded reports whether the collection returned by the geometry's
    /// wis contains expectedId.
    /// </summary>
    private sealed class TargetFilter
    {
        public int expectedId;

        internal bool IsTargetIncluded(ItemGeometry geometry)
        {
            var item = geometry;
            return item.wis().Contains(this.expectedId);
        }
    }
}
