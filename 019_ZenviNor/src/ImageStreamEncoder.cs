/*
 * Compresses a bitmap losslessly into a bit stream. Encode allocates its own bit writer, writes
 * the image size and alpha bits, runs Process and wraps the bits in a tagged chunk on the output
 * stream, while EncodeWithBuffer runs only Process into a caller's writer with the colour cache
 * off. Process calls Analyze to choose the palette, subtract-green, predict and cross-colour steps
 * and the histogram tile size, and runs those steps. EncodeImage then finds backward references,
 * clusters per-tile histograms, writes code trees and emits the symbols. Fields carry state
 * between steps, so picture must be set before width or height is read.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Encodes pixel data into a lossless compressed image stream.
/// </summary>
internal sealed partial class ImageStreamEncoder : ZenviNor.DisposableObject
{
    /// <summary>
    /// Passed to the bit writer, the match table, the reference lists and the transform and
    /// compression calls the encoder makes.
    /// </summary>
    private readonly CacheNode cache;
    /// <summary>
    /// Colour cache size in bits: EncodeImage starts it at 10 or 0 and EncoderBase.Encode may
    /// change it through ref; a nonzero value is written in 4 bits after a 1 flag bit.
    /// </summary>
    private int cacheBits;
    private CompressionOptions options;
    /// <summary>
    /// Row stride, in pixels, of the index image that EncodeImage compresses; Process sets it to
    /// the image width when pixels are copied unpacked.
    /// </summary>
    private int packedWidth;
    /// <summary>
    /// Log2 of the histogram tile edge, kept in 2..9 by ComputeHistogramBits.
    /// </summary>
    private int histogramBits;
    private bool lowEffort;
    /// <summary>
    /// Only the first paletteSize entries count; EncodePalette overwrites them with values combined
    /// with their predecessor, so after it runs they no longer hold the colours ApplyPalette
    /// matched against.
    /// </summary>
    private int[] palette;
    private int paletteSize;
    private BitmapDataReader picture;
    private Stream stream;
    private bool useCrossColor;
    private bool usePalette;
    private bool usePredict;
    private bool useSubtractGreen;
    private BlockEncoder transformEncoder;
    /// <summary>
    /// True only for the writer Encode allocates; a writer passed to EncodeWithBuffer is left for
    /// its caller to dispose.
    /// </summary>
    private bool ownsBuffer;
    private PixelBuffer8<int> indices;
    private BitWriter2 buffer;
    private RunMatcher table;
    private int depth;

    /// <summary>
    /// Two reference lists created by Analyze with the same chunk size and always passed together
    /// to the match search and block compression.
    /// </summary>
    public readonly NodeList3[] tableSlots = new NodeList3[2];

    /// <summary>
    /// Only stores the arguments; the stream may be null, in which case WriteStream writes nothing.
    /// </summary>
    public ImageStreamEncoder(Stream stream, CompressionOptions options, CacheNode cache)
    {
        this.cache = cache;
        this.Initialize(stream, options);
    }

    public PixelBuffer8<int> GetIndices()
    {
        return this.indices;
    }

    private void SetIndices(PixelBuffer8<int> value)
    {
        this.indices = value;
    }

    public BitWriter2 GetBuffer()
    {
        return this.buffer;
    }

    private void SetBuffer(BitWriter2 value)
    {
        this.buffer = value;
    }

    public RunMatcher GetTable()
    {
        return this.table;
    }

    private void SetTable(RunMatcher value)
    {
        this.table = value;
    }

    public int GetDepth()
    {
        return this.depth;
    }

    private void SetDepth(int value)
    {
        this.depth = value;
    }

    /// <summary>
    /// Reads through the current picture, so width and height are only available once Encode or
    /// EncodeWithBuffer has set it.
    /// </summary>
    public int GetWidth()
    {
        return this.picture.GetWidth();
    }

    public int GetHeight()
    {
        return this.picture.GetHeight();
    }

    public bool Encode(BitmapDataReader source, int width, int height)
    {
        this.picture = source;
        // Initial writer capacity is width*height in Graph mode and twice that otherwise, e.g.
        // 100x50 gives 5000 or 10000.
        int capacity = this.options.Subsampling == ImageMode.Graph ? width * height : width * height * 2;
        this.SetBuffer(new BitWriter2(capacity, this.cache));
        this.ownsBuffer = true;
        // Size and alpha bits go first; Process appends after them, and WriteStream emits
        // everything as one payload.
        this.WriteImageSize();
        this.WriteAlphaAndVersion(this.picture.IsLocked());
        this.Process(true);
        this.WriteStream();
        return true;
    }

    public bool EncodeWithBuffer(BitmapDataReader source, BitWriter2 writer)
    {
        this.picture = source;
        this.SetBuffer(writer);
        this.ownsBuffer = false;
        // No size header or chunk here, and false turns the colour cache off; the caller's writer
        // receives only the transform and image data.
        this.Process(false);
        return true;
    }

    public void Process(bool useCache)
    {
        int sharpness = (int)this.options.Sharpness;
        // Set before Analyze, which reads it to choose the transforms.
        this.lowEffort = this.options.Mode == 0;
        // Offset of this image's first bit in the writer, so EncodeImage can measure header and
        // data sizes even in a shared writer.
        long startPosition = this.GetBuffer().GetLength();
        int headerSize;
        int dataSize;
        this.Analyze();
        // Runs before the pixels are copied into the index image below, and only when no palette
        // will replace them with indices.
        if (!this.usePalette && this.options.Opacity < 100)
        {
            ImageRowCodec.EncodeBlock(this.GetWidth(), this.GetHeight(), this.options.Opacity, this.picture.GetBuffer());
        }
        if (this.usePalette)
        {
            this.EncodePalette();
        }
        // Without a palette the index image is still unset here; dnhv gets the full width, the
        // whole source buffer is copied in up to the index image's Count, and the stride becomes
        // the image width.
        if (this.GetIndices() == null)
        {
            this.dnhv(this.GetWidth());
            MemoryUtility.CopyList<int>(this.picture.GetBuffer(), 0L, (IList<int>)this.GetIndices(), 0L, (long)this.GetIndices().Count);
            this.packedWidth = this.GetWidth();
        }
        // The transforms run in a fixed order: subtract green, then predict, then cross colour,
        // which takes the stride and height of the index image.
        if (this.useSubtractGreen)
        {
            this.transformEncoder.ResetModel();
        }
        if (this.usePredict)
        {
            this.transformEncoder.EncodePlane(sharpness, this.lowEffort, this.cache);
        }
        if (this.useCrossColor)
        {
            this.transformEncoder.EncodeBlock(this.packedWidth, this.GetHeight(), sharpness, this.cache);
        }
        // One 0 bit follows all transform data, with or without a palette, and precedes the image
        // data EncodeImage writes.
        this.GetBuffer().WriteBits(0, 1);
        this.EncodeImage(sharpness, this.lowEffort, useCache, startPosition, out headerSize, out dataSize);
    }

    /// <summary>
    /// The index image and match table are disposed whenever set; the bit writer only when
    /// ownsBuffer says Encode created it.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        IDisposable disposable = this.GetIndices();
        if (disposable != null)
        {
            disposable.Dispose();
        }
        if (this.ownsBuffer)
        {
            disposable = this.GetBuffer();
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        disposable = this.GetTable();
        if (disposable != null)
        {
            disposable.Dispose();
        }
        base.ReleaseManagedResources();
    }

    private bool Analyze()
    {
        int pixelCount = this.GetWidth() * this.GetHeight();
        // A 100x50 image gives 5000 pixels and a chunk size of 4999/16+1 = 313, halved to 156 with
        // a palette; an empty image still gets 1 because -1/16 truncates to 0.
        int chunkSize = (pixelCount - 1) / 16 + 1;
        this.useCrossColor = false;
        this.usePredict = false;
        this.useSubtractGreen = false;
        this.usePalette = this.dnhw();
        // Computed from dnhw's palette answer before the ordering below can change usePalette, and
        // not recomputed afterwards.
        this.histogramBits = this.ComputeHistogramBits();
        this.SetDepth(HistogramHelpers.ClampValue(this.options.Mode, this.histogramBits));
        // At low effort, images without a palette get predict and subtract green but never cross
        // colour; images with a palette get none of them.
        if (this.lowEffort)
        {
            this.usePredict = !this.usePalette;
            this.useSubtractGreen = !this.usePalette;
            this.useCrossColor = false;
        }
        else
        {
            Ordering ordering;
            int redAndBlueState;
            // A false result returns before the match table and reference lists are created,
            // leaving them as they were.
            if (!HistogramHelpers.ComputeBestOrder(this.GetWidth(), this.GetHeight(), this.picture.GetBuffer(), this.usePalette, out ordering, out redAndBlueState))
            {
                return false;
            }
            this.usePalette = ordering == Ordering.Palette;
            this.useSubtractGreen = ordering == Ordering.SubtractGreen || ordering == Ordering.SpatialSubtractGreen;
            this.usePredict = ordering == Ordering.Spatial || ordering == Ordering.SpatialSubtractGreen;
            // Cross colour needs predict and a zero red-and-blue state from ComputeBestOrder.
            this.useCrossColor = redAndBlueState == 0 && this.usePredict;
        }
        this.SetTable(new RunMatcher(pixelCount, this.cache));
        if (this.usePalette)
        {
            chunkSize /= 2;
        }
        this.tableSlots[0] = new NodeList3(chunkSize, this.cache);
        this.tableSlots[1] = new NodeList3(chunkSize, this.cache);
        return true;
    }

    private void ApplyPalette(IList<int> source, int sourceOffset, IList<int> target, int targetOffset, int bits, byte[] row)
    {
        // The green-only path applies when every palette entry has zero bits outside bits 8..15,
        // tested with the 0xFFFF00FF mask.
        bool greenOnly = true;
        for (int k = 0; k < this.paletteSize; k++)
        {
            if ((this.palette[k] & 0xFFFF00FFL) != 0L)
            {
                greenOnly = false;
                break;
            }
        }
        if (greenOnly)
        {
            // Maps a green byte straight to its palette index; a pixel whose green byte matches no
            // entry gets index 0, the array default.
            byte[] lookup = new byte[256];
            for (int k = 0; k < this.paletteSize; k++)
            {
                int green = this.palette[k] >> 8 & 255;
                lookup[green] = (byte)k;
            }
            for (int y = 0; y < this.GetHeight(); y++)
            {
                for (int x = 0; x < this.GetWidth(); x++)
                {
                    int green = source[sourceOffset + x] >> 8 & 255;
                    row[x] = lookup[green];
                }
                this.PackRow(row, bits, target, targetOffset);
                sourceOffset += this.GetWidth();
                targetOffset += this.packedWidth;
            }
            return;
        }
        // The general path starts from the first palette colour at index 0 and carries the last
        // match across rows through MapRowToIndices.
        int lastPixel = this.palette[0];
        int lastIndex = 0;
        for (int y = 0; y < this.GetHeight(); y++)
        {
            this.MapRowToIndices(ref lastPixel, ref lastIndex, source, sourceOffset, row);
            this.PackRow(row, bits, target, targetOffset);
            sourceOffset += this.GetWidth();
            targetOffset += this.packedWidth;
        }
    }

    /// <summary>
    /// Packs a row of palette indices into bits 8 and up of each output pixel, with the top byte
    /// set to 0xFF.
    /// </summary>
    private void PackRow(byte[] row, int bits, IList<int> target, int targetOffset)
    {
        if (bits > 0)
        {
            // shift is the width of one index in bits: bits 1, 2 and 3 give 4, 2 and 1, packing 2,
            // 4 or 8 indices per output pixel.
            int shift = 1 << (3 - bits);
            int mask = (1 << bits) - 1;
            long code = 0xFF000000L;
            for (int i = 0; i < this.GetWidth(); i++)
            {
                // The word restarts at each group's first index and is written after every index,
                // so the last write of a group holds all of it; with bits 2, index i=5 lands at
                // bit 10 of target[1].
                int position = i & mask;
                if (position == 0)
                {
                    code = 0xFF000000L;
                }
                code |= row[i] << (8 + shift * position);
                target[targetOffset + (i >> bits)] = (int)code;
            }
            return;
        }
        // With bits 0 each index becomes one output pixel.
        for (int i = 0; i < this.GetWidth(); i++)
        {
            target[targetOffset + i] = (int)(0xFF000000L | row[i] << 8);
        }
    }

    private void EncodeImage(int sharpness, bool lowEffort, bool useCache, long startPosition, out int headerSize, out int dataSize)
    {
        // Number of histogram tiles: packedWidth 100, height 50 and 4 bits give 7 x 4 = 28.
        long histogramCount = 0xFFFFFFFFL & IndexMath.CeilDivideByPowerOfTwo(this.packedWidth, this.histogramBits) * IndexMath.CeilDivideByPowerOfTwo(this.GetHeight(), this.histogramBits);
        short[] histogramSymbols = new short[histogramCount];
        NodeList3 refs = new NodeList3(this.tableSlots[0].GetChunkSize(), this.cache);
        this.cacheBits = useCache ? 10 : 0;
        NodeList3 bestRefs = EncoderBase.Encode(this.packedWidth, this.GetHeight(), this.GetIndices(), sharpness, lowEffort, ref this.cacheBits, this.GetTable(), this.tableSlots, this.cache);
        // refs keeps its own copy of the chosen references; histogram building and symbol writing
        // read only this copy.
        refs.CopyFrom(bestRefs);
        // One histogram per tile to start with, plus two scratch entries for the clustering.
        ClusterSet histograms = new ClusterSet((int)histogramCount, this.cacheBits);
        ClusterSet scratch = new ClusterSet(2, this.cacheBits);
        this.BuildHistograms(this.packedWidth, this.GetHeight(), refs, sharpness, lowEffort, histograms, scratch, histogramSymbols);
        int histogramImageSize = histograms.Count();
        // Five code-length encoders per histogram cluster.
        CodeLengthEncoder[] codes = new CodeLengthEncoder[5 * histogramImageSize];
        for (int i = 0; i < codes.Length; i++)
        {
            codes[i] = new CodeLengthEncoder();
        }
        DeflateEncoder.ComputeCodeLengths(histograms, codes);

        if (this.cacheBits > 0)
        {
            this.GetBuffer().WriteBits(1, 1);
            this.GetBuffer().WriteBits(this.cacheBits, 4);
        }
        else
        {
            this.GetBuffer().WriteBits(0, 1);
        }

        // A histogram image is written only when there is more than one cluster; otherwise a
        // single 0 bit stands for it.
        int writeHistogramImage = histogramImageSize > 1 ? 1 : 0;
        this.GetBuffer().WriteBits(writeHistogramImage, 1);
        if (writeHistogramImage != 0)
        {
            // Each tile's cluster index goes into bits 8..15 of a pixel, and maxIndex ends one
            // above the largest index, e.g. 2 for indices {0, 1, 1}; it replaces the cluster count
            // for the tree loops below.
            int[] histogramImage = new int[histogramCount];
            int maxIndex = 0;
            for (int i = 0; i < histogramCount; i++)
            {
                int symbol = histogramSymbols[i] & 65535;
                histogramImage[i] = symbol << 8;
                if (symbol >= maxIndex)
                {
                    maxIndex = symbol + 1;
                }
            }
            histogramImageSize = maxIndex;
            // histogramBits is 2..9, so minus 2 it fits the 3 bits as 0..7.
            this.GetBuffer().WriteBits(this.histogramBits - 2, 3);
            DeflateEncoder.CompressBlock(histogramImage, this.GetTable(), this.tableSlots, IndexMath.CeilDivideByPowerOfTwo(this.packedWidth, this.histogramBits), IndexMath.CeilDivideByPowerOfTwo(this.GetHeight(), this.histogramBits), sharpness, this.GetBuffer(), this.cache);
        }

        int maxTokens = 0;
        HuffmanNode[] nodes = new HuffmanNode[57];
        MathUtil3.FillArray(nodes, default(HuffmanNode), false);
        // tokens is sized once for the largest code, so every tree below can reuse it.
        for (int i = 0; i < 5 * histogramImageSize; i++)
        {
            CodeLengthEncoder code = codes[i];
            if (maxTokens < code.GetCount())
            {
                maxTokens = code.GetCount();
            }
        }
        BytePair2[] tokens = new BytePair2[maxTokens];
        MathUtil3.FillArray(tokens, default(BytePair2));
        for (int i = 0; i < 5 * histogramImageSize; i++)
        {
            CodeLengthEncoder code = codes[i];
            DeflateEncoder.WriteSimpleTree(nodes, tokens, code, this.GetBuffer());
            // Runs after each tree is written and before WriteLzSymbols uses the codes.
            DeflateEncoder.ClearUnusedCodes(code);
        }
        // Header size counts from startPosition, so it includes the palette and transform data
        // Process wrote before this call.
        headerSize = (int)(this.GetBuffer().GetLength() - startPosition);
        DeflateEncoder.WriteLzSymbols(this.packedWidth, this.histogramBits, refs, histogramSymbols, codes, this.GetBuffer());
        dataSize = (int)(this.GetBuffer().GetLength() - startPosition - headerSize);
    }

    private void EncodePalette()
    {
        IList<int> source = this.picture.GetBuffer();
        int bits;
        // 1 or 2 colours give bits 3, 3 or 4 give 2, 5 to 16 give 1, and more than 16 give 0 with
        // no packing; e.g. width 100 with 3 colours gives ceil(100/4) = 25 index pixels per row.
        if (this.paletteSize <= 4)
        {
            bits = this.paletteSize <= 2 ? 3 : 2;
        }
        else
        {
            bits = this.paletteSize > 16 ? 0 : 1;
        }
        this.dnhv(IndexMath.CeilDivideByPowerOfTwo(this.GetWidth(), bits));
        IList<int> target = this.GetIndices().dsqb();
        byte[] row = new byte[this.GetWidth()];
        // Mapping to indices must happen before the palette is rewritten below.
        this.ApplyPalette(source, 0, target, 0, bits, row);
        this.GetBuffer().WriteBits(1, 1);
        this.GetBuffer().WriteBits(3, 2);
        // Palette size is written minus 1 in 8 bits, so sizes 1..256 fit.
        this.GetBuffer().WriteBits(this.paletteSize - 1, 8);
        // Runs from the end backwards so every entry is combined with its predecessor before that
        // predecessor changes.
        for (int i = this.paletteSize - 1; i >= 1; i--)
        {
            this.palette[i] = IndexMath.AddPackedChannels(this.palette[i], this.palette[i - 1]);
        }
        // The palette is compressed as a paletteSize x 1 image with quality 20.
        DeflateEncoder.CompressBlock(this.palette, this.GetTable(), this.tableSlots, this.paletteSize, 1, 20, this.GetBuffer(), this.cache);
    }

    private int ComputeHistogramBits()
    {
        // Example: 1000x1000 without a palette and Mode 4 starts at 3 bits; 125x125 = 15625 and
        // 63x63 = 3969 tiles both exceed 2600, so it grows to 5 with 32x32 = 1024 tiles.
        int bits = (this.usePalette ? 9 : 7) - this.options.Mode;
        while (IndexMath.CeilDivideByPowerOfTwo(this.GetWidth(), bits) * IndexMath.CeilDivideByPowerOfTwo(this.GetHeight(), bits) > 2600)
        {
            bits++;
        }
        if (bits < 2)
        {
            return 2;
        }
        if (bits > 9)
        {
            return 9;
        }
        return bits;
    }

    private void BuildHistograms(int width, int height, NodeList3 refs, int quality, bool lowEffort, ClusterSet result, ClusterSet scratch, short[] symbols)
    {
        int histogramXSize = this.histogramBits != 0 ? IndexMath.CeilDivideByPowerOfTwo(width, this.histogramBits) : 1;
        int histogramYSize = this.histogramBits != 0 ? IndexMath.CeilDivideByPowerOfTwo(height, this.histogramBits) : 1;
        int imageHistogramSize = histogramXSize * histogramYSize;
        // Entropy combining runs only with more than twice combineBins tiles and quality below
        // 100, e.g. at low effort 28 tiles exceed 8.
        int combineBins = lowEffort ? 4 : 64;
        int binMapSize = imageHistogramSize + 1;
        short[] binMap = null;
        ClusterSet imageHistograms = new ClusterSet(imageHistogramSize, this.cacheBits);
        bool entropyCombine = imageHistograms.Count() > combineBins * 2 && quality < 100;
        if (entropyCombine)
        {
            binMap = new short[binMapSize * combineBins];
        }
        imageHistograms.FillClusters(width, this.histogramBits, refs);
        result.CopyFrom(imageHistograms);
        ColorModel2 current = scratch.Clusters()[1];
        if (entropyCombine)
        {
            double costFactor = ColorModel2.GetInitialFactor(imageHistogramSize, quality);
            imageHistograms.BuildIndex(binMap, lowEffort);
            current = result.RefineClusters(current, binMap, binMapSize, combineBins, costFactor, lowEffort);
        }
        // Skipped only at low effort after entropy combining has run.
        if (!lowEffort || !entropyCombine)
        {
            double scaledQuality = quality / 100d;
            // Quality 75 gives 1 + 0.421875*99 = 42.77, truncated to 42; quality 100 gives 100.
            int thresholdSize = (int)(1d + scaledQuality * scaledQuality * scaledQuality * 99d);
            current = result.RelocateCluster(scratch.Clusters()[0], current, quality, thresholdSize);
            if (result.Count() <= thresholdSize)
            {
                result.MergeClusters(current);
            }
        }
        // Writes each tile's cluster index into symbols, which EncodeImage turns into the
        // histogram image.
        result.AssignNearest(imageHistograms, symbols);
    }

    /// <summary>
    /// Greedy reordering: for each position the remaining entry with the lowest
    /// ComputeWeightedScore against the previously placed colour is swapped in, starting from a
    /// previous colour of 0.
    /// </summary>
    private void OptimizePaletteOrder(int[] colors, int count)
    {
        int previous = 0;
        for (int i = 0; i < count; i++)
        {
            int bestIndex = i;
            int bestScore = int.MaxValue;
            for (int k = i; k < count; k++)
            {
                int score = HistogramHelpers.ComputeWeightedScore(colors[k], previous);
                if (bestScore > score)
                {
                    bestScore = score;
                    bestIndex = k;
                }
            }
            MathUtil3.Swap(ref this.palette[bestIndex], ref this.palette[i]);
            previous = colors[i];
        }
    }

    /// <summary>
    /// Searches the palette linearly only when the pixel differs from the last one matched; a value
    /// found nowhere keeps the previous index.
    /// </summary>
    private void MapRowToIndices(ref int lastPixel, ref int lastIndex, IList<int> source, int sourceOffset, byte[] row)
    {
        int index = lastIndex;
        int pixel = lastPixel;
        for (int x = 0; x < this.GetWidth(); x++)
        {
            int value = source[sourceOffset + x];
            if (value != pixel)
            {
                for (int k = 0; k < this.paletteSize; k++)
                {
                    if (value == this.palette[k])
                    {
                        index = k;
                        pixel = value;
                        break;
                    }
                }
            }
            row[x] = (byte)index;
        }
        // Written back so the next row resumes from this row's last match.
        lastIndex = index;
        lastPixel = pixel;
    }

    private void Initialize(Stream output, CompressionOptions compressionOptions)
    {
        this.options = compressionOptions;
        this.stream = output;
    }

    private int WriteStream()
    {
        // febx runs before the length is read.
        this.GetBuffer().febx();
        int size = this.GetBuffer().GetLength();
        // Example: 100 bytes give payload 101, one pad byte, chunk size 114 and a return of 122;
        // the size field holds payloadSize without the pad.
        int payloadSize = 1 + size;
        int padding = payloadSize & 1;
        int chunkSize = 12 + payloadSize + padding;
        // With a null stream nothing is written, but the size is still returned.
        if (this.stream != null)
        {
            // "VP8L" chunk tag
            this.stream.Write(EndianBitConverter.ToBigEndianBytes(0x5650384C), 0, 4);
            byte[] sizeBytes = EndianBitConverter.ToLittleEndianBytes(payloadSize);
            this.stream.Write(sizeBytes, 0, sizeBytes.Length);
            this.stream.Write(new byte[] { 0x2F }, 0, 1);
            this.GetBuffer().WriteTo(this.stream);
            if (padding != 0)
            {
                byte[] pad = new byte[1];
                this.stream.Write(pad, 0, 1);
            }
        }
        return 8 + chunkSize;
    }

    private void WriteImageSize()
    {
        int width = this.GetWidth() - 1;
        int height = this.GetHeight() - 1;
        // Each dimension is stored minus 1 in 14 bits, so 1..16384 fit.
        this.GetBuffer().WriteBits(width, 14);
        this.GetBuffer().WriteBits(height, 14);
    }

    private void WriteAlphaAndVersion(bool hasAlpha)
    {
        // Alpha flag bit, then three zero bits.
        this.GetBuffer().WriteBits(hasAlpha ? 1 : 0, 1);
        this.GetBuffer().WriteBits(0, 3);
    }
}
