/*
 * Holds one tile's per-strip sample buffers and runs them through a JPEG 2000 style encoding
 * pipeline. Initialize builds a single ColorTransformState in Planes with one LayerRecord per
 * strip. SearchRate fills those records with the strip samples, as integers or floats, but only
 * when ComputeCost matches the expected byte size. While Width is zero, Encode level-shifts the
 * samples, applies a component transform, quantizes, encodes the code blocks and assigns coding
 * passes to quality layers. It then writes the result through CodeBlockEncoder.EncodeBlock. The
 * expected order is Create, Initialize, SearchRate, Encode. Quantization across all instances is
 * serialized on the static SyncRoot.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the state of a tile being encoded and drives its quality layer allocation.
/// </summary>
internal sealed partial class CodecContext
{
    #region Private fields

    /// <summary>
    /// The shared lock object.
    /// </summary>
    private static readonly object SyncRoot = new object();

    #endregion

    #region Properties

    /// <summary>
    /// Set by Initialize from the document header's precision and passed unchanged to packet
    /// encoding in AllocateRates.
    /// </summary>
    public int Precision { get; set; }

    public uint Quality { get; set; }

    public uint Width { get; set; }

    public uint Height { get; set; }

    /// <summary>
    /// Passed unchanged to packet encoding in AllocateRates.
    /// </summary>
    public int Depth { get; set; }

    /// <summary>
    /// After Initialize this holds exactly one ColorTransformState, and every method here reads
    /// only item 0.
    /// </summary>
    public ResourceList Planes { get; set; }

    /// <summary>
    /// Strip i of this layout pairs with LayerRecord i: its bit depth sizes samples and errors, and
    /// its samples feed SearchRate.
    /// </summary>
    public TiffImageState SegmentInfo { get; set; }

    /// <summary>
    /// The entries of this document are indexed by Flags in Encode and by the caller's index in
    /// SearchRate.
    /// </summary>
    public DocumentInfo ImageStream { get; set; }

    /// <summary>
    /// The entry picked in Encode. Its Mode selects the transform, its Palettes give each strip's
    /// component kind, Channels is the layer count, and Samples and Weights hold the per-layer rate
    /// and quality targets.
    /// </summary>
    public ImageState ImageInfo { get; set; }

    /// <summary>
    /// Used both as the index of ImageInfo among the document entries and as an argument to packet
    /// encoding.
    /// </summary>
    public uint Flags { get; set; }

    public bool IsEnabled { get; set; }

    #endregion

    #region Public methods

    /// <summary>
    /// Creates a new context.
    /// </summary>
    /// <param name="enabled">Whether the context is enabled.</param>
    /// <returns>The new context.</returns>
    public static CodecContext Create(bool enabled)
    {
        // Planes starts empty, so Initialize must run before any method that reads Planes item 0.
        CodecContext context = new CodecContext();
        context.IsEnabled = enabled;
        context.Planes = new ResourceList();
        return context;
    }

    /// <summary>
    /// Initializes the context with the strip layout and the document.
    /// </summary>
    public static void Initialize(CodecContext context, TiffImageState strips, DocumentInfo document)
    {
        context.SegmentInfo = strips;
        context.ImageStream = document;
        // A single plane is created; item 0 then receives one LayerRecord per strip.
        context.Planes.SetItems(new ColorTransformState[1]);
        for (int i = 0; i < context.Planes.GetItems().Length; i++)
        {
            context.Planes.GetItems()[i] = new ColorTransformState();
        }

        context.Planes.GetItems()[0].Segments = new LayerRecord[(long)strips.GetStripCount()];
        for (int k = 0; k < (long)(ulong)strips.GetStripCount(); k++)
        {
            context.Planes.GetItems()[0].Segments[k] = new LayerRecord();
        }

        // The strip count stored here is the segment loop bound for AllocateRates, AssignLayer,
        // Quantize and ShiftDcLevel.
        context.Planes.GetItems()[0].Flags = strips.GetStripCount();
        context.Precision = document.GetHeader().GetPrecision();
    }

    /// <summary>
    /// Computes the number of bytes needed by the samples of all strips.
    /// </summary>
    public static uint ComputeCost(CodecContext context)
    {
        // Sums, over the strips, the bytes per sample times the record's area (Depth − Columns) ×
        // (Layers − Rows). Bytes per sample is the bit depth rounded up to whole bytes. For
        // example, bit depth 12 gives 1 plus a remainder of 4, so 2 bytes, and a 100 × 50 area
        // then costs 10000.
        LayerRecord[] records = context.Planes.GetItems()[0].Segments;
        BlockInfo2[] strips = context.SegmentInfo.GetStrips();
        uint total = 0u;
        int count = (int)context.SegmentInfo.GetStripCount();
        for (int i = 0; i < count; i++)
        {
            uint bytes = strips[i].GetBitDepth() >> 3;
            uint rest = strips[i].GetBitDepth() & 7u;
            if (rest > 0u)
            {
                bytes++;
            }

            // Three-byte samples are counted as four. For example, bit depth 20 gives 2 + 1 = 3
            // bytes, which becomes 4.
            if (bytes == 3u)
            {
                bytes = 4u;
            }

            total += bytes * (uint)((records[i].GetDepth() - records[i].GetColumns()) * (records[i].GetLayers() - records[i].GetRows()));
        }

        return total;
    }

    /// <summary>
    /// Copies the strip samples into the layer records when the expected size matches.
    /// </summary>
    public static void SearchRate(CodecContext context, int index, uint expectedCost)
    {
        // A size mismatch returns before any copy, leaving the records as they were.
        uint cost = ComputeCost(context);
        if (cost != expectedCost)
        {
            return;
        }

        // This reads the entry at the given index rather than ImageInfo, which Encode sets only
        // later; its Palettes give each strip's component kind.
        ImageState entry = context.ImageStream.GetEntries()[index];
        ArithmeticDecoderState[] components = entry.Palettes;
        LayerRecord[] records = context.Planes.GetItems()[0].Segments;
        BlockInfo2[] strips = context.SegmentInfo.GetStrips();
        int count = (int)context.SegmentInfo.GetStripCount();
        for (int i = 0; i < count; i++)
        {
            // Kind 1 stores samples as integer indices. Every other kind converts them to float
            // weights.
            if (components[i].GetKind() == 1u)
            {
                ArrayHelper2.CopyList<int>(strips[i].GetSamples(), records[i].GetIndices(), strips[i].GetSamples().Count);
            }
            else
            {
                IList<int> samples = strips[i].GetSamples().GetValues();
                IList<float> weights = records[i].GetWeights();
                // The typed-array path walks sampleArray.Length elements. The IList fallback walks
                // samples.Count elements.
                int[] sampleArray = samples as int[];
                float[] weightArray = weights as float[];
                if (sampleArray != null && weightArray != null)
                {
                    for (int k = 0; k < sampleArray.Length; k++)
                    {
                        weightArray[k] = sampleArray[k];
                    }
                }
                else
                {
                    for (int k = 0; k < samples.Count; k++)
                    {
                        weights[k] = (float)samples[k];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Encodes the tile into the output.
    /// </summary>
    public static void Encode(CodecContext context, uint flags, IList<byte> output, ref uint offset, uint maxLength, RasterizerSettings settings, BlockKind kind)
    {
        // The steps run in a fixed order: the level shift before the colour transform, then
        // quantization, then block coding. Block coding produces the per-pass histograms that
        // PrepareLayers reads.
        if (context.Width == 0u)
        {
            context.Flags = flags;
            context.ImageInfo = context.ImageStream.GetEntries()[flags];
            ShiftDcLevel(context);
            ApplyComponentTransform(context);
            Quantize(context);
            EncodeCodeBlocks(context);
            PrepareLayers(context, output, offset, maxLength, settings, kind);
        }

        // Offset X is set to 1 for the final write; PrepareLayers sets it to 0 while layers are
        // being prepared.
        if (settings != null)
        {
            settings.SetOffsetX(1);
        }

        // This runs on every call, including when Width is nonzero and the pipeline above is
        // skipped.
        CodeBlockEncoder.EncodeBlock(context, output, ref offset, maxLength, settings);
    }

    #endregion

    #region Methods

    /// <summary>
    /// When the header asks for rate or quality targets, layer thresholds are searched by
    /// bisection. Otherwise the header's fixed allocation table assigns passes.
    /// </summary>
    private static void PrepareLayers(CodecContext context, IList<byte> output, uint offset, uint maxLength, RasterizerSettings settings, BlockKind kind)
    {
        DocumentInfo document = context.ImageStream;
        if (settings != null)
        {
            settings.SetOffsetX(0);
        }

        if (document.GetHeader().HasRateTargets() || document.GetHeader().HasQualityTargets())
        {
            AllocateRates(context, output, ref offset, maxLength, settings, kind);
            return;
        }

        AssignDefaultLayers(context);
    }

    /// <summary>
    /// Searches the slope threshold of every quality layer so that it meets its rate or quality target.
    /// </summary>
    private static void AllocateRates(CodecContext context, IList<byte> output, ref uint offset, uint maxLength, RasterizerSettings settings, BlockKind kind)
    {
        // Each trial rewinds output to this offset, so trials overwrite rather than append.
        uint startOffset = offset;
        DocumentInfo document = context.ImageStream;
        ColorTransformState state = context.Planes.GetItems()[0];
        ImageState image = context.ImageInfo;
        // Running sum of state.Coefficients up to each layer, read by the quality test of the next
        // layer; it has room for 100 layers.
        double[] cumulative = new double[100];
        double minSlope = double.MaxValue;
        double maxSlope = 0d;
        double maxError = 0d;
        // Precision is reset so it can accumulate the total code-block area of the tile below.
        state.Precision = 0;

        // The first pass walks every code block of every strip, entry, resolution and precinct. It
        // records the smallest and largest gain-per-byte slope over all coding passes and sums the
        // block areas.
        int segmentCount = (int)state.Flags;
        for (int segment = 0; segment < segmentCount; segment++)
        {
            LayerRecord record = state.Segments[segment];
            record.SetMode(0);
            int entryCount = (int)record.GetChecksum();
            for (int entryIndex = 0; entryIndex < entryCount; entryIndex++)
            {
                ColorEntry2 entry = record.GetEntries()[entryIndex];
                int resolutionCount = (int)entry.GetResolutionCount();
                int precinctCount = (int)(entry.GetPrecinctColumns() * entry.GetPrecinctRows());
                for (int level = 0; level < resolutionCount; level++)
                {
                    Resolution resolution = entry.GetResolutions()[level];
                    for (int precinctIndex = 0; precinctIndex < precinctCount; precinctIndex++)
                    {
                        ImageMetadata precinct = resolution.GetPrecincts()[precinctIndex];
                        int blockCount = (int)(precinct.Offset * precinct.Length);
                        for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
                        {
                            CodeBlock block = precinct.Palettes[blockIndex];
                            int passCount = (int)block.GetChecksum();
                            for (int pass = 0; pass < passCount; pass++)
                            {
                                PassInfo current = block.GetHistogram(pass);
                                int length;
                                double gain;
                                // FirstValue and Ratio are cumulative, so later passes use the
                                // difference from the previous pass. For example, FirstValue 10
                                // then 25 with Ratio 40 then 55 gives pass 1 a slope of 15 / 15 =
                                // 1.
                                if (pass == 0)
                                {
                                    length = (int)current.FirstValue;
                                    gain = current.Ratio;
                                }
                                else
                                {
                                    PassInfo previous = block.GetHistogram(pass - 1);
                                    length = (int)(current.FirstValue - previous.FirstValue);
                                    gain = current.Ratio - previous.Ratio;
                                }

                                // Passes that add no bytes are skipped, which keeps the division
                                // from being by zero.
                                if (length != 0)
                                {
                                    double slope = gain / length;
                                    if (slope < minSlope)
                                    {
                                        minSlope = slope;
                                    }

                                    if (slope > maxSlope)
                                    {
                                        maxSlope = slope;
                                    }
                                }
                            }

                            // The block's area is added both to the tile total and to the strip's
                            // running total held in its mode.
                            int area = (block.GetQuality() - block.GetScanIndex()) * (block.GetPassCount() - block.GetBlockCount());
                            state.Precision = state.Precision + area;
                            record.SetMode(record.GetMode() + area);
                        }
                    }
                }
            }

            int bitDepth = (int)context.SegmentInfo.GetStrips()[segment].GetBitDepth();
            // Adds the peak squared error for the strip's bit depth times its area. An 8-bit strip
            // adds 255 × 255 × area.
            maxError += ((1 << bitDepth) - 1d) * (double)((1 << bitDepth) - 1d) * record.GetMode();
        }

        int layerCount = (int)image.Channels;
        for (int layer = 0; layer < layerCount; layer++)
        {
            double best = 0d;
            double low = minSlope;
            double high = maxSlope;
            // The byte limit is ceil(Samples[layer]) capped at maxLength when a rate is set,
            // otherwise maxLength. For example, 1000.4 with maxLength 5000 gives 1001.
            uint limit = image.Samples[layer] > 0f
                ? IntMath2.MinUnsigned((uint)Math.Ceiling((double)image.Samples[layer]), maxLength)
                : maxLength;
            // Converts the quality target Weights[layer] from decibels: 30 divides maxError by
            // 10^3 = 1000, and the result is subtracted from state.Scale.
            double target = state.Scale - maxError / Math.Pow(10d, (double)(image.Weights[layer] / 10f));
            double threshold;
            // A layer is searched only when it has its own positive target of a kind the header
            // enables; otherwise it takes minSlope, the lowest threshold found.
            if (document.GetHeader().HasRateTargets() && image.Samples[layer] > 0f
                || document.GetHeader().HasQualityTargets() && image.Weights[layer] > 0f)
            {
                CodeBlockEncoder encoder = CodeBlockEncoder.Create(context.SegmentInfo, document);
                double candidate = 0d;
                // Bisects between minSlope and maxSlope 128 times. An accepted trial moves the
                // upper bound down, trying a lower threshold next; a rejected trial raises the
                // lower bound. best keeps the last accepted value.
                for (int step = 0; step < 128; step++)
                {
                    candidate = (low + high) / 2d;
                    // Trial thresholds are applied with the final flag false; only the chosen
                    // threshold is applied with true after the search.
                    ApplyThreshold(context, layer, candidate, false, settings);
                    offset = startOffset;
                    bool accepted;
                    if (document.GetHeader().HasQualityTargets())
                    {
                        // With quality targets, a trial passes only if the packet encodes and the
                        // cumulative distortion up to this layer stays below target. The packet is
                        // not encoded when Flags2.HasLayers is false for the document channels.
                        bool encoded = !Flags2.HasLayers((uint)document.GetChannels())
                            || CodeBlockEncoder.EncodePacket(encoder, context.Flags, state, (uint)(layer + 1), output, ref offset, limit, settings, context.Width, context.Precision, context.Depth, Mode.Normal);
                        accepted = encoded
                            && (layer == 0 ? state.Coefficients[0] : cumulative[layer - 1] + state.Coefficients[layer]) < target;
                    }
                    else
                    {
                        accepted = CodeBlockEncoder.EncodePacket(encoder, context.Flags, state, (uint)(layer + 1), output, ref offset, limit, settings, context.Width, context.Precision, context.Depth, Mode.Normal);
                    }

                    if (accepted)
                    {
                        high = candidate;
                        best = candidate;
                    }
                    else
                    {
                        low = candidate;
                    }
                }

                // If no trial was accepted, best is still zero and the last midpoint tried is
                // used.
                threshold = best == 0d ? candidate : best;
            }
            else
            {
                threshold = minSlope;
            }

            ApplyThreshold(context, layer, threshold, true, settings);
            // Records the running distortion total so the next layer's quality test compares
            // against the sum through this layer.
            cumulative[layer] = layer == 0 ? state.Coefficients[0] : cumulative[layer - 1] + state.Coefficients[layer];
        }
    }

    /// <summary>
    /// Every layer is assigned with mode 1, so each layer starts from the passes the previous layer
    /// committed.
    /// </summary>
    private static void AssignDefaultLayers(CodecContext context)
    {
        for (int layer = 0; layer < (long)(ulong)context.ImageInfo.Channels; layer++)
        {
            AssignLayer(context, layer, 1);
        }
    }

    /// <summary>
    /// Assigns the coding passes of every code block to the given layer from the header allocation table.
    /// </summary>
    private static void AssignLayer(CodecContext context, int layer, int mode)
    {
        // The header table is flattened as layer × entryCount × 3 + entry × 3 + k and scaled by
        // bitDepth / 16. For example, a value of 8 on an 8-bit strip gives 4 planes. The array has
        // room for 10 layers, 10 entries and 3 levels.
        int[,,] allocation = new int[10, 10, 3];
        DocumentInfo document = context.ImageStream;
        ColorTransformState[] states = context.Planes.GetItems();
        ImageState image = context.ImageInfo;
        int segmentCount = (int)states[0].Flags;
        int layerCount = (int)image.Channels;
        for (int segment = 0; segment < segmentCount; segment++)
        {
            LayerRecord record = states[0].Segments[segment];
            int entryCount = (int)record.GetChecksum();
            for (int l = 0; l < layerCount; l++)
            {
                for (int e = 0; e < entryCount; e++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        allocation[l, e, k] = (int)(document.GetHeader().GetLayerAllocation()[l * (long)(ulong)record.GetChecksum() * 3L + e * 3 + k]
                            * (float)(context.SegmentInfo.GetStrips()[segment].GetBitDepth() / 16d));
                    }
                }
            }

            for (int entryIndex = 0; entryIndex < entryCount; entryIndex++)
            {
                ColorEntry2 entry = record.GetEntries()[entryIndex];
                int resolutionCount = (int)entry.GetResolutionCount();
                int precinctCount = (int)(entry.GetPrecinctColumns() * entry.GetPrecinctRows());
                for (int level = 0; level < resolutionCount; level++)
                {
                    Resolution resolution = entry.GetResolutions()[level];
                    for (int precinctIndex = 0; precinctIndex < precinctCount; precinctIndex++)
                    {
                        ImageMetadata precinct = resolution.GetPrecincts()[precinctIndex];
                        int blockCount = (int)(precinct.Offset * precinct.Length);
                        for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
                        {
                            CodeBlock block = precinct.Palettes[blockIndex];
                            JpegSegmentInfo segmentInfo = block.GetCoefficients(layer);
                            // Bit planes the block does not use: the strip bit depth minus the
                            // block's minimum bit count. These are taken from the first layers'
                            // allocations before any passes are counted.
                            int missing = (int)(context.SegmentInfo.GetStrips()[segment].GetBitDepth() - block.GetMinBitCount());
                            int planes;
                            if (layer == 0)
                            {
                                planes = allocation[layer, entryIndex, level];
                                // For layer 0, an allocation of 5 with 2 missing planes gives 3
                                // planes; with 6 missing planes it gives 0.
                                if (missing > planes)
                                {
                                    planes = 0;
                                }
                                else
                                {
                                    planes -= missing;
                                }
                            }
                            else
                            {
                                // Later layers get the increase over the previous layer, less any
                                // missing planes the earlier layers did not absorb. For example, a
                                // previous allocation of 2, a current allocation of 5 and 3
                                // missing planes give 3 − 1 = 2.
                                planes = allocation[layer, entryIndex, level] - allocation[layer - 1, entryIndex, level];
                                if (missing > allocation[layer - 1, entryIndex, level])
                                {
                                    planes -= missing - allocation[layer - 1, entryIndex, level];
                                    if (planes < 0)
                                    {
                                        planes = 0;
                                    }
                                }
                            }

                            // The symbol count holds how many passes are already committed to
                            // earlier layers, so it restarts at zero for layer 0.
                            if (layer == 0)
                            {
                                block.SetSymbolCount(0u);
                            }

                            uint total;
                            // The first plane of a block contributes one pass and each further
                            // plane three, so a fresh block with 3 planes gets 3 × 3 − 2 = 7
                            // passes.
                            if (block.GetSymbolCount() == 0u)
                            {
                                if (planes != 0)
                                {
                                    total = (uint)(3 * planes - 2) + block.GetSymbolCount();
                                }
                                else
                                {
                                    total = block.GetSymbolCount();
                                }
                            }
                            else
                            {
                                total = (uint)(3 * planes) + block.GetSymbolCount();
                            }

                            // Width becomes the number of passes added for this layer. Height
                            // becomes the byte length those passes cover, taken from the
                            // cumulative FirstValue of the last pass.
                            segmentInfo.SetWidth(total - block.GetSymbolCount());
                            if (segmentInfo.GetWidth() > 0u)
                            {
                                PassInfo last = block.GetHistogram((int)total - 1);
                                if (block.GetSymbolCount() == 0u)
                                {
                                    segmentInfo.SetHeight(last.FirstValue);
                                    segmentInfo.SetData(block.GetOutputBytes());
                                }
                                else
                                {
                                    PassInfo previous = block.GetHistogram((int)block.GetSymbolCount() - 1);
                                    segmentInfo.SetHeight(last.FirstValue - previous.FirstValue);
                                    uint start = previous.FirstValue;
                                    // Copies the block's bytes from the end of the previously
                                    // committed passes onward into the segment data.
                                    ArrayHelper2.CopyRange<byte>(block.GetOutputBytes(), (int)start, segmentInfo.GetData(), 0L, (int)(block.GetOutputBytes().Count - (long)(ulong)start));
                                }

                                // Only a positive mode commits the passes; with mode 0, the next
                                // layer would start from the same symbol count.
                                if (mode > 0)
                                {
                                    block.SetSymbolCount(total);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private static void EncodeCodeBlocks(CodecContext context)
    {
        ImageState image = context.ImageInfo;
        Jpeg2000BlockEncoder encoder = new Jpeg2000BlockEncoder();
        double[] weights;
        // Mode 1 uses a constant table chosen by component 0's kind: kind 0 gets the secondary
        // table and any other kind the primary table. Other modes use the image's own
        // coefficients.
        if (image.Mode == 1u)
        {
            if (image.Palettes[0].GetKind() == 0u)
            {
                weights = ConstantTables.GetSecondaryTable();
            }
            else
            {
                weights = ConstantTables.GetPrimaryTable();
            }
        }
        else
        {
            weights = image.Coefficients;
        }

        encoder.EncodeTiles(context.Planes.GetItems(), image, weights);
    }

    private static void Quantize(CodecContext context)
    {
        // Runs under SyncRoot, which every context shares. Kind 1 is quantized as integers, kind 0
        // as floats, and any other kind is left unchanged.
        ColorTransformState[] states = context.Planes.GetItems();
        LayerRecord[] records = context.Planes.GetItems()[0].Segments;
        ArithmeticDecoderState[] components = context.ImageInfo.Palettes;
        lock (SyncRoot)
        {
            for (int i = 0; i < (long)(ulong)states[0].Flags; i++)
            {
                if (components[i].GetKind() == 1u)
                {
                    QuantizationMath.QuantizeInteger(records[i]);
                }
                else if (components[i].GetKind() == 0u)
                {
                    QuantizationMath.QuantizeFloat(records[i]);
                }
            }
        }
    }

    private static void ApplyComponentTransform(CodecContext context)
    {
        ColorTransformState state = context.Planes.GetItems()[0];
        LayerRecord[] records = state.Segments;
        // The sample count comes from record 0's area and is used for all three records the
        // transforms touch.
        int count = (records[0].GetDepth() - records[0].GetColumns()) * (records[0].GetLayers() - records[0].GetRows());
        ImageState image = context.ImageInfo;
        // Mode 0 leaves samples as they are. Mode 1 transforms the first three records. Mode 2
        // with a positive first gain is refused. Any other case passes through unchanged.
        if (image.Mode == 0u)
        {
            return;
        }

        if (image.Mode == 1u)
        {
            if (image.Palettes[0].GetKind() == 0u)
            {
                ApplyIrreversibleTransform(records, count);
                return;
            }

            ApplyReversibleTransform(records, count);
            return;
        }

        if (image.Mode == 2u && image.Gains[0] > 0f)
        {
            throw new NotSupportedException();
        }
    }

    private static void ApplyReversibleTransform(LayerRecord[] records, int count)
    {
        int[] redArray = records[0].GetIndices() as int[];
        int[] greenArray = records[1].GetIndices() as int[];
        int[] blueArray = records[2].GetIndices() as int[];
        if (redArray != null && greenArray != null && blueArray != null)
        {
            for (int i = 0; i < count; i++)
            {
                int red = redArray[i];
                int green = greenArray[i];
                int blue = blueArray[i];
                // Addition binds tighter than the shift, so this is (R + 2G + B) >> 2. For R = 10,
                // G = 20, B = 30 the three values become 20, 10 and −10, all integers, so the step
                // can be inverted exactly.
                redArray[i] = red + green * 2 + blue >> 2;
                greenArray[i] = blue - green;
                blueArray[i] = red - green;
            }

            return;
        }

        IList<int> redList = records[0].GetIndices();
        IList<int> greenList = records[1].GetIndices();
        IList<int> blueList = records[2].GetIndices();
        for (int i = 0; i < count; i++)
        {
            int red = redList[i];
            int green = greenList[i];
            int blue = blueList[i];
            redList[i] = red + green * 2 + blue >> 2;
            greenList[i] = blue - green;
            blueList[i] = red - green;
        }
    }

    private static void ApplyIrreversibleTransform(LayerRecord[] records, int count)
    {
        float[] redArray = records[0].GetWeights() as float[];
        float[] greenArray = records[1].GetWeights() as float[];
        float[] blueArray = records[2].GetWeights() as float[];
        if (redArray != null && greenArray != null && blueArray != null)
        {
            for (int i = 0; i < count; i++)
            {
                float red = redArray[i];
                float green = greenArray[i];
                float blue = blueArray[i];
                // The float weights are converted with the standard RGB to YCbCr matrix. Equal
                // inputs of 100 give about 100, 0 and 0.
                redArray[i] = 0.299f * red + 0.587f * green + 0.114f * blue;
                greenArray[i] = -0.16875f * red - 0.33126f * green + 0.5f * blue;
                blueArray[i] = 0.5f * red - 0.41869f * green - 0.08131f * blue;
            }

            return;
        }

        IList<float> redList = records[0].GetWeights();
        IList<float> greenList = records[1].GetWeights();
        IList<float> blueList = records[2].GetWeights();
        for (int i = 0; i < count; i++)
        {
            float red = redList[i];
            float green = greenList[i];
            float blue = blueList[i];
            redList[i] = 0.299f * red + 0.587f * green + 0.114f * blue;
            greenList[i] = -0.16875f * red - 0.33126f * green + 0.5f * blue;
            blueList[i] = 0.5f * red - 0.41869f * green - 0.08131f * blue;
        }
    }

    /// <summary>
    /// Subtracts each component's offset from every sample of its strip: from integer indices for
    /// kind 1, otherwise from float weights. Each path uses the typed array when available and the
    /// IList otherwise.
    /// </summary>
    private static void ShiftDcLevel(CodecContext context)
    {
        ColorTransformState state = context.Planes.GetItems()[0];
        ArithmeticDecoderState[] components = context.ImageInfo.Palettes;
        for (int c = 0; c < (long)(ulong)state.Flags; c++)
        {
            LayerRecord record = state.Segments[c];
            int count = (record.GetDepth() - record.GetColumns()) * (record.GetLayers() - record.GetRows());
            if (components[c].GetKind() == 1u)
            {
                int[] indexArray = record.GetIndices() as int[];
                if (indexArray != null)
                {
                    for (int i = 0; i < count; i++)
                    {
                        indexArray[i] -= components[c].GetOffset();
                    }
                }
                else
                {
                    IList<int> indices = record.GetIndices();
                    for (int i = 0; i < count; i++)
                    {
                        indices[i] = indices[i] - components[c].GetOffset();
                    }
                }
            }
            else
            {
                float[] weightArray = record.GetWeights() as float[];
                if (weightArray != null)
                {
                    for (int i = 0; i < count; i++)
                    {
                        weightArray[i] -= components[c].GetOffset();
                    }
                }
                else
                {
                    IList<float> weights = record.GetWeights();
                    for (int i = 0; i < count; i++)
                    {
                        weights[i] = weights[i] - components[c].GetOffset();
                    }
                }
            }
        }
    }

    #endregion
}
