/*
 * Encodes an image frame into a bit stream of packed pixel codes and entropy-coded symbols.
 * Initialize either creates and owns a BitWriter2, writing a size and alpha header, the data and a
 * wrapping container, or writes only the data into a writer the caller supplies. Encode sets
 * fastMode and lets PrepareTransforms choose palette, predictor, subtract-green and cross-color
 * steps, then applies them to a code list. EncodeImageData then clusters per-tile histograms and
 * writes code headers and symbols. The code list, symbol table and channelBuffers are created
 * during Encode and shared by these steps.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class IndexedImageEncoder : SelneNo.DisposableObject
{
    private readonly BufferPool2 bufferPool;
    /// <summary>
    /// Starts at 10 or 0 from useColorCache, then is passed by reference to
    /// ScaleEncoderBase.Encode, which may change it before the header bits are written.
    /// </summary>
    private int cacheBits;
    private CompressorOptions options;
    /// <summary>
    /// Row stride of the code list: PackPaletteIndices advances the destination by it per row, and
    /// EncodeImageData sizes its tiles from it.
    /// </summary>
    private int packedWidth;
    /// <summary>
    /// Tile size exponent for histogram grouping, kept within 2 to 9 by ComputeHistogramBits so
    /// that histogramBits - 2 fits the 3-bit field written in EncodeImageData.
    /// </summary>
    private int histogramBits;
    private bool fastMode;
    private int[] palette;
    private int paletteSize;
    private ImageFrame frame;
    private Stream outputStream;
    private bool useCrossColor;
    private bool usePalette;
    private bool usePredictor;
    private bool useSubtractGreen;
    private BlockEncoder blockEncoder;
    /// <summary>
    /// True only when Initialize created the writer itself.
    /// </summary>
    private bool ownsBitWriter;
    private BufferedList<int> codeList;
    private BitWriter2 bitWriter;
    private LongestMatchFinder symbolTable;
    private int bitDepth;

    /// <summary>
    /// Two buffers created by PrepareTransforms with the same block count; EncodeImageData sizes
    /// its own block list from the first.
    /// </summary>
    public readonly BlockList2[] channelBuffers = new BlockList2[2];

    public IndexedImageEncoder(Stream stream, CompressorOptions options, BufferPool2 bufferPool)
    {
        this.bufferPool = bufferPool;
        SetOutput(stream, options);
    }

    public BufferedList<int> GetCodeList()
    {
        return codeList;
    }

    private void SetCodeList(BufferedList<int> value)
    {
        codeList = value;
    }

    public BitWriter2 GetBitWriter()
    {
        return bitWriter;
    }

    private void SetBitWriter(BitWriter2 value)
    {
        bitWriter = value;
    }

    public LongestMatchFinder GetSymbolTable()
    {
        return symbolTable;
    }

    private void SetSymbolTable(LongestMatchFinder value)
    {
        symbolTable = value;
    }

    public int GetBitDepth()
    {
        return bitDepth;
    }

    private void SetBitDepth(int value)
    {
        bitDepth = value;
    }

    public int SourceWidth()
    {
        return frame.Width;
    }

    public int SourceHeight()
    {
        return frame.Height;
    }

    public bool Initialize(ImageFrame frame, int width, int height)
    {
        this.frame = frame;
        // Writer capacity is one unit per pixel for Graph content and two otherwise.
        int capacity = options.ChromaMode == ImageContentType.Graph ? width * height : width * height * 2;
        SetBitWriter(new BitWriter2(capacity, bufferPool));
        ownsBitWriter = true;
        // Header order is fixed: width and height, alpha and version bits, then the encoded image.
        // WriteContainer must run last because it flushes the writer and copies its bytes out.
        WriteImageSize();
        WriteAlphaAndVersion(this.frame.HasAlpha);
        Encode(true);
        WriteContainer();
        return true;
    }

    public bool Initialize(ImageFrame frame, BitWriter2 writer)
    {
        this.frame = frame;
        SetBitWriter(writer);
        // The caller keeps ownership of this writer, and no size header, color cache or container
        // is written.
        ownsBitWriter = false;
        Encode(false);
        return true;
    }

    public void Encode(bool useColorCache)
    {
        int threshold = (int)options.Threshold;
        // fastMode must be set before PrepareTransforms, which reads it to choose the transform
        // set.
        fastMode = options.PredictorType == 0;
        long startPosition = GetBitWriter().GetByteCount();
        int headerSize = 0;
        int dataSize = 0;
        PrepareTransforms();
        // Dithering changes the frame's pixels in place. It is skipped for palette images, whose
        // pixels MapRowToPalette matches exactly against palette entries.
        if (!usePalette && options.Contrast < 100)
        {
            ErrorDiffusionDither.Dither(SourceWidth(), SourceHeight(), options.Contrast, frame.GetPixels());
        }

        if (usePalette)
        {
            ApplyPaletteTransform();
        }

        // The palette transform creates the code list itself. Otherwise the raw pixels are copied
        // one to one and packedWidth equals the source width.
        if (GetCodeList() == null)
        {
            CreateCodeList(SourceWidth());
            ArrayUtils.CopyElements<int>((IList<int>)frame.GetPixels(), 0L, (IList<int>)GetCodeList(), 0L, GetCodeList().Count);
            packedWidth = SourceWidth();
        }

        if (useSubtractGreen)
        {
            blockEncoder.ResetModel();
        }

        if (usePredictor)
        {
            blockEncoder.EncodeStrip(threshold, fastMode, bufferPool);
        }

        if (useCrossColor)
        {
            blockEncoder.EncodeRegion(packedWidth, SourceHeight(), threshold, bufferPool);
        }

        // A single 0 bit follows the transform steps, while the palette transform writes a leading
        // 1 bit before its own data.
        GetBitWriter().WriteBits(0, 1);
        EncodeImageData(threshold, fastMode, useColorCache, startPosition, out headerSize, out dataSize);
    }

    protected override void ReleaseManagedResources()
    {
        IDisposable resource = GetCodeList();
        if (resource != null)
        {
            resource.Dispose();
        }

        // A writer supplied by the caller stays open.
        if (ownsBitWriter)
        {
            resource = GetBitWriter();
            if (resource != null)
            {
                resource.Dispose();
            }
        }

        resource = GetSymbolTable();
        if (resource != null)
        {
            resource.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private bool PrepareTransforms()
    {
        int pixelCount = SourceWidth() * SourceHeight();
        // Rounds up to blocks of 16 pixels: 100 pixels give (99 / 16) + 1 = 7 blocks. Palette
        // images then use half as many.
        int blockCount = (pixelCount - 1) / 16 + 1;
        useCrossColor = false;
        usePredictor = false;
        useSubtractGreen = false;
        // usePalette must be known before ComputeHistogramBits, whose starting exponent depends on
        // it.
        usePalette = AnalyzePalette();
        histogramBits = ComputeHistogramBits();
        SetBitDepth(PredictorAnalyzer.ClampPredictorLevel(options.PredictorType, histogramBits));
        // In fast mode no analysis runs. Predictor and subtract-green are on unless a palette is
        // used, and cross-color stays off.
        if (fastMode)
        {
            usePredictor = !usePalette;
            useSubtractGreen = !usePalette;
            useCrossColor = false;
        }
        else
        {
            EncodeStrategy strategy;
            int crossColorLevel;
            if (!PredictorAnalyzer.ChooseFilter(SourceWidth(), SourceHeight(), frame.GetPixels(), usePalette, out strategy, out crossColorLevel))
            {
                return false;
            }

            usePalette = strategy == EncodeStrategy.Palette;
            useSubtractGreen = strategy == EncodeStrategy.SubtractGreen || strategy == EncodeStrategy.SpatialSubtractGreen;
            usePredictor = strategy == EncodeStrategy.Spatial || strategy == EncodeStrategy.SpatialSubtractGreen;
            // Cross-color is used only together with the predictor, and only when ChooseFilter
            // reports level 0.
            useCrossColor = crossColorLevel == 0 && usePredictor;
        }

        SetSymbolTable(new LongestMatchFinder(pixelCount, bufferPool));
        if (usePalette)
        {
            blockCount /= 2;
        }

        channelBuffers[0] = new BlockList2(blockCount, bufferPool);
        channelBuffers[1] = new BlockList2(blockCount, bufferPool);
        return true;
    }

    private void PackPaletteIndices(IList<int> source, int sourceOffset, IList<int> destination, int destinationOffset, int xBits, byte[] rowBuffer)
    {
        // When no palette entry has bits set under the mask, each index comes from a 256-entry
        // table keyed by the pixel's bits 8 to 15, instead of a palette search.
        bool greenOnly = true;
        for (int i = 0; i < paletteSize; i++)
        {
            if ((palette[i] & 4294902015L) != 0L)
            {
                greenOnly = false;
                break;
            }
        }

        if (greenOnly)
        {
            byte[] lookup = new byte[256];
            for (int i = 0; i < paletteSize; i++)
            {
                int green = palette[i] >> 8 & 255;
                // A later entry with the same key overwrites an earlier one, and a key absent from
                // the palette maps to index 0.
                lookup[green] = (byte)i;
            }

            for (int y = 0; y < SourceHeight(); y++)
            {
                for (int x = 0; x < SourceWidth(); x++)
                {
                    int green = source[sourceOffset + x] >> 8 & 255;
                    rowBuffer[x] = lookup[green];
                }

                PackRow(rowBuffer, xBits, destination, destinationOffset);
                sourceOffset += SourceWidth();
                destinationOffset += packedWidth;
            }

            return;
        }

        // The last matched color and index carry across rows, so a run of one color skips the
        // palette search.
        int lastColor = palette[0];
        int lastIndex = 0;
        for (int y = 0; y < SourceHeight(); y++)
        {
            MapRowToPalette(ref lastColor, ref lastIndex, source, sourceOffset, rowBuffer);
            PackRow(rowBuffer, xBits, destination, destinationOffset);
            sourceOffset += SourceWidth();
            destinationOffset += packedWidth;
        }
    }

    private void PackRow(byte[] indices, int xBits, IList<int> destination, int offset)
    {
        if (xBits > 0)
        {
            // Shift binds looser than minus, so this is 1 << (3 - xBits). With xBits 2 there are 2
            // bits per index and the mask is 3, so pixels 0 to 3 share slot 0, with their indices
            // shifted by 8, 10, 12 and 14.
            int bitsPerPixel = 1 << 3 - xBits;
            int mask = (1 << xBits) - 1;
            long code = 4278190080L;
            for (int x = 0; x < SourceWidth(); x++)
            {
                int position = x & mask;
                if (position == 0)
                {
                    // Each group restarts from the constant, and every pixel stores the running
                    // code, so the slot ends up holding the whole group.
                    code = 4278190080L;
                }

                code |= indices[x] << 8 + bitsPerPixel * position;
                destination[offset + (x >> xBits)] = (int)code;
            }

            return;
        }

        for (int x = 0; x < SourceWidth(); x++)
        {
            // Unpacked case: one index per code, shifted by 8 and ORed with the same constant.
            destination[offset + x] = (int)(4278190080L | indices[x] << 8);
        }
    }

    private void EncodeImageData(int threshold, bool lowEffort, bool useColorCache, long startPosition, out int headerSize, out int dataSize)
    {
        // The histogram count is tiles across times tiles down, taken from packedWidth and the
        // height at histogramBits. The mask keeps the product as an unsigned 32-bit value.
        long histogramSize = 4294967295L & Jpeg2000Helpers.CeilDivideByPowerOfTwo(packedWidth, histogramBits) * Jpeg2000Helpers.CeilDivideByPowerOfTwo(SourceHeight(), histogramBits);
        short[] symbols = new short[histogramSize];
        BlockList2 blocks = new BlockList2(channelBuffers[0].GetCapacity(), bufferPool);
        cacheBits = useColorCache ? 10 : 0;
        BlockList2 encoded = ScaleEncoderBase.Encode(packedWidth, SourceHeight(), GetCodeList(), threshold, lowEffort, ref cacheBits, GetSymbolTable(), channelBuffers, bufferPool);
        blocks.CopyFrom(encoded);
        ColorClusterSet clusters = new ColorClusterSet((int)histogramSize, cacheBits);
        ColorClusterSet bestClusters = new ColorClusterSet(2, cacheBits);
        ClusterHistograms(packedWidth, SourceHeight(), blocks, threshold, lowEffort, clusters, bestClusters, symbols);
        int clusterCount = clusters.GetCount();
        // Five encoders per cluster; the later loops over 5 * clusterCount index them in the same
        // layout.
        RunLengthEncoder3[] encoders = new RunLengthEncoder3[5 * clusterCount];
        for (int i = 0; i < encoders.Length; i++)
        {
            encoders[i] = new RunLengthEncoder3();
        }

        DeflateBlockWriter.BuildFrequencies(clusters, encoders);
        // Color cache header: a 1-bit flag, followed by the 4-bit cache size when the cache is on.
        if (cacheBits > 0)
        {
            GetBitWriter().WriteBits(1, 1);
            GetBitWriter().WriteBits(cacheBits, 4);
        }
        else
        {
            GetBitWriter().WriteBits(0, 1);
        }

        // Meta codes are written only when clustering left more than one cluster.
        int useMetaCodes = Convert.ToInt32(clusterCount > 1);
        GetBitWriter().WriteBits(useMetaCodes, 1);
        if (useMetaCodes != 0)
        {
            int[] metaImage = new int[histogramSize];
            int maxIndex = 0;
            // Each tile's cluster index goes into bits 8 and up of the meta image. clusterCount
            // becomes the highest index plus one: indices 0, 3, 1 give 4, which sets how many
            // encoder groups are written below.
            for (int i = 0; i < histogramSize; i++)
            {
                int index = symbols[i] & 65535;
                metaImage[i] = index << 8;
                if (index >= maxIndex)
                {
                    maxIndex = index + 1;
                }
            }

            clusterCount = maxIndex;
            // histogramBits lies within 2 to 9, so histogramBits - 2 lies within 0 to 7 and fits 3
            // bits.
            GetBitWriter().WriteBits(histogramBits - 2, 3);
            DeflateBlockWriter.WriteBlock(metaImage, GetSymbolTable(), channelBuffers, Jpeg2000Helpers.CeilDivideByPowerOfTwo(packedWidth, histogramBits), Jpeg2000Helpers.CeilDivideByPowerOfTwo(SourceHeight(), histogramBits), threshold, GetBitWriter(), bufferPool);
        }

        // The largest symbol count among all encoders sizes one pairs buffer, which every
        // WriteMatch call shares.
        int maxSymbols = 0;
        CodeEntry[] codeEntries = new CodeEntry[57];
        MathUtil.Fill<CodeEntry>(codeEntries, default(CodeEntry), false);
        for (int i = 0; i < 5 * clusterCount; i++)
        {
            RunLengthEncoder3 encoder = encoders[i];
            if (maxSymbols < encoder.GetSymbolCount())
            {
                maxSymbols = encoder.GetSymbolCount();
            }
        }

        BytePair3[] pairs = new BytePair3[maxSymbols];
        MathUtil.Fill<BytePair3>(pairs, default(BytePair3));
        for (int i = 0; i < 5 * clusterCount; i++)
        {
            RunLengthEncoder3 encoder = encoders[i];
            DeflateBlockWriter.WriteMatch(codeEntries, pairs, encoder, GetBitWriter());
            DeflateBlockWriter.ClearSingleSymbol(encoder);
        }

        // Both sizes are measured from startPosition, the writer's byte count when Encode began,
        // so they cover only this image.
        headerSize = (int)(GetBitWriter().GetByteCount() - startPosition);
        DeflateBlockWriter.WriteSymbols(packedWidth, histogramBits, blocks, symbols, encoders, GetBitWriter());
        dataSize = (int)(GetBitWriter().GetByteCount() - startPosition - headerSize);
    }

    private void ApplyPaletteTransform()
    {
        IList<int> pixels = frame.GetPixels();
        int xBits;
        // Index width by palette size: up to 2 colors give xBits 3, up to 4 give 2, up to 16 give
        // 1 and larger palettes give 0. PackRow then puts 8, 4, 2 or 1 indices in each code.
        if (paletteSize <= 4)
        {
            xBits = paletteSize <= 2 ? 3 : 2;
        }
        else
        {
            xBits = paletteSize <= 16 ? 1 : 0;
        }

        CreateCodeList(Jpeg2000Helpers.CeilDivideByPowerOfTwo(SourceWidth(), xBits));
        IList<int> packed = GetCodeList().GetInnerList();
        byte[] rowBuffer = new byte[SourceWidth()];
        // Indices are packed before the palette is changed below, because MapRowToPalette compares
        // pixels with the unchanged entries.
        PackPaletteIndices(pixels, 0, packed, 0, xBits, rowBuffer);
        // Palette header: flag bit 1, the 2-bit value 3, then the size minus one in 8 bits, so 1
        // to 256 entries fit.
        GetBitWriter().WriteBits(1, 1);
        GetBitWriter().WriteBits(3, 2);
        GetBitWriter().WriteBits(paletteSize - 1, 8);
        // Walking from the end keeps palette[i - 1] unchanged when entry i is merged with it.
        // Going forward would merge each entry with an already merged value.
        for (int i = paletteSize - 1; i >= 1; i--)
        {
            palette[i] = Jpeg2000Helpers.MergeByteLanes(palette[i], palette[i - 1]);
        }

        // The palette is written as a one-row block paletteSize wide, with a fixed threshold of
        // 20.
        DeflateBlockWriter.WriteBlock(palette, GetSymbolTable(), channelBuffers, paletteSize, 1, 20, GetBitWriter(), bufferPool);
    }

    private int ComputeHistogramBits()
    {
        // Starts at 9 for palette images or 7 otherwise, minus PredictorType. It grows until the
        // tile grid has at most 2600 tiles, then is clamped to 2 to 9, so a start of 1 that
        // already passes the size check returns 2.
        int bits = (usePalette ? 9 : 7) - options.PredictorType;
        while (Jpeg2000Helpers.CeilDivideByPowerOfTwo(SourceWidth(), bits) * Jpeg2000Helpers.CeilDivideByPowerOfTwo(SourceHeight(), bits) > 2600)
        {
            bits++;
        }

        if (bits >= 2)
        {
            if (bits <= 9)
            {
                return bits;
            }

            return 9;
        }

        return 2;
    }

    private void ClusterHistograms(int width, int height, BlockList2 blocks, int threshold, bool lowEffort, ColorClusterSet clusters, ColorClusterSet bestClusters, short[] symbols)
    {
        int tilesX = histogramBits != 0 ? Jpeg2000Helpers.CeilDivideByPowerOfTwo(width, histogramBits) : 1;
        int tilesY = histogramBits != 0 ? Jpeg2000Helpers.CeilDivideByPowerOfTwo(height, histogramBits) : 1;
        int tileCount = tilesX * tilesY;
        // Low effort considers 4 candidates instead of 64. Pruning, and the neighbors buffer,
        // happen only when the cluster count exceeds twice that and threshold is below 100.
        int maxCandidates = lowEffort ? 4 : 64;
        int stride = tileCount + 1;
        short[] neighbors = null;
        ColorClusterSet tileClusters = new ColorClusterSet(tileCount, cacheBits);
        bool prune = tileClusters.GetCount() > maxCandidates * 2 && threshold < 100;
        if (prune)
        {
            neighbors = new short[stride * maxCandidates];
        }

        tileClusters.AssignPixels(width, histogramBits, blocks);
        clusters.CopyFrom(tileClusters);
        EntropyHistogram histogram = bestClusters.GetClusters()[1];
        if (prune)
        {
            double costScale = EntropyHistogram.ComputeCostScale(tileCount, threshold);
            tileClusters.BuildIndex(neighbors, lowEffort);
            histogram = clusters.PruneNeighbors(histogram, neighbors, stride, maxCandidates, costScale, lowEffort);
        }

        // Refinement is skipped only for a low-effort pass that already pruned. The target count
        // is 1 + 99 * q³ with q = threshold / 100: threshold 50 gives 1 + 12.375, truncated to 13,
        // and threshold 100 gives 100.
        if (!lowEffort || !prune)
        {
            double quality = threshold / 100d;
            int targetCount = (int)(1d + quality * quality * quality * 99d);
            histogram = clusters.RefineClusters(bestClusters.GetClusters()[0], histogram, threshold, targetCount);
            if (clusters.GetCount() <= targetCount)
            {
                clusters.MergeClusters(histogram);
            }
        }

        // Writes each tile's chosen cluster into symbols, which the meta image and WriteSymbols
        // both read.
        clusters.AssignNearest(tileClusters, symbols);
    }

    private void SortPalette(int[] colors, int count)
    {
        // Greedy ordering: each position takes the remaining entry with the lowest
        // ComputeColorScore against the color placed before it, starting from 0. The strict
        // comparison keeps the earliest entry on ties.
        int previous = 0;
        for (int i = 0; i < count; i++)
        {
            int bestIndex = i;
            int bestScore = int.MaxValue;
            for (int j = i; j < count; j++)
            {
                int score = PredictorAnalyzer.ComputeColorScore(colors[j], previous);
                if (bestScore > score)
                {
                    bestScore = score;
                    bestIndex = j;
                }
            }

            MathUtil.Swap(ref palette[bestIndex], ref palette[i]);
            previous = colors[i];
        }
    }

    private void MapRowToPalette(ref int lastColor, ref int lastIndex, IList<int> source, int offset, byte[] indices)
    {
        int index = lastIndex;
        int color = lastColor;
        for (int x = 0; x < SourceWidth(); x++)
        {
            int pixel = source[offset + x];
            // A pixel equal to the cached color reuses its index, and a pixel not found in the
            // palette keeps the previous index.
            if (pixel != color)
            {
                for (int i = 0; i < paletteSize; i++)
                {
                    if (pixel == palette[i])
                    {
                        index = i;
                        color = pixel;
                        break;
                    }
                }
            }

            indices[x] = (byte)index;
        }

        lastIndex = index;
        lastColor = color;
    }

    private void SetOutput(Stream stream, CompressorOptions options)
    {
        this.options = options;
        outputStream = stream;
    }

    private int WriteContainer()
    {
        GetBitWriter().Flush();
        int byteCount = GetBitWriter().GetByteCount();
        // The chunk holds one extra byte, written before the bit data, and an odd size gets one
        // zero pad byte. For example, 101 data bytes give chunkSize 102, no padding, totalSize 114
        // and a return of 122.
        int chunkSize = 1 + byteCount;
        int padding = chunkSize & 1;
        int totalSize = 12 + chunkSize + padding;
        // With no output stream nothing is written, but the size is still returned.
        if (outputStream != null)
        {
            outputStream.Write(ByteOrderConverter2.ToBigEndianBytes(1448097868), 0, 4);
            byte[] sizeBytes = ByteOrderConverter2.ToLittleEndianBytes(chunkSize);
            outputStream.Write(sizeBytes, 0, sizeBytes.Length);
            outputStream.Write(new byte[] { 47 }, 0, 1);
            GetBitWriter().WriteTo(outputStream);
            if (padding != 0)
            {
                byte[] pad = new byte[1];
                outputStream.Write(pad, 0, 1);
            }
        }

        return 8 + totalSize;
    }

    private void WriteImageSize()
    {
        // Width and height are stored minus one in 14 bits each, so 1 to 16384 pixels fit.
        int width = SourceWidth() - 1;
        int height = SourceHeight() - 1;
        GetBitWriter().WriteBits(width, 14);
        GetBitWriter().WriteBits(height, 14);
    }

    private void WriteAlphaAndVersion(bool hasAlpha)
    {
        GetBitWriter().WriteBits(Convert.ToInt32(hasAlpha), 1);
        GetBitWriter().WriteBits(0, 3);
    }
}
