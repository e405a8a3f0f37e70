/*
 * Shared line-by-line encoding loops for JPEG-LS style coding: each row is brought into a two-row
 * buffer, padded at its edges, then coded pixel by pixel from its left, above-left, above and
 * above-right neighbours. A pixel whose three quantized gradients are all zero goes to the
 * subclass's ProcessRun; any other gets a median-edge prediction passed to ReconstructSample.
 * ApplyPresets sets the thresholds, context models and run index every line relies on, so it
 * belongs before any Encode call. The single-component, interleaved and subsampled loops differ
 * mainly in how component rows are ordered.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Jpeg;

abstract internal class JpegLsCodecBase2
{
    /// <summary>
    /// Every encode method calls agpi with the images first, agpj before and agpk after each row,
    /// and agpl once at the end.
    /// </summary>
    protected readonly BitReaderBase Sink;
    /// <summary>
    /// Supplies KeyA, KeyB, KeyC and KeyE; KeyA and KeyC feed the default presets as maximum sample
    /// value and NEAR, and KeyC bounds the zero band in Quantize.
    /// </summary>
    private PathFactoryBase model;
    /// <summary>
    /// Kept between 0 and 31 by IncrementRunIndex and DecrementRunIndex, matching the 32 entries of
    /// ContextMap; it carries over from row to row.
    /// </summary>
    private int runIndex;
    /// <summary>
    /// currentOffset indexes the row above (source of Rb, Rc and Rd) and previousOffset the row
    /// being coded; both point one past the left padding sample.
    /// </summary>
    private int currentOffset;
    private int previousOffset;
    /// <summary>
    /// Quantize assumes threshold1 &lt;= threshold2 &lt;= threshold3 so its bands are ordered; the
    /// default presets keep this through their clamps.
    /// </summary>
    private int threshold1;
    private int threshold2;
    private int threshold3;
    protected readonly ImageContext FrameInfo;
    /// <summary>
    /// Area whose coded rows go to agpk; the non-region Encode methods reuse whatever an earlier
    /// region call stored here.
    /// </summary>
    private Rectangle region;
    /// <summary>
    /// Built only by InitializeQuantizationTable, for 8-bit models with default thresholds and KeyC
    /// 0; null otherwise.
    /// </summary>
    private sbyte[] quantizationTable = null;
    public JpegLsCodecBase2(PathFactoryBase model, ImageContext frameInfo, BitReaderBase sink)
    {
        this.Sink = sink;
        this.model = model;
        this.threshold1 = 0;
        this.threshold2 = 0;
        this.threshold3 = 0;
        this.runIndex = 0;
        this.quantizationTable = null;
        this.FrameInfo = frameInfo;
    }
    protected abstract int ReconstructSample(int context, int sample, int prediction);
    protected abstract int ProcessRun(int componentIndex, ByteBuffer3 line, int position);
    protected abstract int ProcessRun(byte[][] lines, int position);
    /// <summary>
    /// One entry per run index value 0 to 31.
    /// </summary>
    protected readonly int[] ContextMap = new int[] { 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
    /// <summary>
    /// 365 context models, all recreated by InitializeCoding with one initial value.
    /// </summary>
    protected readonly ContextModel[] Contexts = new ContextModel[365];
    /// <summary>
    /// Two coders, created with index 0 and 1 in InitializeCoding.
    /// </summary>
    protected readonly AdaptiveCoder[] ErrorStatistics = new AdaptiveCoder[2];

    protected PathFactoryBase GetModel()
    {
        return this.model;
    }

    protected int GetRunIndex()
    {
        return this.runIndex;
    }

    protected int GetCurrentOffset()
    {
        return this.currentOffset;
    }

    protected int GetPreviousOffset()
    {
        return this.previousOffset;
    }

    /// <summary>
    /// A reset value other than 0 or 64 forces QuantizedCodec with that reset; otherwise a non-zero
    /// point transform picks QuantizedCodec, and plain settings get BitFieldArithmetic, e.g.
    /// BitFieldArithmetic(8) for 8-bit data with no presets and point transform 0.
    /// </summary>
    public static PathFactoryBase CreateModel(ImageContext context)
    {
        JpegLsPresetCodingParameters presets = context.GetPresetParameters();
        int maxValue = (1 << context.GetBitDepth()) - 1;
        if (presets != null && presets.ResetValue != 0 && presets.ResetValue != 64)
        {
            return new QuantizedCodec(maxValue, context.GetPointTransform(), presets.ResetValue);
        }
        else if (context.GetPointTransform() != 0)
        {
            return new QuantizedCodec(maxValue, context.GetPointTransform());
        }
        return new BitFieldArithmetic(context.GetBitDepth());
    }

    /// <summary>
    /// Applies the preset coding parameters; the default ones are used when none are given.
    /// </summary>
    /// <param name="presets">
    /// The preset coding parameters.
    /// </param>
    public void ApplyPresets(JpegLsPresetCodingParameters presets)
    {
        // Defaults take KeyA as maximum sample value and KeyC as NEAR; KeyA 255 and KeyC 0 give
        // thresholds 3, 7, 21 and reset 64.
        if (presets == null)
        {
            presets = GetDefaultPresets(this.model.GetKeyA(), this.model.GetKeyC());
        }

        this.InitializeCoding(presets.Threshold1, presets.Threshold2, presets.Threshold3, presets.ResetValue);
    }

    /// <summary>
    /// Encodes single component image.
    /// </summary>
    /// <param name="image">
    /// Component (color plane) to encode.
    /// </param>
    public void EncodeComponent(int componentIndex, IBlockCoder image)
    {
        // agpi receives the images before any row is coded; the region overloads differ only in
        // storing the region first.
        this.Sink.agpi(new IBlockCoder[] { image });
        this.EncodeComponentLines(componentIndex);
    }

    /// <summary>
    /// Encodes multi-component images.
    /// </summary>
    /// <param name="images">
    /// A collection of component images (color planes).
    /// </param>
    public void EncodeSubsampled(IBlockCoder[] images)
    {
        this.Sink.agpi(images);
        this.EncodeSubsampledLines();
    }

    /// <summary>
    /// Encodes multi-component images in interleaved fashion.
    /// </summary>
    /// <param name="images">
    /// A collection of component images (color planes).
    /// </param>
    public void EncodeInterleaved(IBlockCoder[] images)
    {
        this.Sink.agpi(images);
        this.EncodeInterleavedLines();
    }

    /// <summary>
    /// Encodes part of the single component image.
    /// </summary>
    /// <param name="image">
    /// A component (color plane) to encode.
    /// </param>
    /// <param name="region">
    /// Region of the interest.
    /// </param>
    public void EncodeComponentRegion(int componentIndex, IBlockCoder image, Rectangle region)
    {
        this.region = region;
        this.Sink.agpi(new IBlockCoder[] { image });
        this.EncodeComponentLines(componentIndex);
    }

    /// <summary>
    /// Encodes part of the multi-component image.
    /// </summary>
    /// <param name="images">
    /// A collection of component images (color planes).
    /// </param>
    /// <param name="region">
    /// Region of the interest.
    /// </param>
    public void EncodeSubsampledRegion(IBlockCoder[] images, Rectangle region)
    {
        this.region = region;
        this.Sink.agpi(images);
        this.EncodeSubsampledLines();
    }

    /// <summary>
    /// Encodes part of the multi-component image in interleaved fashion.
    /// </summary>
    /// <param name="images">
    /// A collection of component images (color planes).
    /// </param>
    /// <param name="region">
    /// Region of the interest.
    /// </param>
    public void EncodeInterleavedRegion(IBlockCoder[] images, Rectangle region)
    {
        this.region = region;
        this.Sink.agpi(images);
        this.EncodeInterleavedLines();
    }

    /// <summary>
    /// Codes one component at its own subsampled width and height, with the frame region scaled by
    /// this component's sampling factors.
    /// </summary>
    public void EncodeComponentLines(int componentIndex)
    {
        ImageContext frame = this.FrameInfo;
        int stride;
        ByteBuffer3 line = this.CreateLineBuffer(componentIndex, out stride);
        {
            int width;
            int savedRunIndex = 0;
            var info = frame;
            var area = this.region;
            // Origins scale by floor division, sizes round up: X 5 and width 7 with factor 1 of
            // maximum 2 give X 2 and width ceil(7/2) = 4.
            Rectangle componentRegion = new Rectangle
            {
                X = (area.X * info.GetHorizontalFactors()[componentIndex]) / info.GetMaxHorizontalFactor(),
                Y = (area.Y * info.GetVerticalFactors()[componentIndex]) / info.GetMaxVerticalFactor(),
                Width = MathHelper.CeilDivide(area.Width * info.GetHorizontalFactors()[componentIndex], info.GetMaxHorizontalFactor()),
                Height = MathHelper.CeilDivide(area.Height * info.GetVerticalFactors()[componentIndex], info.GetMaxVerticalFactor())
            };
            width = info.GetComponentWidths()[componentIndex];
            int height = info.GetComponentHeights()[componentIndex];
            int y;
            for (y = 0; y < height; ++y)
            {
                // The buffer halves swap roles each row: on even rows new samples go into the
                // second half and the first half is the row above; odd rows reverse this.
                if ((y & 1) == 1)
                {
                    this.currentOffset = 1 + stride;
                    this.previousOffset = 1;
                }
                else
                {
                    this.currentOffset = 1;
                    this.previousOffset = 1 + stride;
                }


                this.Sink.agpj(0, line.GetBuffer(), this.previousOffset, width, stride);
                // runIndex carries across rows through savedRunIndex.
                this.runIndex = savedRunIndex;

                // Pads the right end of the row above with its last sample, so Rd exists at the
                // last position.
                line[this.currentOffset + width] = line[this.currentOffset + width - 1];
                // Pads the left of the coding row with the first sample above, so at position 0 Ra
                // equals Rb.
                line[this.previousOffset - 1] = line[this.currentOffset];

                this.EncodeLine(componentIndex, line);

                savedRunIndex = this.runIndex;
                // Only rows inside the scaled region go to agpk, starting at the region's column
                // in the coded row.
                if ((componentRegion.Y <= y) && (y < (componentRegion.Y + componentRegion.Height)))
                {
                    this.Sink.agpk(0, line.GetBuffer(), this.previousOffset + componentRegion.X, componentRegion.Width, stride);
                }

                this.currentOffset += stride;
                this.previousOffset += stride;
            }
        }

        this.Sink.agpl();
    }

    /// <summary>
    /// Codes all components at full frame width, one position across every component at a time; the
    /// region is used unscaled.
    /// </summary>
    public void EncodeInterleavedLines()
    {
        int stride;
        int y;
        int component;
        byte[] line;

        int componentCount = this.FrameInfo.GetComponentCount();
        int width = this.FrameInfo.GetWidth();
        byte[][] lines;
        int index;
        int savedRunIndex;

        int lineCount = this.FrameInfo.GetHeight();
        stride = width + 2;

        lines = new byte[componentCount][];
        for (index = 0; index < componentCount; ++index)
        {
            // Each component gets its own two-row buffer of width + 2 bytes per row.
            lines[index] = new byte[2 * stride];
        }

        savedRunIndex = 0;
        for (y = 0; y < lineCount; ++y)
        {
            if ((y & 1) == 1)
            {
                this.currentOffset = 1 + stride;
                this.previousOffset = 1;
            }
            else
            {
                this.currentOffset = 1;
                this.previousOffset = 1 + stride;
            }

            for (component = 0; component < componentCount; ++component)
            {
                line = lines[component];
                this.Sink.agpj(component, line, this.previousOffset, width, stride);

                line[this.currentOffset + width] = line[this.currentOffset + width - 1];
                line[this.previousOffset - 1] = line[this.currentOffset];
            }

            // One run index serves all components here, carried from row to row.
            this.runIndex = savedRunIndex;
            this.EncodeLine(lines);
            savedRunIndex = this.runIndex;

            if ((this.region.Y <= y) && (y < (this.region.Y + this.region.Height)))
            {
                for (int target = 0; target < componentCount; ++target)
                {
                    this.Sink.agpk(target, lines[target], this.previousOffset + this.region.X, this.region.Width, stride);
                }
            }

            this.currentOffset += stride;
            this.previousOffset += stride;
        }

        this.Sink.agpl();
    }

    /// <summary>
    /// Codes components in rounds: each pass gives a component up to its vertical sampling factor
    /// of rows, ending when the rows coded reach the sum of all heights. With factors 2 and 1 and
    /// heights 4 and 2, the order is component 0 rows 0-1, component 1 row 0, component 0 rows 2-3,
    /// component 1 row 1.
    /// </summary>
    public void EncodeSubsampledLines()
    {
        int component;
        int index;
        int stride;
        int componentCount = this.FrameInfo.GetComponentCount();
        byte[] line;
        Rectangle[] regions;
        int[] currentOffsets;
        int[] previousOffsets;
        int y;
        int totalLines;
        int processedLines;

        var runIndices = new int[componentCount];
        var lines = new byte[componentCount][];
        var rowIndices = new int[componentCount];

        currentOffsets = new int[componentCount];
        previousOffsets = new int[componentCount];
        regions = new Rectangle[componentCount];
        totalLines = 0;
        for (index = 0; index < componentCount; ++index)
        {
            stride = this.FrameInfo.GetComponentWidths()[index] + 2;
            lines[index] = new byte[2 * stride];
            regions[index].X = (this.region.X * this.FrameInfo.GetHorizontalFactors()[index]) / this.FrameInfo.GetMaxHorizontalFactor();
            regions[index].Y = (this.region.Y * this.FrameInfo.GetVerticalFactors()[index]) / this.FrameInfo.GetMaxVerticalFactor();
            regions[index].Width = MathHelper.CeilDivide(this.region.Width * this.FrameInfo.GetHorizontalFactors()[index], this.FrameInfo.GetMaxHorizontalFactor());
            regions[index].Height = MathHelper.CeilDivide(this.region.Height * this.FrameInfo.GetVerticalFactors()[index], this.FrameInfo.GetMaxVerticalFactor());
            totalLines += this.FrameInfo.GetComponentHeights()[index];
        }

        processedLines = 0;
        while (processedLines < totalLines)
        {
            for (component = 0; component < this.FrameInfo.GetComponentCount(); ++component)
            {
                y = rowIndices[component];
                int width = this.FrameInfo.GetComponentWidths()[component];
                // A finished component is skipped while the others continue.
                if (y >= this.FrameInfo.GetComponentHeights()[component])
                {
                    continue;
                }

                Rectangle componentRegion = regions[component];

                for (int repeat = 0; repeat < this.FrameInfo.GetVerticalFactors()[component] && y < this.FrameInfo.GetComponentHeights()[component]; ++repeat)
                {
                    stride = width + 2;

                    if ((y & 1) == 1)
                    {
                        currentOffsets[component] = 1 + stride;
                        previousOffsets[component] = 1;
                    }
                    else
                    {
                        currentOffsets[component] = 1;
                        previousOffsets[component] = 1 + stride;
                    }

                    // runIndex and the offsets are shared fields, so this component's copies are
                    // loaded before coding and its run index stored back after, keeping each
                    // component's run state apart.
                    this.runIndex = runIndices[component];
                    this.currentOffset = currentOffsets[component];
                    this.previousOffset = previousOffsets[component];
                    line = lines[component];
                    this.Sink.agpj(component, line, this.previousOffset, width, stride);

                    line[this.currentOffset + width] = line[this.currentOffset + width - 1];
                    line[this.previousOffset - 1] = line[this.currentOffset];

                    this.EncodeLine(component, new ByteBuffer3(line));

                    runIndices[component] = this.runIndex;
                    currentOffsets[component] += stride;
                    previousOffsets[component] += stride;

                    if ((componentRegion.Y <= y) && (y < (componentRegion.Y + componentRegion.Height)))
                    {
                        this.Sink.agpk(component, line, this.previousOffset + componentRegion.X, componentRegion.Width, stride);
                    }

                    ++y;
                    ++processedLines;
                }

                rowIndices[component] = y;
            }
        }

        this.Sink.agpl();
    }

    /// <summary>
    /// Folds a signed error into a non-negative code: the shift gives 0 or -1 for values well
    /// inside int range, so e &gt;= 0 becomes 2e and e &lt; 0 becomes -2e - 1; 3 gives 6 and -3
    /// gives -6 XOR -1 = 5.
    /// </summary>
    protected static int MapErrorSign(int value)
    {
        return (value >> 30) ^ (2 * value);
    }

    /// <summary>
    /// Sign 0 returns the value unchanged; sign -1 negates it, as (-1 ^ 5) + 1 = -6 + 1 = -5.
    /// </summary>
    protected static int ApplySign(int value, int sign)
    {
        return (sign ^ value) - sign;
    }

    protected void IncrementRunIndex()
    {
        if (this.runIndex < 31)
        {
            ++this.runIndex;
        }
    }

    protected void DecrementRunIndex()
    {
        if (this.runIndex > 0)
        {
            --this.runIndex;
        }
    }

    /// <summary>
    /// Combines three gradients in -4..4 into -364..364; the result is 0 only when all three are 0,
    /// which triggers run mode. (1, 0, -2) gives (9 + 0) * 9 - 2 = 79.
    /// </summary>
    private static int ComputeContext(int q1, int q2, int q3)
    {
        return (((q1 * 9) + q2) * 9) + q3;
    }

    /// <summary>
    /// Returns above, left or the gradient left + above - aboveLeft; sign ^ d is negative exactly
    /// when d's sign bit differs from the mask's, so each test checks whether a difference runs
    /// against above - left.
    /// </summary>
    private static int PredictMed(int left, int above, int aboveLeft)
    {
        var sign = SignBits.GetSignMask(above - left);
        if (((sign ^ (aboveLeft - left)) < 0))
        {
            return above;
        }
        if ((sign ^ (above - aboveLeft)) < 0)
        {
            return left;
        }
        return left + above - aboveLeft;
    }

    /// <summary>
    /// Gets the default values for preset coding parameters.
    /// </summary>
    /// <param name="maxValue">Maximum possible value for any sample in the scan.</param>
    /// <param name="near">NEAR parameter for the scan.</param>
    private static JpegLsPresetCodingParameters GetDefaultPresets(int maxValue, int near)
    {
        var presets = new JpegLsPresetCodingParameters();

        // For 8-bit data factor is (255 + 128) / 256 = 1; maximum values above 4095 count as 4095.
        var factor = (Math.Min(maxValue, 4095) + 128) / 256;   // BASIC_T1 
        // Each threshold's lower bound is the previous one, so they never decrease; maxValue 255
        // and near 0 give 3, 7 and 21.
        presets.Threshold1 = Clamp(factor + 2 + (3 * near), near + 1, maxValue);
        presets.Threshold2 = Clamp((factor * 4) + 3 + (5 * near), presets.Threshold1, maxValue);
        presets.Threshold3 = Clamp((factor * 17) + 4 + (7 * near), presets.Threshold2, maxValue);
        presets.MaximumSampleValue = maxValue;
        presets.ResetValue = 64; //BASIC_RESET

        return presets;
    }

    /// <summary>
    /// Out-of-range values give the lower bound, so Clamp(300, 4, 255) is 4.
    /// </summary>
    private static int Clamp(int value, int minimum, int maximum)
    {
        return (value > maximum) || (value < minimum) ? minimum : value;
    }

    /// <summary>
    /// ProcessRun must return how many positions it covered; the loop adds that count, so zero
    /// would stop progress.
    /// </summary>
    private void EncodeLine(int componentIndex, ByteBuffer3 line)
    {
        int position = 0;

        while (position < this.FrameInfo.GetComponentWidths()[componentIndex])
        {
            // Ra is the left sample in the coding row; Rc, Rb and Rd are above-left, above and
            // above-right; the gradients are Rd - Rb, Rb - Rc and Rc - Ra.
            int ra = line[this.previousOffset + position - 1];   //        Ra        Rb Rc Rd
            int rc = line[this.currentOffset + position - 1];
            int rb = line[this.currentOffset + position];
            int rd = line[this.currentOffset + position + 1];

            int context = ComputeContext(
                this.Quantize(rd - rb),
                this.Quantize(rb - rc),
                this.Quantize(rc - ra));

            // Run regular coding
            if (context == 0)
            {
                position += this.ProcessRun(componentIndex, line, position);
                continue;
            }
            int sample = line[this.previousOffset + position];
            int prediction = PredictMed(ra, rb, rc);
            int reconstructed = this.ReconstructSample(context, sample, prediction);

            // The reconstructed value replaces the input so later positions and the next row
            // predict from it.
            line[this.previousOffset + position] = reconstructed;
            ++position;
        }
    }

    /// <summary>
    /// A position goes to run mode only when every component's context is zero; otherwise each
    /// component is coded with its own context and prediction.
    /// </summary>
    private void EncodeLine(byte[][] lines)
    {
        int component;
        int position;
        int target;
        byte[] line;
        byte[] rc;
        byte[] rb;
        var ra = new byte[this.FrameInfo.GetComponentCount()];
        rc = new byte[this.FrameInfo.GetComponentCount()];
        rb = new byte[this.FrameInfo.GetComponentCount()];
        var contexts = new int[this.FrameInfo.GetComponentCount()];

        position = 0;

        while (position < this.FrameInfo.GetWidth())
        {
            bool allZero = true;
            for (component = 0; component < this.FrameInfo.GetComponentCount(); ++component)
            {
                line = lines[component];
                ra[component] = line[this.previousOffset + position - 1];//        Ra        Rb Rc Rd
                rc[component] = line[this.currentOffset + position - 1];
                rb[component] = line[this.currentOffset + position];
                var rd = line[this.currentOffset + position + 1];

                contexts[component] = ComputeContext(
                    this.Quantize(rd - rb[component]),
                    this.Quantize(rb[component] - rc[component]),
                    this.Quantize(rc[component] - ra[component]));

                if (contexts[component] != 0)
                {
                    allZero = false;
                }
            }

            // Run regular coding
            if (allZero)
            {
                position += this.ProcessRun(lines, position);
                continue;
            }

            for (target = 0; target < this.FrameInfo.GetComponentCount(); ++target)
            {
                byte[] targetLine = lines[target];
                byte sample = targetLine[this.previousOffset + position];

                var reconstructed = (byte)this.ReconstructSample(contexts[target], sample, PredictMed(ra[target], rb[target], rc[target]));

                targetLine[this.previousOffset + position] = reconstructed;
            }

            ++position;
        }
    }

    private void InitializeCoding(
        int t1,
        int t2,
        int t3,
        int resetValue)
    {
        this.threshold1 = t1;
        this.threshold2 = t2;
        this.threshold3 = t3;
        // Thresholds are stored first because the table is filled by Quantize, which reads them.
        this.InitializeQuantizationTable();

        // (KeyB + 32) / 64 but never below 2: KeyB 256 gives 4, KeyB 32 gives 2.
        var initialValue = Math.Max(2, (this.model.GetKeyB() + 32) / 64);
        for (uint index = 0; index < this.Contexts.Length; ++index)
        {
            this.Contexts[index] = new ContextModel(initialValue);
        }

        this.ErrorStatistics[0] = new AdaptiveCoder(Math.Max(2, (this.model.GetKeyB() + 32) / 64), 0, resetValue);
        this.ErrorStatistics[1] = new AdaptiveCoder(Math.Max(2, (this.model.GetKeyB() + 32) / 64), 1, resetValue);

        // Each coding setup restarts with run index 0.
        this.runIndex = 0;
    }

    private void InitializeQuantizationTable()
    {
        // Requires KeyC 0 and KeyA equal to 2^KeyE - 1, then default thresholds and KeyE 8.
        if ((this.model.GetKeyC() == 0) &&
            ((this.model.GetKeyA() == (1 << this.model.GetKeyE()) - 1)
        ))
        {
            var defaults = GetDefaultPresets(this.model.GetKeyA(), this.model.GetKeyC());
            bool isDefault = defaults.Threshold1 == this.threshold1 && defaults.Threshold2 == this.threshold2 && defaults.Threshold3 == this.threshold3;
            if (isDefault && this.model.GetKeyE() == 8)
            {
                this.quantizationTable = this.CreateQuantizationTable(8);
            }
        }
    }

    /// <summary>
    /// Values within ±KeyC give 0 and each threshold opens the next band; with thresholds 3, 7, 21
    /// and KeyC 0, differences 2, 5 and -25 give 1, 2 and -4.
    /// </summary>
    private sbyte Quantize(int difference)
    {
        if (difference <= -this.threshold3)
        {
            return -4;
        }
        else if (difference <= -this.threshold2)
        {
            return -3;
        }
        else if (difference <= -this.threshold1)
        {
            return -2;
        }
        else if (difference < -this.model.GetKeyC())
        {
            return -1;
        }
        else if (difference <= this.model.GetKeyC())
        {
            return 0;
        }
        else if (difference < this.threshold1)
        {
            return 1;
        }
        else if (difference < this.threshold2)
        {
            return 2;
        }
        else if (difference < this.threshold3)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }

    private sbyte[] CreateQuantizationTable(int bitDepth)
    {
        // For bit depth 8 range is 256, so 512 entries hold difference d at 256 + d for d from
        // -256 to 255.
        var range = GetDefaultPresets((1 << bitDepth) - 1, 0).MaximumSampleValue + 1;
        var table = new sbyte[2 * range];
        for (int difference = -range; difference < range; ++difference)
        {
            table[range + difference] = this.Quantize(difference);
        }

        return table;
    }

    /// <summary>
    /// Two rows of stride width + 2, times info.GetStride(); up to 8 bits uses ByteBuffer3, up to
    /// 16 bits UInt16Buffer, and deeper samples throw.
    /// </summary>
    private ByteBuffer3 CreateLineBuffer(int componentIndex, out int stride)
    {
        var info = this.FrameInfo;
        stride = info.GetComponentWidths()[componentIndex] + 2;
        int size = (stride * 2) * info.GetStride();

        ByteBuffer3 buffer;

        if (info.GetBitDepth() <= 8)
        {
            buffer = new ByteBuffer3(size);
        }
        else if (info.GetBitDepth() <= 16)
        {
            buffer = new UInt16Buffer(size);
        }
        else
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522695808));
        }

        return buffer;
    }
}
