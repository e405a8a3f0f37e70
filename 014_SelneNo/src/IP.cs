/*
 * Several unrelated helpers for image and vector formats. TileEncoder analyzes a layer and chooses
 * palette, prediction, green-subtraction and cross-color steps. It then groups pixel references
 * into per-tile histograms, writes entropy codes and image data into a bit buffer, and can wrap
 * that buffer in a chunk on an output stream. BlockCollection parses and re-serializes a counted
 * list of child header blocks and exposes the timestamp of the first timestamped child. The rest
 * are smaller pieces: integer math helpers, page rendering state for CDR documents, a chunk
 * record, gradient fill settings mirrored into a style document, rectangle flipping, block and
 * container readers, and a trivial factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.CoreExceptions.ImageFormats;
using Color = SelneNo.Color;
using SeekOrigin = SelneNo.SeekOrigin;

#region TileEncoder
internal sealed partial class TileEncoder : DisposableObject
{
    /// <summary>
    /// Passed to every buffer, block chain and encoder this class creates, so all allocations made
    /// while encoding one layer are counted against the same tracker.
    /// </summary>
    private readonly MemoryTracker memoryTracker;

    /// <summary>
    /// Color cache width for the current image. EncodeImage proposes 10 when a cache is allowed,
    /// and the match search may change it through its ref parameter. The value left after that call
    /// sizes the histograms and is written to the stream.
    /// </summary>
    private int cacheBits;

    /// <summary>
    /// Two block chains of equal size, allocated by AnalyzeAndInit and handed as a whole array to
    /// the match search and to both sub-image encoders.
    /// </summary>
    public readonly BlockChain[] Blocks = new BlockChain[2];

    private EncoderOptions2 options;
    private int packedWidth;
    private int histogramBits;
    private bool lowEffort;
    private int[] palette;
    private int paletteSize;
    private LayerState layer;
    private Stream outputStream;
    private bool useCrossColor;
    private bool usePalette;
    private bool usePredictor;
    private bool useSubtractGreen;
    private BlockEncoder2 blockEncoder;
    /// <summary>
    /// True only after the first Start overload, which creates the bit buffer itself. The second
    /// overload writes into a caller's buffer, so disposal must leave that buffer alone.
    /// </summary>
    private bool ownsDataBuffer;
    private RasterBuffer2<int> indexBuffer;
    private ProbabilityTable dataBuffer;
    private LzMatchFinder controlBuffer;
    private int cursor;

    public TileEncoder(Stream stream, EncoderOptions2 encoderOptions, MemoryTracker tracker)
    {
        memoryTracker = tracker;
        Initialize(stream, encoderOptions);
    }

    public RasterBuffer2<int> GetIndexBuffer()
    {
        return indexBuffer;
    }

    private void SetIndexBuffer(RasterBuffer2<int> value)
    {
        indexBuffer = value;
    }

    public ProbabilityTable GetDataBuffer()
    {
        return dataBuffer;
    }

    private void SetDataBuffer(ProbabilityTable value)
    {
        dataBuffer = value;
    }

    public LzMatchFinder GetControlBuffer()
    {
        return controlBuffer;
    }

    private void SetControlBuffer(LzMatchFinder value)
    {
        controlBuffer = value;
    }

    public int GetCursor()
    {
        return cursor;
    }

    private void SetCursor(int value)
    {
        cursor = value;
    }

    /// <summary>
    /// Gets the frame width.
    /// </summary>
    public int GetWidth()
    {
        return layer.Width;
    }

    /// <summary>
    /// Gets the frame height.
    /// </summary>
    public int GetHeight()
    {
        return layer.Height;
    }

    /// <summary>
    /// Full-image path. Allocates a bit buffer of width*height entries in Graph mode and twice that
    /// otherwise (for 100x50, 5000 or 10000). It writes the dimensions and the alpha flag, encodes
    /// the body with a color cache allowed, and then WriteHeader finishes the buffer and copies it
    /// to the output stream. The width and height arguments only size the buffer; the written
    /// dimensions come from the layer.
    /// </summary>
    public bool Start(LayerState state, int width, int height)
    {
        layer = state;
        int bufferSize = options.Mode == EncodingMode.Graph ? width * height : width * height * 2;
        SetDataBuffer(new ProbabilityTable(bufferSize, memoryTracker));
        ownsDataBuffer = true;
        WriteImageSize();
        WriteAlphaFlag(layer.IsTransparent);
        EncodeBody(true);
        WriteHeader();
        return true;
    }

    /// <summary>
    /// Sub-image path: appends only the encoded body to a bit buffer owned by the caller, with no
    /// color cache, no size fields and no container header. Finishing and disposing that buffer
    /// stay with the caller.
    /// </summary>
    public bool Start(LayerState state, ProbabilityTable buffer)
    {
        layer = state;
        SetDataBuffer(buffer);
        ownsDataBuffer = false;
        EncodeBody(false);
        return true;
    }

    /// <summary>
    /// The order matters. Analysis picks the transforms, smoothing and palette packing change pixel
    /// data before the index buffer is filled, and the chosen transforms then run on that buffer
    /// before the entropy-coded image is written.
    /// </summary>
    public void EncodeBody(bool useColorCache)
    {
        int quality = (int)options.Scale;
        lowEffort = options.Level == 0;
        // Buffer size before anything of this body is written, so EncodeImage can measure the
        // header and data lengths relative to it.
        long startPosition = GetDataBuffer().GetSize();
        int headerSize = 0;
        int dataSize = 0;
        AnalyzeAndInit();
        // Smoothing rewrites the layer's pixels in place, and only for non-palette images with a
        // Threshold below 100.
        if (!usePalette && options.Threshold < 100)
        {
            SmoothingFilter.Filter(GetWidth(), GetHeight(), options.Threshold, layer.GetPixels());
        }
        if (usePalette) EncodePalette();
        // Without a palette the index buffer is still null here. It gets a plain copy of the layer
        // pixels, one entry per pixel, so packedWidth equals the image width.
        if (GetIndexBuffer() == null)
        {
            AllocateIndexBuffer(GetWidth());
            ArrayCopier.CopyList(layer.GetPixels(), 0L, GetIndexBuffer(), 0L, (long)GetIndexBuffer().Count);
            packedWidth = GetWidth();
        }
        if (useSubtractGreen) blockEncoder.Flush();
        if (usePredictor) blockEncoder.EncodeRegionFiltered(quality, lowEffort, memoryTracker);
        if (useCrossColor) blockEncoder.EncodeRegion(packedWidth, GetHeight(), quality, memoryTracker);
        // Written after every transform step that ran and before the cache flag that EncodeImage
        // writes first.
        GetDataBuffer().WriteBits(0, 1);
        EncodeImage(quality, lowEffort, useColorCache, startPosition, out headerSize, out dataSize);
    }

    /// <summary>
    /// The index and control buffers are disposed whenever present; the data buffer only when this
    /// encoder created it.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        IDisposable disposableObject = GetIndexBuffer();
        if (disposableObject != null)
        {
            disposableObject.Dispose();
        }

        if (ownsDataBuffer)
        {
            disposableObject = GetDataBuffer();
            if (disposableObject != null)
            {
                disposableObject.Dispose();
            }
        }
        disposableObject = GetControlBuffer();
        if (disposableObject != null)
        {
            disposableObject.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private bool AnalyzeAndInit()
    {
        // blockSize is pixelCount divided by 16, rounded up. A 100x100 layer gives (10000-1)/16+1
        // = 625 entries per block chain, halved to 312 when a palette is used.
        int pixelCount = GetWidth() * GetHeight();
        int blockSize = (pixelCount - 1) / 16 + 1;
        // The flags are reset on every call, so a second EncodeBody on the same encoder recomputes
        // them instead of inheriting the previous image's choices.
        useCrossColor = false;
        usePredictor = false;
        useSubtractGreen = false;
        usePalette = AnalyzePalette();
        histogramBits = ComputeHistogramBits();
        // ClampIndex takes histogramBits, so ComputeHistogramBits must run before this line.
        SetCursor(HistogramHelper.ClampIndex(options.Level, histogramBits));
        if (lowEffort)
        {
            usePredictor = !usePalette;
            useSubtractGreen = !usePalette;
            useCrossColor = false;
        }
        else
        {
            // A failed mode search returns false before the match finder and block chains are
            // allocated.
            if (!HistogramHelper.SelectBestMode(GetWidth(), GetHeight(), layer.GetPixels(), usePalette, out var mode, out var crossColorFlag))
            {
                return false;
            }

            usePalette = mode == EntropyMode.Palette;
            useSubtractGreen = mode == EntropyMode.SubtractGreen || mode == EntropyMode.SpatialSubtractGreen;
            usePredictor = mode == EntropyMode.Spatial || mode == EntropyMode.SpatialSubtractGreen;
            // Cross-color is enabled only when the search returns a zero flag and prediction is
            // also on.
            useCrossColor = crossColorFlag == 0 && usePredictor;
        }

        // The match finder is sized to one entry per pixel of the layer.
        SetControlBuffer(new LzMatchFinder(pixelCount, memoryTracker));
        if (usePalette)
        {
            blockSize /= 2;
        }

        Blocks[0] = new BlockChain(blockSize, memoryTracker);
        Blocks[1] = new BlockChain(blockSize, memoryTracker);
        return true;
    }

    private void PackPixels(IList<int> source, int sourceOffset, IList<int> target, int targetOffset, int bitsShift, byte[] row)
    {
        // greenOnly stays true only if every palette entry gives zero under the mask. That enables
        // the direct lookup path below.
        bool greenOnly = true;
        for (int i = 0; i < paletteSize; i++)
        {
            if ((palette[i] & 4294902015u) != 0)
            {
                greenOnly = false;
                break;
            }
        }

        int green;
        if (greenOnly)
        {
            // The lookup is indexed by bits 8..15 of a color and yields the palette index with one
            // array read per pixel instead of a palette search. If two entries share those bits,
            // the later entry wins.
            byte[] lookup = new byte[256];
            for (int i = 0; i < paletteSize; i++)
            {
                green = (palette[i] >> 8) & 255;
                lookup[green] = (byte)i;
            }

            for (int y = 0; y < GetHeight(); y++)
            {
                for (int x = 0; x < GetWidth(); x++)
                {
                    green = (source[sourceOffset + x] >> 8) & 255;
                    row[x] = lookup[green];
                }

                PackRow(row, bitsShift, target, targetOffset);
                // Source rows advance by the image width and target rows by packedWidth, because
                // packed rows can hold several indices per int.
                sourceOffset += GetWidth();
                targetOffset += packedWidth;
            }
            return;
        }

        // The general path seeds the carried color with the first palette entry, so a leading run
        // of that color maps to index 0 without a search. The last color and index carry over from
        // row to row.
        int lastColor = palette[0];
        int lastIndex = 0;
        for (int y = 0; y < GetHeight(); y++)
        {
            MapRowToPalette(ref lastColor, ref lastIndex, source, sourceOffset, row);
            PackRow(row, bitsShift, target, targetOffset);
            sourceOffset += GetWidth();
            targetOffset += packedWidth;
        }
    }

    /// <summary>
    /// With bitsShift 3, 2 or 1, one int holds 8, 4 or 2 indices of 1, 2 or 4 bits each.
    /// bitsPerIndex is 1 &lt;&lt; (3 - bitsShift), because subtraction binds tighter than the
    /// shift. With bitsShift 0, each index takes a whole int.
    /// </summary>
    private void PackRow(byte[] row, int bitsShift, IList<int> target, int targetOffset)
    {
        int x;
        if (bitsShift > 0)
        {
            long value;
            int bitsPerIndex = 1 << 3 - bitsShift;
            int mask = (1 << bitsShift) - 1;
            value = 4278190080u;
            for (x = 0; x < GetWidth(); x++)
            {
                // position is the slot inside the current int. At slot 0 the accumulator restarts
                // from the base constant, so bits of the previous group do not leak in.
                int position = x & mask;
                if (position == 0)
                {
                    value = 4278190080u;
                }

                // The index lands at bit 8 + bitsPerIndex*position; with bitsShift 2, x = 6 is
                // slot 2 and starts at bit 12. The int is stored on every pixel, so a group cut
                // short at the row end is still written.
                value |= (long)((long)row[x] << 8 + bitsPerIndex * position);
                target[targetOffset + (x >> bitsShift)] = (int)value;
            }
            return;
        }

        for (x = 0; x < GetWidth(); x++)
        {
            // One index per int, placed in bits 8..15 over the same base constant.
            target[targetOffset + x] = (int)(4278190080u | (uint)((uint)row[x] << 8));
        }
    }

    /// <summary>
    /// Runs the match search to get pixel references, groups tiles into histograms and turns each
    /// histogram into five codes. It then writes the cache flag, an optional histogram image, every
    /// code, and finally the image data. headerSize and dataSize report the split of what was
    /// written.
    /// </summary>
    private void EncodeImage(int quality, bool fastMode, bool useColorCache, long startPosition, out int headerSize, out int dataSize)
    {
        // Number of histogram tiles: packed width and height each go through CeilShift with
        // histogramBits, and the product is kept to 32 bits inside a long.
        long imageSize = 4294967295L & IndexTables.CeilShift(packedWidth, histogramBits) * IndexTables.CeilShift(GetHeight(), histogramBits);
        PixelNodeSet histograms = null;
        int i;
        PixelNodeSet tempHistograms = null;
        int histogramCount = 0;
        HuffmanNode[] huffmanNodes = null;
        BytePair[] tokens = null;
        RunLengthEncoder2[] codes = null;
        short[] histogramSymbols = new short[imageSize];
        BlockChain refs = new BlockChain(Blocks[0].GetBlockSize(), memoryTracker);
        int maxTokens;
        cacheBits = (useColorCache ? 10 : 0);
        BlockChain bestRefs = JpegEncoderBase.Encode(packedWidth, GetHeight(), GetIndexBuffer(), quality, fastMode, ref cacheBits, GetControlBuffer(), Blocks, memoryTracker);
        // refs receives a copy of the chosen references and is sized like Blocks[0].
        refs.CopyFrom(bestRefs);
        histograms = new PixelNodeSet((int)imageSize, cacheBits);
        // Two working sets: entry 1 is the running candidate and entry 0 is scratch for
        // ReduceNodes.
        tempHistograms = new PixelNodeSet(2, cacheBits);
        BuildHistograms(packedWidth, GetHeight(), refs, quality, fastMode, histograms, tempHistograms, histogramSymbols);
        histogramCount = histograms.GetCount();
        // Five codes per histogram. Every later loop over 5 * histogramCount relies on this
        // layout.
        codes = new RunLengthEncoder2[5 * histogramCount];
        for (i = 0; i < codes.Length; i++)
        {
            codes[i] = new RunLengthEncoder2();
        }

        EntropyEncoder.ComputeHistograms(histograms, codes);
        // Dropping these references lets the histogram sets be collected before the codes are
        // written.
        histograms = null;
        tempHistograms = null;
        // A 1 bit followed by the 4-bit cache width. For 10 that is 1 and then 1010; without a
        // cache, a single 0 bit.
        if (cacheBits > 0)
        {
            GetDataBuffer().WriteBits(1, 1);
            GetDataBuffer().WriteBits(cacheBits, 4);
        }
        else
        {
            GetDataBuffer().WriteBits(0, 1);
        }

        // The histogram image is written only when more than one histogram remains. With one,
        // every tile uses the same five codes and no map is needed.
        int useHistogramImage = System.Convert.ToInt32(histogramCount > 1);
        GetDataBuffer().WriteBits(useHistogramImage, 1);
        if (useHistogramImage != 0)
        {
            int[] histogramImage = new int[imageSize];
            int maxIndex = 0;
            for (i = 0; i < imageSize; i++)
            {
                // Symbols are read through ushort so values above 32767 stay positive, and each is
                // shifted into bit 8 and above. maxIndex ends as the largest symbol plus one;
                // symbols {0, 3, 1} give 4. histogramCount is then replaced so only referenced
                // code groups are written.
                int symbol = ((ushort)histogramSymbols[i]);
                histogramImage[i] = ((symbol << 8));
                if (symbol >= maxIndex)
                {
                    maxIndex = symbol + 1;
                }
            }

            histogramCount = maxIndex;
            // histogramBits lies in 2..9, so subtracting 2 gives 0..7, which fits the 3-bit field.
            GetDataBuffer().WriteBits(histogramBits - 2, 3);
            EntropyEncoder.EncodeSubImage(histogramImage, GetControlBuffer(), Blocks, IndexTables.CeilShift(packedWidth, histogramBits), IndexTables.CeilShift(GetHeight(), histogramBits), quality, GetDataBuffer(), memoryTracker);
        }

        maxTokens = 0;
        // The node array and the token buffer are shared scratch space. tokens is sized to the
        // longest code so one buffer serves every StoreHuffmanCode call.
        huffmanNodes = new HuffmanNode[57];
        MathUtils.FillArray(huffmanNodes, default(HuffmanNode), false);
        for (i = 0; i < 5 * histogramCount; i++)
        {
            RunLengthEncoder2 code = codes[i];
            if (maxTokens < code.GetLength())
            {
                maxTokens = code.GetLength();
            }
        }

        tokens = new BytePair[maxTokens];
        MathUtils.FillArray(tokens, default(BytePair));
        for (i = 0; i < 5 * histogramCount; i++)
        {
            RunLengthEncoder2 code = codes[i];
            EntropyEncoder.StoreHuffmanCode(huffmanNodes, tokens, code, GetDataBuffer());
            // Each code is released right after it is stored.
            EntropyEncoder.ReleaseCode(code);
        }

        // headerSize is how far the buffer grew from startPosition through the code definitions.
        // dataSize is what StoreImageData adds after that. Both are in GetSize units.
        headerSize = (int)(GetDataBuffer().GetSize() - startPosition);
        EntropyEncoder.StoreImageData(packedWidth, histogramBits, refs, histogramSymbols, codes, GetDataBuffer());
        dataSize = (int)(GetDataBuffer().GetSize() - startPosition - headerSize);
    }

    /// <summary>
    /// Packing runs before the palette is rewritten below, because both packing paths compare
    /// pixels against the original palette values.
    /// </summary>
    private void EncodePalette()
    {
        IList<int> pixels = layer.GetPixels();
        byte[] row = null;
        int bitsShift;
        // 1 or 2 colors give bitsShift 3, 3 or 4 give 2, 5 to 16 give 1, and more give 0. For
        // example, 10 colors pack two indices per int.
        if (paletteSize <= 4)
        {
            bitsShift = ((paletteSize <= 2) ? 3 : 2);
        }
        else
        {
            bitsShift = ((paletteSize > 16) ? 0 : 1);
        }

        AllocateIndexBuffer(IndexTables.CeilShift(GetWidth(), bitsShift));
        IList<int> packed = GetIndexBuffer().GetItems();
        row = new byte[GetWidth()];
        PackPixels(pixels, 0, packed, 0, bitsShift, row);
        // The palette record is a 1 bit, the value 3 in 2 bits, and the size minus one in 8 bits.
        // That field can hold only sizes 1 to 256.
        GetDataBuffer().WriteBits(1, 1);
        GetDataBuffer().WriteBits(3, 2);
        GetDataBuffer().WriteBits(paletteSize - 1, 8);
        // The loop runs from the last entry down, so each entry is combined with its predecessor's
        // original value. Going upward would combine it with an already rewritten entry.
        for (int i = paletteSize - 1; i >= 1; i--)
        {
            int previous = i - 1;
            palette[i] = IndexTables.SwapRedBlue(palette[i], palette[previous]);
        }

        // The rewritten palette is encoded as a paletteSize x 1 sub-image at a fixed quality of
        // 20.
        EntropyEncoder.EncodeSubImage(palette, GetControlBuffer(), Blocks, paletteSize, 1, 20, GetDataBuffer(), memoryTracker);
    }

    /// <summary>
    /// Starts from 9 with a palette or 7 without, minus the level. It grows until the tile grid has
    /// at most 2600 cells, then clamps to 2..9. For example, level 6 without a palette starts at 1;
    /// on a small image the loop stops at once and the clamp returns 2.
    /// </summary>
    private int ComputeHistogramBits()
    {
        int bits = (usePalette ? 9 : 7) - options.Level;
        while (true)
        {
            if (IndexTables.CeilShift(GetWidth(), bits) * IndexTables.CeilShift(GetHeight(), bits) <= 2600)
            {
                break;
            }

            bits++;
        }

        return (bits < 2) ? 2 : ((bits <= 9) ? bits : 9);
    }

    private void BuildHistograms(int width, int height, BlockChain refs, int quality, bool fastMode, PixelNodeSet histograms, PixelNodeSet tempHistograms, short[] symbols)
    {
        // With histogramBits 0 the whole image is one tile.
        int histogramWidth = ((histogramBits == 0) ? 1 : IndexTables.CeilShift(width, histogramBits));
        int histogramHeight = ((histogramBits == 0) ? 1 : IndexTables.CeilShift(height, histogramBits));
        int imageSize = histogramWidth * histogramHeight;
        int combineBins = (fastMode ? 4 : 64);
        short[] binMap = null;
        int binStride = imageSize + 1;
        PixelNodeSet original = new PixelNodeSet(imageSize, cacheBits);
        // Entropy combining runs only with more than twice combineBins histograms and a quality
        // below 100. In fast mode that means more than 8 histograms, otherwise more than 128.
        bool entropyCombine = original.GetCount() > combineBins * 2 && quality < 100;
        if (entropyCombine)
        {
            binMap = new short[binStride * combineBins];
        }

        original.LoadFromSource(width, histogramBits, refs);
        histograms.CopyFrom(original);
        HistogramSet2 current = tempHistograms.GetNodes()[1];
        if (entropyCombine)
        {
            double costFactor = HistogramSet2.GetCostScale(imageSize, quality);
            original.BuildIndex(binMap, fastMode);
            current = histograms.ApplyUpdates(current, binMap, binStride, combineBins, costFactor, fastMode);
        }

        // Greedy reduction runs unless fast mode already combined by entropy. The threshold is
        // floor(1 + q^3 * 99) with q = quality/100: quality 75 gives 1 + 0.421875*99 = 42.77, so
        // 42; quality 100 gives 100; quality 0 gives 1.
        if (!fastMode || !entropyCombine)
        {
            double ratio = ((double)quality / 100.0);
            int threshold = (int)(1.0 + ratio * ratio * ratio * 99.0);
            current = histograms.ReduceNodes(tempHistograms.GetNodes()[0], current, quality, threshold);
            // The linkage is built only if the reduction brought the count down to the threshold
            // or below.
            if (histograms.GetCount() <= threshold)
            {
                histograms.BuildLinkage(current);
            }
        }

        // Each tile's symbol is set to the nearest final histogram, measured against the per-tile
        // histograms kept in original.
        histograms.AssignNearest(original, symbols);
    }

    /// <summary>
    /// Greedy ordering. For each position i, it scans entries i..count-1 for the lowest
    /// ComputeEntropyCost against the previously placed color, and ties keep the earlier entry. The
    /// winner is swapped into palette slot i, and previous is then read from colors[i].
    /// </summary>
    private void OptimizePaletteOrder(int[] colors, int count)
    {
        int previous = 0;
        for (int i = 0; i < count; i++)
        {
            int best = i;
            int bestCost = int.MaxValue;
            for (int j = i; j < count; j++)
            {
                int cost = HistogramHelper.ComputeEntropyCost(colors[j], previous);
                if (bestCost > cost)
                {
                    bestCost = cost;
                    best = j;
                }
            }

            MathUtils.Swap(ref palette[best], ref palette[i]);
            previous = colors[i];
        }
    }

    /// <summary>
    /// A pixel equal to the last matched color reuses its index without a search. A pixel matching
    /// no entry keeps the previous index. The final color and index are written back for the next
    /// row.
    /// </summary>
    private void MapRowToPalette(ref int lastColor, ref int lastIndex, IList<int> source, int offset, byte[] row)
    {
        int index = lastIndex;
        int color = lastColor;
        for (int i = 0; i < GetWidth(); i++)
        {
            int pixel = source[offset + i];
            if (pixel != color)
            {
                for (int j = 0; j < paletteSize; j++)
                {
                    if (pixel == palette[j])
                    {
                        index = j;
                        color = pixel;
                        break;
                    }
                }
            }

            row[i] = (byte)index;
        }

        lastIndex = index;
        lastColor = color;
    }

    private void Initialize(Stream stream, EncoderOptions2 encoderOptions)
    {
        options = encoderOptions;
        outputStream = stream;
    }

    /// <summary>
    /// Finishes the buffer, then writes a 4-byte big-endian tag, a 4-byte little-endian chunk size
    /// (data plus one prefix byte), the prefix byte, the data, and a zero byte when the size is
    /// odd. For 100 data bytes: chunkSize 101, padding 1, totalSize 114, and the return value is
    /// 122. Without an output stream nothing is written, but the size is still returned.
    /// </summary>
    private int WriteHeader()
    {
        GetDataBuffer().Finish();
        int dataLength = GetDataBuffer().GetSize();
        int chunkSize = 1 + dataLength;
        int padding = chunkSize & 1;
        int totalSize = 12 + chunkSize + padding;
        if (outputStream != null)
        {
            outputStream.Write(BinaryHelpers2.ToBigEndianBytes(1448097868), 0, 4);
            byte[] array = BinaryHelpers2.ToLittleEndianBytes(chunkSize);
            outputStream.Write(array, 0, array.Length);
            outputStream.Write(new byte[1] { 47 }, 0, 1);
            GetDataBuffer().WriteTo(outputStream);
            if (padding != 0)
            {
                byte[] buffer = new byte[1];
                outputStream.Write(buffer, 0, 1);
            }
        }

        return 8 + totalSize;
    }

    private void WriteImageSize()
    {
        // Dimensions are stored minus one in 14 bits each, so sizes 1 to 16384 fit; a width of 640
        // is written as 639.
        int width = GetWidth() - 1;
        int height = GetHeight() - 1;
        GetDataBuffer().WriteBits(width, 14);
        GetDataBuffer().WriteBits(height, 14);
    }

    private void WriteAlphaFlag(bool hasAlpha)
    {
        // A 1-bit alpha flag followed by three zero bits.
        GetDataBuffer().WriteBits(System.Convert.ToInt32(hasAlpha), 1);
        GetDataBuffer().WriteBits(0, 3);
    }
}
#endregion

#region BlockCollection
/// <summary>
/// A counted list of child header blocks. The bytes it was built from are kept and written back
/// unchanged until the timestamp is modified.
/// </summary>
[Configuration(FormatKind.Psd)]
[Label]
internal sealed class BlockCollection : ImageHeaderBase
{
    /// <summary>
    /// Either the parsed blocks or, after a parse failure or default construction, a single
    /// timestamped block.
    /// </summary>
    [Serialized]
    private ImageHeaderBase[] children;
    [Serialized]
    private TimestampedBlock timestampBlock = null;
    /// <summary>
    /// When non-null, size and serialization use these bytes instead of the children.
    /// </summary>
    [Serialized]
    private byte[] rawData = null;

    [DefaultConstructor]
    public BlockCollection()
    {
        CreateDefaultChildren();
        FindTimestampBlock();
    }

    /// <summary>
    /// Any exception while parsing discards the partial result and falls back to the default child,
    /// but rawData keeps the bytes either way.
    /// </summary>
    public BlockCollection(byte[] data)
    {
        rawData = data;
        try
        {
            children = ReadChildren(data);
        }
        catch
        {
            CreateDefaultChildren();
        }

        FindTimestampBlock();
    }

    /// <summary>
    /// Returns a DateTime of zero ticks when there is no timestamped child.
    /// </summary>
    public DateTime GetTimestamp()
    {
        if (timestampBlock != null)
        {
            return timestampBlock.GetTimestamp();
        }
        else
        {
            return new DateTime(0L);
        }
    }

    /// <summary>
    /// Clearing rawData makes the next serialization rebuild from the children, so the new
    /// timestamp is written. Without a timestamped child nothing changes and the raw bytes remain.
    /// </summary>
    public void SetTimestamp(DateTime value)
    {
        if (timestampBlock != null)
        {
            timestampBlock.SetTimestamp(value);
            rawData = null;
        }
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    public override int GetVersion()
    {
        return 1936223588;
    }

    /// <summary>
    /// Without raw bytes the size is a 4-byte count plus each child's own size plus 16 per child,
    /// then AlignUp. Two children of 10 and 20 give 4 + 26 + 36 = 66 before alignment.
    /// </summary>
    public override int GetFlags()
    {
        if (rawData != null)
        {
            return rawData.Length;
        }

        int totalSize = 1 * 4;
        foreach (ImageHeaderBase child in children)
        {
            totalSize += (child.GetFlags() + 16);
        }

        totalSize = Alignment.AlignUp(totalSize);
        return totalSize;
    }

    public override int GetReserved()
    {
        return 6;
    }

    internal ImageHeaderBase[] GetChildren()
    {
        return children;
    }

    /// <summary>
    /// Writes to the stream: the signature, then either the raw bytes or the child count and each
    /// child in order.
    /// </summary>
    public override void ReadFields(StreamContainer stream, int version)
    {
        WriteSignature(stream);
        if (rawData != null)
        {
            stream.Write(rawData);
        }
        else
        {
            // A 4-byte big-endian count, the same form ReadChildren reads first.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(children.Length));
            foreach (ImageHeaderBase child in children)
            {
                child.ReadFields(stream, version);
            }
        }
    }

    private void CreateDefaultChildren()
    {
        TimestampedBlock block = new TimestampedBlock();
        children = new ImageHeaderBase[] { block };
    }

    /// <summary>
    /// Reads the children.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns></returns>
    private ImageHeaderBase[] ReadChildren(byte[] data)
    {
        // Copies the bytes into a memory stream and reads a 4-byte big-endian child count; a
        // negative count yields an empty array. Each child comes from the format registry. When
        // the registry returns null, a 16-byte header is read instead: its ints at offsets 0 and 4
        // build a RawBlock and the int at 12 gives the data length. The container is disposed in
        // finally, and exceptions reach the constructor.
        MemoryStream mStream = new MemoryStream();
        mStream.Write(data, 0, data.Length);
        mStream.Position = 0;
        StreamContainer input = new StreamContainer(mStream, true);
        try
        {
            input.Seek(0L, SeekOrigin.Begin);
            var resultList = new List<ImageHeaderBase>();
            var numberOfSubBlocks = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(input, 4L), 0);
            for (var i = 0; i < numberOfSubBlocks; i++)
            {
                ImageHeaderBase child = ImageFormatRegistry.LoadImage(input.Stream, 1);
                if (child == null)
                {
                    var headerData = PsdStrings.ReadBytes(input, 16L);
                    var rawBlock = new RawBlock(BigEndianConverter.ReadBigEndianInt32(headerData, 0), BigEndianConverter.ReadBigEndianInt32(headerData, 4));
                    var dataLength = BigEndianConverter.ReadBigEndianInt32(headerData, 12);
                    // A negative length or one longer than the remaining bytes throws before
                    // anything is allocated.
                    if (dataLength < 0 || dataLength > input.Stream.Length - input.Stream.Position)
                    {
                        throw new PsdImageException("Block data length exceeds the available data.");
                    }

                    rawBlock.SetData(PsdStrings.ReadBytes(input, dataLength));
                    child = rawBlock;
                }

                resultList.Add(child);
            }

            return resultList.ToArray();
        }
        finally
        {
            input.Dispose();
        }
    }

    /// <summary>
    /// The first timestamped child wins; later ones are never read or changed through this class.
    /// </summary>
    private void FindTimestampBlock()
    {
        foreach (ImageHeaderBase child in children)
        {
            if (child is TimestampedBlock)
            {
                timestampBlock = (TimestampedBlock)child;
                break;
            }
        }
    }
}
#endregion

#region IntMath
/// <summary>
/// Small integer helpers built on shifts and rounding divisions.
/// </summary>
internal static class IntMath
{
    /// <summary>
    /// Floor of log base 2: 10 goes 10, 5, 2, 1 and returns 3. Zero, one and negative values return
    /// 0.
    /// </summary>
    public static int Log2(int value)
    {
        int num = 0;
        while (value > 1)
        {
            value >>= 1;
            num++;
        }

        return num;
    }

    public static int ShiftRight(int value, int shift)
    {
        return value >> shift;
    }

    /// <summary>
    /// Ceiling division for positive operands: (10 + 3) / 4 = 3.
    /// </summary>
    public static int DivideRoundUp(int value, int divisor)
    {
        return (value + divisor - 1) / divisor;
    }

    public static uint DivideRoundUpUnsigned(uint value, uint divisor)
    {
        return (uint)((value + divisor - 1) / divisor);
    }

    /// <summary>
    /// Ceiling of a shift: 10 shifted by 2 gives (10 + 3) &gt;&gt; 2 = 3.
    /// </summary>
    public static int ShiftRoundUp(int value, int shift)
    {
        return (value + (1 << shift) - 1) >> shift;
    }

    public static int Max(int a, int b)
    {
        return Math.Max(a, b);
    }

    public static uint MaxUnsigned(uint a, uint b)
    {
        return Math.Max(a, b);
    }

    public static uint MinUnsigned(uint a, uint b)
    {
        return Math.Min(a, b);
    }

    public static int Min(int a, int b)
    {
        return Math.Min(a, b);
    }

    /// <summary>
    /// Multiplies in long, then divides by 8192 with rounding. Addition binds tighter than the
    /// shift, and bit 12 added to itself carries into bit 13 when set. 3*4096 = 12288 (1.5 units)
    /// gives (12288 + 4096) &gt;&gt; 13 = 2, while 5*1000 = 5000 gives 9096 &gt;&gt; 13 = 1.
    /// </summary>
    public static int MultiplyRound(int a, int b)
    {
        long num = (long)a * (long)b;
        return (int)(num + (num & 4096) >> 13);
    }
}
#endregion

#region CdrRasterizer
/// <summary>
/// Holds the per-page state that document handlers read and update while Render walks a CDR
/// document.
/// </summary>
internal sealed class CdrRasterizer : DisposableObject
{
    private readonly VectorRenderer2 renderer;

    private readonly int pageIndex;

    private double scaleX;

    private double scaleY;

    private readonly CdrDocument document;

    private int layerIndex;

    /// <summary>
    /// Map from clip id to object list, set by PreparePowerClips before rendering starts.
    /// </summary>
    private SortedDictionary<short, CdrListObjects> powerClips;

    /// <summary>
    /// Memory tracker taken from the clip group's context when there is one, otherwise from the
    /// image.
    /// </summary>
    private readonly MemoryTracker pageInfo;

    private CdrReader clipGroup;
    private float translateX;
    private float translateY;
    private float extentX;
    private float extentY;
    private SizeF boundsSize;
    private bool hasOutline;
    private CdrFill fillStyle;
    private byte opacity;

    /// <summary>
    /// The chained constructor runs first while clipGroup is still null, so pageInfo comes from the
    /// image. For a CdrImage it is then replaced by the reader's context when both are non-null.
    /// </summary>
    public CdrRasterizer(ICdrImage cdrImage, VectorRasterizationOptions vectorRasterizationOptions, CdrReader reader) : this(cdrImage, vectorRasterizationOptions)
    {
        SetClipGroup(reader);
        if (cdrImage is CdrImage)
        {
            pageInfo = GetClipGroup()?.GetContext() ?? pageInfo;
        }
    }

    public CdrRasterizer(ICdrImage cdrImage, VectorRasterizationOptions vectorRasterizationOptions)
    {
        renderer = new VectorRenderer2(vectorRasterizationOptions);
        var cdrImage2 = cdrImage as CdrImage;
        if (cdrImage2 != null)
        {
            // A whole document renders page index 1 when it has more than one page, otherwise 0.
            pageIndex = ((cdrImage2.CdrDocument.PagesCount > 1) ? 1 : 0);
            pageInfo = GetClipGroup()?.GetContext() ?? cdrImage2.GetMemoryTracker();
        }
        else
        {
            var cdrImagePage = cdrImage as CdrImagePage;
            // Only CdrImage and CdrImagePage are accepted; any other type throws before the
            // document is stored.
            if (cdrImagePage == null)
            {
                throw new ArgumentException(StringTable.GetString(1522915636), StringTable.GetString(1522915590));
            }

            pageInfo = cdrImagePage.GetMemoryTracker();
            // For versions above 300 the page number is shifted up by one.
            if (cdrImage.CdrDocument.Version > 300)
            {
                pageIndex = cdrImagePage.PageNumber + 1;
            }
            else
            {
                pageIndex = cdrImagePage.PageNumber;
            }
        }

        document = cdrImage.CdrDocument;
    }

    public VectorRenderer2 GetOptions()
    {
        return renderer;
    }

    public double GetScaleX()
    {
        return scaleX;
    }

    public void SetScaleX(double value)
    {
        scaleX = value;
    }

    public double GetScaleY()
    {
        return scaleY;
    }

    public void SetScaleY(double value)
    {
        scaleY = value;
    }

    public CdrDocument GetDocument()
    {
        return document;
    }

    public int GetLayerIndex()
    {
        return layerIndex;
    }

    public void SetLayerIndex(int value)
    {
        layerIndex = value;
    }

    public SortedDictionary<short, CdrListObjects> GetPowerClips()
    {
        return powerClips;
    }

    public void SetPowerClips(SortedDictionary<short, CdrListObjects> value)
    {
        powerClips = value;
    }

    public MemoryTracker GetPageInfo()
    {
        return pageInfo;
    }

    public CdrReader GetClipGroup()
    {
        return clipGroup;
    }

    public void SetClipGroup(CdrReader value)
    {
        clipGroup = value;
    }

    internal float GetTranslateX()
    {
        return translateX;
    }

    internal void SetTranslateX(float value)
    {
        translateX = value;
    }

    internal float GetTranslateY()
    {
        return translateY;
    }

    internal void SetTranslateY(float value)
    {
        translateY = value;
    }

    internal float GetExtentX()
    {
        return extentX;
    }

    internal void SetExtentX(float value)
    {
        extentX = value;
    }

    internal float GetExtentY()
    {
        return extentY;
    }

    internal void SetExtentY(float value)
    {
        extentY = value;
    }

    internal SizeF GetBoundsSize()
    {
        return boundsSize;
    }

    internal void SetBoundsSize(SizeF value)
    {
        boundsSize = value;
    }

    internal bool GetHasOutline()
    {
        return hasOutline;
    }

    internal void SetHasOutline(bool value)
    {
        hasOutline = value;
    }

    internal CdrFill GetFillStyle()
    {
        return fillStyle;
    }

    internal void SetFillStyle(CdrFill value)
    {
        fillStyle = value;
    }

    internal byte GetOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(byte value)
    {
        opacity = value;
    }

    /// <summary>
    /// When the factory returns no handler, nothing is rendered and power clips are not prepared.
    /// Otherwise the clips are prepared first, so the handler can find them through GetPowerClips.
    /// </summary>
    internal void Render()
    {
        var documentRender = CdrObjectFactory3.CreateHandler(GetDocument());
        if (documentRender != null)
        {
            PreparePowerClips();
            var context = new RenderContext();
            context.SetPageIndex(pageIndex);
            var context2 = context;
            documentRender.RenderRecursive(this, GetDocument(), context2);
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (renderer != null)
        {
            renderer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Sets the power clips.
    /// </summary>
    private void PreparePowerClips()
    {
        // If every clip id is a key in the document's PowerClips, that dictionary itself is
        // shared, not copied. Otherwise a new one pairs clip ids in list order with PowerClips
        // values in ascending key order. Once the values run out the last one is reused, and if
        // PowerClips is empty every value is null. A duplicate id keeps the value of its last
        // occurrence. Example: ids [5, 7, 9] with {1: A, 2: B} give 5: A, 7: B, 9: B.
        int length = GetDocument().ClipIds.Count;
        var flag = false;
        for (var i = 0; i < length; i++)
        {
            if (!GetDocument().PowerClips.ContainsKey(GetDocument().ClipIds[i]))
            {
                flag = true;
                break;
            }
        }

        if (!flag)
        {
            SetPowerClips(GetDocument().PowerClips);
            return;
        }
        SetPowerClips(new SortedDictionary<short, CdrListObjects>());
        CdrListObjects cdrListObjects;
        var enumerator = GetDocument().PowerClips.GetEnumerator();
        cdrListObjects = null;
        foreach (var key in GetDocument().ClipIds)
        {
            if (enumerator.MoveNext())
            {
                cdrListObjects = enumerator.Current.Value;
            }

            if (GetPowerClips().ContainsKey(key))
            {
                GetPowerClips().Remove(key);
            }

            GetPowerClips().Add(key, cdrListObjects);
        }
    }
}
#endregion

#region ChunkInfo
/// <summary>
/// A mutable record of a chunk's kind, offset, length, checksum and byte sections. Nothing is
/// validated, and the setters keep array references as given.
/// </summary>
internal sealed class ChunkInfo
{
    private byte kind;
    private uint offset;
    private uint length;
    private uint checksum;
    private byte[] headerBytes;
    private byte[] bodyBytes;
    private byte[] footerBytes;

    public ChunkInfo()
    {
    }

    public byte GetKind()
    {
        return kind;
    }

    public void SetKind(byte value)
    {
        kind = value;
    }

    public uint GetOffset()
    {
        return offset;
    }

    public void SetOffset(uint value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public byte[] GetHeaderBytes()
    {
        return headerBytes;
    }

    public void SetHeaderBytes(byte[] value)
    {
        headerBytes = value;
    }

    public byte[] GetBodyBytes()
    {
        return bodyBytes;
    }

    public void SetBodyBytes(byte[] value)
    {
        bodyBytes = value;
    }

    public byte[] GetFooterBytes()
    {
        return footerBytes;
    }

    public void SetFooterBytes(byte[] value)
    {
        footerBytes = value;
    }
}
#endregion

#region GradientFill
/// <summary>
/// Gradient fill settings. The scalar setters raise Changed only when the value differs, and
/// ApplyStyle copies the stops into a style document.
/// </summary>
[Label]
internal sealed class GradientFill : HatchBase
{
    private Color color;

    private bool flag1;

    private bool flag2;

    private bool flag3;

    private double weight;

    private int index;

    private GradientShape palette;

    private double minSize;

    private double maxSize;

    private IColorStop[] swatches;

    private IMetrics[] layers;

    private ValuePairSettings settings;

    private WebpDocument styleDocument;

    private string name;

    /// <summary>
    /// Defaults: index 100 plus the default color and opacity stops from GradientOverlayOptions.
    /// </summary>
    public GradientFill()
    {
        settings = new ValuePairSettings();
        styleDocument = new WebpDocument();
        index = 100;
        name = StringTable.GetString(1522728637);
        swatches = GradientOverlayOptions.CreateDefaultColorStops();
        layers = GradientOverlayOptions.CreateDefaultOpacityStops();
    }

    public override Color GetColor()
    {
        return color;
    }

    public override void SetColor(Color value)
    {
        if (color == value)
        {
            return;
        }

        color = value;
        RaiseChanged();
    }

    public override bool GetFlag1()
    {
        return flag1;
    }

    public override void SetFlag1(bool value)
    {
        if (flag1 == value)
        {
            return;
        }

        flag1 = value;
        RaiseChanged();
    }

    public override bool GetFlag2()
    {
        return flag2;
    }

    public override void SetFlag2(bool value)
    {
        if (flag2 == value)
        {
            return;
        }

        flag2 = value;
        RaiseChanged();
    }

    public override bool GetFlag3()
    {
        return flag3;
    }

    public override void SetFlag3(bool value)
    {
        if (flag3 == value)
        {
            return;
        }

        flag3 = value;
        RaiseChanged();
    }

    public override double GetWeight()
    {
        return weight;
    }

    /// <summary>
    /// The equality test comes first. A value outside -180..180 then throws PsdFormatException2 and
    /// leaves the old value in place.
    /// </summary>
    public override void SetWeight(double value)
    {
        if (weight == value)
        {
            return;
        }

        if (value < -180 || value > 180)
        {
            throw new PsdFormatException2(StringTable.GetString(1522728621));
        }

        weight = value;
        RaiseChanged();
    }

    public override int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Accepted range is 1 to 1000; anything else throws and leaves the old value.
    /// </summary>
    public override void SetIndex(int value)
    {
        if (index == value)
        {
            return;
        }

        if (value < 1 || value > 1000)
        {
            throw new PsdFormatException2(StringTable.GetString(1522727295));
        }

        index = value;
        RaiseChanged();
    }

    public override GradientShape GetPalette()
    {
        return palette;
    }

    public override void SetPalette(GradientShape value)
    {
        if (palette == value)
        {
            return;
        }

        palette = value;
        RaiseChanged();
    }

    public override string GetName()
    {
        return name;
    }

    public override void SetName(string value)
    {
        if (name == value)
        {
            return;
        }

        name = value;
        RaiseChanged();
    }

    /// <summary>
    /// Rebuilds the opacity stops, then the color stops, sets the caption from the name, and writes
    /// into style. A style that is not a NamedGroupRecord makes the cast throw
    /// InvalidCastException.
    /// </summary>
    public override void ApplyStyle(WmfObjectBase style)
    {
        styleDocument.SetAlphas(BuildOpacityStops(layers));
        styleDocument.SetColors(BuildColorStops(swatches));
        styleDocument.SetCaption(name);
        var record = (NamedGroupRecord)style;
        styleDocument.WriteTo(record);
    }

    public override double GetMinSize()
    {
        return minSize;
    }

    public override void SetMinSize(double value)
    {
        if (minSize == value)
        {
            return;
        }

        minSize = value;
        RaiseChanged();
    }

    public override double GetMaxSize()
    {
        return maxSize;
    }

    public override void SetMaxSize(double value)
    {
        if (maxSize == value)
        {
            return;
        }

        maxSize = value;
        RaiseChanged();
    }

    public FillKind GetGradientKind()
    {
        return FillKind.Gradient;
    }

    public override IColorStop[] GetSwatches()
    {
        return swatches;
    }

    /// <summary>
    /// Raises no Changed event; the new stops reach the style document only on the next ApplyStyle.
    /// </summary>
    public override void SetSwatches(IColorStop[] value)
    {
        swatches = value;
    }

    public override IMetrics[] GetLayers()
    {
        return layers;
    }

    public override void SetLayers(IMetrics[] value)
    {
        layers = value;
    }

    /// <summary>
    /// Handlers are detached before the list is cleared, so stops being dropped stop forwarding
    /// their changes. An existing list in the document is reused, and each copied stop is set to
    /// absolute mode. Handlers are then attached to the stops in the document's current list, so
    /// edits there raise Changed on this fill.
    /// </summary>
    private List<ShadowEffect> BuildColorStops(IColorStop[] colorStops)
    {
        DetachColorHandlers();
        var list = styleDocument.GetColors();
        if (list == null)
        {
            list = new List<ShadowEffect>();
        }

        list.Clear();
        for (var i = 0; i < colorStops.Length; i++)
        {
            List<ShadowEffect> list2 = list;
            var colorStop = new ShadowEffect();
            colorStop.SetColor(colorStops[i].GetColor());
            colorStop.SetOffset(colorStops[i].GetOffset());
            colorStop.SetIndex(colorStops[i].GetIndex());
            colorStop.SetStyle(ColorStopMode.Absolute);
            list2.Add(colorStop);
        }

        AttachColorHandlers();
        return list;
    }

    private void DetachColorHandlers()
    {
        if (styleDocument == null || styleDocument.GetColors() == null)
        {
            return;
        }

        foreach (ShadowEffect t in styleDocument.GetColors())
        {
            t.RemoveChangedHandler(OnStopChanged);
        }
    }

    private void DetachOpacityHandlers()
    {
        if (styleDocument == null || styleDocument.GetAlphas() == null)
        {
            return;
        }

        foreach (BorderSettings t in styleDocument.GetAlphas())
        {
            t.RemoveChangedHandler(OnStopChanged);
        }
    }

    private void AttachOpacityHandlers()
    {
        if (styleDocument == null || styleDocument.GetAlphas() == null)
        {
            return;
        }

        foreach (BorderSettings t in styleDocument.GetAlphas())
        {
            t.AddChangedHandler(OnStopChanged);
        }
    }

    private void AttachColorHandlers()
    {
        if (styleDocument == null || styleDocument.GetColors() == null)
        {
            return;
        }

        foreach (ShadowEffect t in styleDocument.GetColors())
        {
            t.AddChangedHandler(OnStopChanged);
        }
    }

    private void OnStopChanged(object sender, EventArgs e)
    {
        RaiseChanged();
    }

    /// <summary>
    /// Same pattern as BuildColorStops for opacity stops, copying scale, depth and priority from
    /// each source stop.
    /// </summary>
    private List<BorderSettings> BuildOpacityStops(IMetrics[] opacityStops)
    {
        DetachOpacityHandlers();
        var list = styleDocument.GetAlphas();
        if (list == null)
        {
            list = new List<BorderSettings>();
        }

        list.Clear();
        for (var i = 0; i < opacityStops.Length; i++)
        {
            List<BorderSettings> list2 = list;
            var opacityStop = new BorderSettings();
            opacityStop.SetScale(opacityStops[i].GetScale());
            opacityStop.SetDepth(opacityStops[i].GetDepth());
            opacityStop.SetPriority(opacityStops[i].GetPriority());
            list2.Add(opacityStop);
        }

        AttachOpacityHandlers();
        return list;
    }
}
#endregion

#region RectangleExtensions2
internal static class RectangleExtensions2
{
    /// <summary>
    /// Mirrors a rectangle vertically inside a span of the given height: Y becomes height - Y -
    /// Height, so height 100, Y 10, Height 20 gives Y 70. X and size are unchanged, and applying it
    /// twice restores the input.
    /// </summary>
    public static Rectangle FlipRectangle(Rectangle rectangle, int height)
    {
        return new Rectangle(rectangle.X, height - rectangle.Y - rectangle.Height, rectangle.Width, rectangle.Height);
    }

    public static Rectangle FlipRectangle(Bounds2 bounds, int height)
    {
        return new Rectangle(bounds.GetX(), height - bounds.GetY() - bounds.GetHeight(), bounds.GetWidth(), bounds.GetHeight());
    }
}
#endregion

#region PsdBlockReader
/// <summary>
/// Reads one length-prefixed block and wraps its payload in the block type chosen by the kind given
/// at construction.
/// </summary>
[Label]
internal class PsdBlockReader
{
    private readonly int blockKind;

    public PsdBlockReader(int kind)
    {
        blockKind = kind;
    }

    protected ImageHeaderBase ReadBlock(StreamContainer stream, int version)
    {
        byte[] data = PsdStrings.ReadBytes(stream, 8L);
        ImageHeaderBase resultBlock;
        // The int at offset 4 of the first 8 bytes decides the length width: 8 bytes only for a
        // known signature with version 2, otherwise 4.
        bool extended = ImageHeaderBase.IsKnownSignature(BigEndianConverter.ReadBigEndianInt32(data, 4)) && version == 2;
        data = PsdStrings.ReadBytes(stream, extended ? 8 : 4);
        long length = extended ? BigEndianConverter.ReadBigEndianInt64(data, 0) : (long)BigEndianConverter.ReadBigEndianInt32(data, 0);
        // The length is checked against the remaining bytes before a block type is chosen, so an
        // oversized length throws without allocating.
        if (length < 0 || length > int.MaxValue || length > stream.Stream.Length - stream.Stream.Position)
        {
            throw new PsdImageException("Block length exceeds the available data.");
        }
        // Kind 16 gives a resource block and 32 a data block sized by the length. Any other kind
        // throws after the header has already been consumed.
        switch (blockKind)
        {
            case 16:
                resultBlock = new ImageResourceBlock2();
                break;
            case 32:
                resultBlock = new DataBlock2((int)length);
                break;
            default:
                throw new PsdImageException(StringTable.GetString(1522745217));
        }
        ((IByteBuffer)resultBlock).SetBytes(PsdStrings.ReadBytes(stream, length));
        return resultBlock;
    }
}
#endregion

#region ContainerLoader
[Label]
internal sealed class ContainerLoader : ImageLoaderBase
{
    public ContainerLoader()
    {
    }

    /// <summary>
    /// Reads 8 bytes and advances the stream. Returns true only when all 8 were read and both ints
    /// match the expected constants; a short stream returns false.
    /// </summary>
    public bool CanRead(StreamContainer stream, int version)
    {
        var headerBytes = new byte[4 + 4];
        var readHeaderBytes = stream.Read(headerBytes);
        var isBlockCollection = false;
        if (readHeaderBytes == 4 + 4)
        {
            var firstInt32 = BigEndianConverter.ReadBigEndianInt32(headerBytes, 0);
            var secondInt32 = BigEndianConverter.ReadBigEndianInt32(headerBytes, 4);
            isBlockCollection = firstInt32 == 943868237 && 1417180210 == secondInt32;
        }

        return isBlockCollection;
    }

    public ImageHeaderBase ReadContent(StreamContainer stream, int version)
    {
        // Seeks to absolute offset 8 regardless of where CanRead left the stream, then reads a
        // 4-byte big-endian size.
        stream.Seek(8L, SeekOrigin.Begin);
        var bytes = PsdStrings.ReadBytes(stream, 4L);
        int size = BigEndianConverter.ReadBigEndianInt32(bytes, 0);
        if (size < 0 || size > stream.Stream.Length - stream.Stream.Position)
        {
            throw new PsdImageException("Content length exceeds the available data.");
        }

        // The payload is read only after the size check, and the style serializer then parses it
        // into the layer data.
        bytes = PsdStrings.ReadBytes(stream, size);
        PsdLayerData layerData = new PsdLayerData();
        layerData.SetPayload(bytes);
        var styleSerializer = new StyleSerializer();
        styleSerializer.ReadStyles(layerData);
        return layerData;
    }
}
#endregion

#region DefaultFactory2
[Label]
internal sealed class DefaultFactory2 : IPageProvider
{
    /// <summary>
    /// Returns a new CadCircle on every call; nothing is shared between callers.
    /// </summary>
    public CadEntity5 GetPage()
    {
        return new CadCircle();
    }
}
#endregion
