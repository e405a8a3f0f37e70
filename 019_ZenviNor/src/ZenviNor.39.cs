/*
 * Holds a set of unrelated image-format helpers: a shape state with shallow and deep copies,
 * read/write pairs for a tool record and a polygon region, a symbol entry, an RGB delta decoder, a
 * palette factory, a prefix-code image encoder with its bit writer, an empty chunk, a list of
 * format profiles, a levels setting and a vivid-light blend. The longest path runs through
 * DeflateEncoder.CompressBlock. Symbols from EncoderBase.Encode are histogrammed and turned into
 * code lengths by ComputeCodeLengths. Each of the five codes is then written to a BitWriter2, and
 * WriteLzSymbols emits every symbol with those codes. BitWriter2 packs bits least significant
 * first into a 64-bit accumulator and spills them as little-endian 32-bit words. ShapeSerializer
 * and ImageDataCodec each read and write their fields in the same order, so the two methods of
 * each pair must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;

internal sealed partial class ShapeState
{
    private string label;

    private FontGlyph layer;

    private float scaleX;

    private float scaleY;

    public ShapeState(string label)
    {
        this.label = label;
    }

    public FontGlyph GetLayer()
    {
        return this.layer;
    }

    public void SetLayer(FontGlyph value)
    {
        this.layer = value;
    }

    public float GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(float value)
    {
        this.scaleX = value;
    }

    public float GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(float value)
    {
        this.scaleY = value;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Copies the label into a new string but keeps the same layer reference, so changes made
    /// through that layer are seen by both copies; a null label throws NullReferenceException from
    /// ToCharArray.
    /// </summary>
    public object Clone()
    {
        return new ShapeState
        {
            label = new string(this.label.ToCharArray()),
            layer = this.layer,
            scaleX = this.scaleX,
            scaleY = this.scaleY
        };
    }

    /// <summary>
    /// Differs from Clone only in the layer, which is copied through FontGlyph.Clone; a null label
    /// or a null layer throws NullReferenceException.
    /// </summary>
    public object DeepClone()
    {
        return new ShapeState
        {
            label = new string(this.label.ToCharArray()),
            layer = this.layer.Clone(),
            scaleX = this.scaleX,
            scaleY = this.scaleY
        };
    }
}

/// <summary>
/// Reads and writes a ToolContext record as two 16-bit values followed by bitmap info held in a
/// StreamBundle.
/// </summary>
internal sealed class ShapeSerializer : ShapeStyleLoader
{
    /// <summary>
    /// Despite its name this reads. It checks the element type and lets the base class read its
    /// part first. It then reads the two 16-bit fields in the order WriteHeader writes them. The
    /// second value has to be read before the bitmap info, because ReadBitmapInfo takes it together
    /// with the record offset.
    /// </summary>
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
        ToolContext context = element as ToolContext;
        string message;
        if (context == null)
        {
            // An element that is not a ToolContext fails here, before anything is read from the
            // stream, with a message built from both type names.
            message = this.GetType().Name + ResourceStrings2.GetString(-923761864) + element.GetType().Name;
            throw new ArgumentException(message);
        }

        base.WriteChunk(element, reader, record);
        context.SetFirst((ColorValue3)reader.ReadUInt16());
        context.SetSecond((ChunkFlags)reader.ReadUInt16());
        // A fresh bundle replaces any previous one, so ReadBitmapInfo fills an empty container.
        context.SetThird(new StreamBundle());
        CommonSerializer.ReadBitmapInfo(context.GetThird(), reader, context.GetSecond(), record.GetOffset());
    }

    /// <summary>
    /// Writes the same two words and the same bitmap info that WriteChunk reads, in the same order.
    /// </summary>
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
        ToolContext context = element as ToolContext;
        if (context == null)
        {
            string message = this.GetType().Name + ResourceStrings2.GetString(-923761885) + element.GetType().Name;
            throw new ArgumentException(message);
        }

        writer.WriteWord((int)context.GetFirst());
        writer.WriteWord((int)context.GetSecond());
        CommonSerializer.WriteBitmapInfo(context.GetThird(), writer);
    }
}

/// <summary>
/// Reads and writes a ShapeRegion as bounds, a polygon count, a total point count, per-polygon
/// point counts and then the points.
/// </summary>
internal sealed class ImageDataCodec : RecordSerializer4
{
    /// <summary>
    /// The point counts, read first, tell ArrayIo2.ReadPolygons how many points belong to each
    /// polygon. The ref image is replaced by a new region built around the incoming one, and the
    /// method always returns true.
    /// </summary>
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        ShapeRegion region = new ShapeRegion(image);
        region.SetBounds(RectangleIO.ReadRect(reader));
        int capacity = reader.ReadInt32();
        // This int is the total point count that Write stores through CountPoints; reading
        // discards it because the per-polygon counts already give the sizes.
        reader.ReadInt32();
        int[] pointCounts = BinaryHelpers.ReadInt32Array(capacity, reader);
        region.SetPolygons(ArrayIo2.ReadPolygons(pointCounts, reader));
        image = region;
        return true;
    }

    /// <summary>
    /// Expects a ShapeRegion; for any other type the as-cast yields null and the first member
    /// access throws.
    /// </summary>
    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
        ShapeRegion region = image as ShapeRegion;
        RectangleIO.WriteRect(writer, region.GetBounds());
        writer.Write(region.GetPolygons().Length);
        writer.Write(BinaryHelpers.CountPoints(region.GetPolygons()));
        BinaryHelpers.WritePointCounts(writer, region.GetPolygons());
        ArrayIo2.WritePolygons(writer, region.GetPolygons());
    }
}

/// <summary>
/// Holds a fax code with flags, a count and an optional text payload; the payload is readonly,
/// while the other fields can change after creation.
/// </summary>
internal sealed class SymbolEntry
{
    private readonly OptionalText payload;

    private FaxCode kind;

    private byte flags;

    private int count;

    private SymbolEntry(FaxCode kind, byte flags, int count, OptionalText payload)
    {
        this.kind = kind;
        this.flags = flags;
        this.count = count;
        this.payload = payload;
    }

    /// <summary>
    /// Builds an end-of-line entry with zero flags, a zero count and an empty payload.
    /// </summary>
    public static SymbolEntry CreateEnd()
    {
        return new SymbolEntry(FaxCode.EndOfLine, 0, 0, new OptionalText
        {
            IsEmpty = true,
            Text = null
        });
    }

    public OptionalText GetPayload()
    {
        return this.payload;
    }

    public FaxCode GetKind()
    {
        return this.kind;
    }

    public void SetKind(FaxCode value)
    {
        this.kind = value;
    }

    public byte GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(byte value)
    {
        this.flags = value;
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Builds a Null-kind entry that carries text, marked non-empty even when the text passed in is
    /// null.
    /// </summary>
    public static SymbolEntry CreateText(string text)
    {
        return new SymbolEntry(FaxCode.Null, 0, 0, new OptionalText
        {
            Text = text,
            IsEmpty = false
        });
    }

    /// <summary>
    /// Reads entry number index from a flat array of triplets ordered kind, flags, count. For index
    /// 2 it uses values[6], values[7] and values[8]. Kind and flags are truncated to a byte, so 300
    /// becomes 44. The payload is marked empty.
    /// </summary>
    public static SymbolEntry FromTriplet(int[] values, int index)
    {
        int offset = index * 3;
        byte kindValue = (byte)values[offset];
        byte flagsValue = (byte)values[offset + 1];
        int countValue = values[offset + 2];
        return new SymbolEntry((FaxCode)kindValue, flagsValue, countValue, new OptionalText
        {
            IsEmpty = true
        });
    }

    /// <summary>
    /// Joins the kind name and the count with no separator, so an end-of-line entry with count 0
    /// prints as EndOfLine0.
    /// </summary>
    public override string ToString()
    {
        return this.kind.ToString() + this.count.ToString();
    }
}

/// <summary>
/// Decodes RGB pixels stored as per-channel differences from the previous pixel, keeping running
/// sums across calls until OnRowStart resets them.
/// </summary>
internal sealed class RgbDeltaPredictor : RasterBitWriter
{
    /// <summary>
    /// Step in bytes between consecutive pixels in the encoded buffer, taken as width divided by 8;
    /// a width of 24 gives 3, one byte per channel read.
    /// </summary>
    private readonly int pixelStride;

    private byte lastRed;

    private byte lastGreen;

    private byte lastBlue;

    public RgbDeltaPredictor(int width, int height, int stride, Rectangle rectangle)
        : base(width, height, stride, rectangle)
    {
        pixelStride = width / 8;
    }

    /// <summary>
    /// Each channel is the previous value plus the encoded delta, wrapped to a byte: a previous red
    /// of 250 and a delta of 10 give 4. The result is packed as ARGB, with the -16777216 mask
    /// (0xFF000000) setting alpha to 255. The last values are stored back so the next call
    /// continues from them.
    /// </summary>
    protected override void WritePixels(object pixels, ref int pos, IList<byte> encodedBuffer, int encodedIndex, int stride, int count)
    {
        int[] output = (int[])pixels;
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int step = pixelStride;
        for (int i = 0; i < count; i++)
        {
            red = (byte)(encodedBuffer[encodedIndex] + red);
            green = (byte)(encodedBuffer[encodedIndex + 1] + green);
            blue = (byte)(encodedBuffer[encodedIndex + 2] + blue);
            int redPart = red << 16;
            int greenPart = green << 8;
            int bluePart = blue;
            int argb = -16777216 | redPart | greenPart | bluePart;
            output[pos++] = argb;
            encodedIndex += step;
        }
        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
    }

    /// <summary>
    /// Runs the same accumulation as WritePixels but produces no output, so pixels skipped inside a
    /// row still advance the running sums and later pixels decode correctly.
    /// </summary>
    protected override void OnSegmentWrite(IList<byte> encodedBuffer, int index, int stride, int count)
    {
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        for (int i = 0; i < count; i++)
        {
            red = (byte)(encodedBuffer[index] + red);
            green = (byte)(encodedBuffer[index + 1] + green);
            blue = (byte)(encodedBuffer[index + 2] + blue);
            index += pixelStride;
        }
        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
    }

    /// <summary>
    /// Each row starts from zero, so the first delta of a row is the absolute channel value.
    /// </summary>
    protected override void OnRowStart()
    {
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
    }
}

/// <summary>
/// Ignores the palette it is given and returns a new GrayscaleConverter2 on every call.
/// </summary>
internal sealed class PaletteFactory : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(IColorPalette palette)
    {
        return new GrayscaleConverter2();
    }
}

/// <summary>
/// Writes one block of image symbols as prefix-coded data. Five codes are built from the symbol
/// histograms. Each is stored either in a short form or as code lengths, and then every symbol is
/// emitted with them.
/// </summary>
internal static class DeflateEncoder
{
    /// <summary>
    /// If at most one length is non-zero, all lengths and codes are zeroed, so WriteSymbol then
    /// writes zero bits for that lone symbol. With two or more used symbols the scan returns early
    /// and nothing changes.
    /// </summary>
    public static void ClearUnusedCodes(CodeLengthEncoder encoder)
    {
        int nonZeroCount = 0;
        for (int i = 0; i < encoder.GetCount(); i++)
        {
            if (encoder.GetLengths()[i] != 0)
            {
                nonZeroCount++;
                if (nonZeroCount > 1)
                {
                    return;
                }
            }
        }
        for (int i = 0; i < encoder.GetCount(); i++)
        {
            encoder.GetLengths()[i] = 0;
            encoder.GetCodes()[i] = 0;
        }
    }

    /// <summary>
    /// Each tree must be written while its lengths are intact and only then cleared by
    /// ClearUnusedCodes. There is one cluster and zero histogram bits, so histogramSymbols holds a
    /// single 0 and every symbol is coded with encoders 0 to 4.
    /// </summary>
    public static void CompressBlock(int[] pixels, RunMatcher matcher, NodeList3[] nodeLists, int width, int height, int quality, BitWriter2 writer, CacheNode cache)
    {
        CodeLengthEncoder[] encoders = new CodeLengthEncoder[5];
        MathUtil3.FillArray(encoders, (CodeLengthEncoder)null, true);
        int maxCount = 0;
        BytePair2[] tokens = null;
        int cacheBits = 0;
        // 57 is 3 × 19, the same three-nodes-per-symbol sizing that ComputeCodeLengths uses, here
        // for the 19-symbol alphabet of WriteComplexTree.
        HuffmanNode[] nodes = new HuffmanNode[57];
        NodeList3 symbols = EncoderBase.Encode(width, height, pixels, quality, false, ref cacheBits, matcher, nodeLists, cache);
        ClusterSet clusters = new ClusterSet(1, cacheBits);
        clusters.Clusters()[0].ProcessSymbols(symbols);
        ComputeCodeLengths(clusters, encoders);
        // A single 0 bit is written ahead of the five trees.
        writer.WriteBits(0, 1);
        for (int i = 0; i < 5; i++)
        {
            CodeLengthEncoder encoder = encoders[i];
            if (maxCount < encoder.GetCount())
            {
                maxCount = encoder.GetCount();
            }
        }
        // The token buffer is sized to the largest of the five alphabets because it is reused by
        // every WriteSimpleTree call below.
        tokens = new BytePair2[maxCount];
        MathUtil3.FillArray(tokens, default(BytePair2));
        for (int i = 0; i < 5; i++)
        {
            CodeLengthEncoder encoder = encoders[i];
            WriteSimpleTree(nodes, tokens, encoder, writer);
            ClearUnusedCodes(encoder);
        }
        short[] histogramSymbols = new short[1];
        WriteLzSymbols(width, 0, symbols, histogramSymbols, encoders, writer);
    }

    /// <summary>
    /// Each cluster owns five consecutive encoders. Slot 0 is sized by ComputeTableSize of the
    /// cluster's color count, slots 1 to 3 have 256 symbols and slot 4 has 40. Code and length
    /// arrays are then allocated per encoder. A single depth array and a single node array, sized
    /// for the largest alphabet, are shared by every GenerateCodeTable call, and lengths are capped
    /// at 15 bits. The method always returns true.
    /// </summary>
    public static bool ComputeCodeLengths(ClusterSet clusters, CodeLengthEncoder[] encoders)
    {
        long totalSize = 0L;
        int clusterCount = clusters.Count();
        int maxCount = 0;
        byte[] depths = null;
        HuffmanNode[] nodes = null;
        for (int i = 0; i < clusterCount; i++)
        {
            ColorModel2 model = clusters.Clusters()[i];
            // Cluster i uses encoders 5*i to 5*i+4; cluster 2, for example, fills slots 10 to 14.
            int offset = 5 * i;
            for (int j = 0; j < 5; j++)
            {
                int size;
                switch (j)
                {
                    case 0:
                        size = ColorModel2.ComputeTableSize(model.GetColorCount());
                        break;
                    case 4:
                        size = 40;
                        break;
                    default:
                        size = 256;
                        break;
                }

                CodeLengthEncoder encoder = encoders[offset + j];
                encoder.SetCount(size);
                totalSize += size;
            }
        }
        for (int i = 0; i < 5 * clusterCount; i++)
        {
            int count = encoders[i].GetCount();
            encoders[i].SetCodes(new short[count]);
            encoders[i].SetLengths(new byte[count]);
            if (maxCount < count)
            {
                maxCount = count;
            }
        }
        depths = new byte[maxCount];
        nodes = new HuffmanNode[3 * maxCount];
        MathUtil3.FillArray(nodes, default(HuffmanNode), false);
        for (int i = 0; i < clusterCount; i++)
        {
            int offset = 5 * i;
            ColorModel2 model = clusters.Clusters()[i];
            HuffmanNode.GenerateCodeTable(model.GetPaletteCounts(), 15, depths, nodes, encoders[offset]);
            HuffmanNode.GenerateCodeTable(model.GetRedCounts(), 15, depths, nodes, encoders[offset + 1]);
            HuffmanNode.GenerateCodeTable(model.GetGreenCounts(), 15, depths, nodes, encoders[offset + 2]);
            HuffmanNode.GenerateCodeTable(model.GetBlueCounts(), 15, depths, nodes, encoders[offset + 3]);
            HuffmanNode.GenerateCodeTable(model.GetHueCounts(), 15, depths, nodes, encoders[offset + 4]);
        }
        return true;
    }

    /// <summary>
    /// Scans for up to three used symbols and remembers the first two. With none, the 4-bit value 1
    /// is written; since bits go out least significant first, that is a 1 followed by three 0s.
    /// Three or more symbols, or any symbol of 256 or above, go to WriteComplexTree.
    /// </summary>
    public static void WriteSimpleTree(HuffmanNode[] nodes, BytePair2[] tokens, CodeLengthEncoder encoder, BitWriter2 writer)
    {
        int symbolCount = 0;
        int[] symbols = new int[2];
        for (int i = 0; i < encoder.GetCount() && symbolCount < 3; i++)
        {
            if (encoder.GetLengths()[i] != 0)
            {
                if (symbolCount < 2)
                {
                    symbols[symbolCount] = i;
                }
                symbolCount++;
            }
        }
        if (symbolCount == 0)
        {
            writer.WriteBits(1, 4);
        }
        else if (symbolCount <= 2 && symbols[0] < 256 && symbols[1] < 256)
        {
            // Short form: a 1 bit, the symbol count minus one, the first symbol in 1 bit if it is
            // 0 or 1 and otherwise in 8 bits, then the second symbol in 8 bits. When only one
            // symbol was found, symbols[1] stays 0 and passes the < 256 test.
            writer.WriteBits(1, 1);
            writer.WriteBits(symbolCount - 1, 1);
            if (symbols[0] <= 1)
            {
                writer.WriteBits(0, 1);
                writer.WriteBits(symbols[0], 1);
            }
            else
            {
                writer.WriteBits(1, 1);
                writer.WriteBits(symbols[0], 8);
            }
            if (symbolCount == 2)
            {
                writer.WriteBits(symbols[1], 8);
            }
        }
        else
        {
            WriteComplexTree(nodes, tokens, encoder, writer);
        }
    }

    /// <summary>
    /// Walks the symbols in pixel order and tracks x and y to pick the histogram tile, and with it
    /// the five encoders, for each symbol. With histogramBits 0 the mask is 0, the tile never
    /// changes and histogramSymbols[0] is used throughout.
    /// </summary>
    public static void WriteLzSymbols(int width, int histogramBits, NodeList3 symbols, short[] histogramSymbols, CodeLengthEncoder[] encoders, BitWriter2 writer)
    {
        // With 2 histogram bits and a width of 10, the grid is 3 tiles wide and the mask is -4, so
        // x = 5 maps to tile start 4.
        int histogramWidth = histogramBits != 0 ? IndexMath.CeilDivideByPowerOfTwo(width, histogramBits) : 1;
        int tileMask = (histogramBits != 0) ? (-(1 << histogramBits)) : 0;
        int x = 0;
        int y = 0;
        int tileX = x & tileMask;
        int tileY = y & tileMask;
        short histogramIndex = histogramSymbols[0];
        int encoderOffset = 5 * histogramIndex;
        PageEnumerator enumerator = new PageEnumerator(symbols);
        int symbolCount = 0;
        while (enumerator.MoveNext())
        {
            symbolCount++;
            Variant2 symbol = enumerator.GetCurrent();
            // The encoder set is looked up again only when the position crosses into a different
            // tile.
            if (tileX != (x & tileMask) || tileY != (y & tileMask))
            {
                tileX = x & tileMask;
                tileY = y & tileMask;
                histogramIndex = histogramSymbols[(y >> histogramBits) * histogramWidth + (x >> histogramBits)];
                encoderOffset = 5 * histogramIndex;
            }
            // A long-kind symbol writes four bytes, taken in the order 1, 2, 0, 3 and coded with
            // encoders offset+0 to offset+3.
            if (symbol.IsLongKind())
            {
                int[] order = new int[] { 1, 2, 0, 3 };
                for (int k = 0; k < 4; k++)
                {
                    int channelValue = symbol.GetByteAt(order[k]);
                    WriteSymbol(encoders[encoderOffset + k], channelValue, writer);
                }
            }
            else if (symbol.IsSingleKind())
            {
                // A cache reference is coded in the first encoder as 280 plus its cache index.
                int cacheIndex = symbol.ReadValue();
                int code = 280 + cacheIndex;
                WriteSymbol(encoders[encoderOffset], code, writer);
            }
            else
            {
                // Any other symbol is a copy. Its GetExtra value is split into a code and extra
                // bits and written as symbol 256 plus code in the first encoder. The distance is
                // split the same way: its code is written with the fifth encoder and its extra
                // bits are written raw.
                int distance = symbol.PeekValue();
                IndexMath.GetIndexAndLevels(symbol.GetExtra(), out var code, out var extraBitCount, out var extraBits);
                WriteSymbolWithExtraBits(encoders[encoderOffset], 256 + code, extraBits, extraBitCount, writer);
                IndexMath.GetIndexAndLevels(distance, out code, out extraBitCount, out extraBits);
                WriteSymbol(encoders[encoderOffset + 4], code, writer);
                writer.WriteBits(extraBits, extraBitCount);
            }
            // Position advances by GetExtra and wraps over rows: with width 10, x 8 and an extent
            // of 5, x becomes 13 and then 3 on the next row.
            x += symbol.GetExtra();
            while (x >= width)
            {
                x -= width;
                y++;
            }
            enumerator.Advance();
        }
    }

    /// <summary>
    /// Rounds log2 up: value &amp; ~(value - 1) isolates the lowest set bit, which equals value
    /// only for powers of two. 8 gives 3, and 9 gives 3 + 1 = 4.
    /// </summary>
    private static int CeilLog2(int value)
    {
        int result = MathUtil3.Log2Floor(value);
        if (value != (value & ~(value - 1)))
        {
            result++;
        }
        return result;
    }

    /// <summary>
    /// Writes a full code as a run of code-length tokens, which are themselves prefix coded with a
    /// 19-symbol code of at most 7 bits.
    /// </summary>
    private static void WriteComplexTree(HuffmanNode[] nodes, BytePair2[] tokens, CodeLengthEncoder encoder, BitWriter2 writer)
    {
        byte[] codeLengths = new byte[19];
        short[] codes = new short[19];
        int count = encoder.GetCount();
        CodeLengthEncoder lengthEncoder = new CodeLengthEncoder();
        lengthEncoder.SetCount(19);
        lengthEncoder.SetLengths(codeLengths);
        lengthEncoder.SetCodes(codes);
        writer.WriteBits(0, 1);
        int tokenCount = encoder.EncodeLengths(tokens, count);
        long[] histogram = new long[19];
        byte[] depths = new byte[19];
        for (int i = 0; i < tokenCount; i++)
        {
            histogram[tokens[i].GetFirstByte()]++;
        }
        // Lengths are capped at 7 because WriteCodeLengthTable stores each one in 3 bits.
        HuffmanNode.GenerateCodeTable(histogram, 7, depths, nodes, lengthEncoder);
        WriteCodeLengthTable(codeLengths, writer);
        ClearUnusedCodes(lengthEncoder);
        // Counts the tokens at the end that are 0, 17 or 18 and the bits they would cost,
        // including 3 extra bits for 17 and 7 for 18. The scan stops at the first other code from
        // the end.
        int trailingBits = 0;
        int trimmedCount = tokenCount;
        int index = tokenCount;
        while (index-- > 0)
        {
            int code = tokens[index].GetFirstByte();
            if (code != 0 && code != 17 && code != 18)
            {
                break;
            }
            trimmedCount--;
            trailingBits += codeLengths[code];
            if (code == 17)
            {
                trailingBits += 3;
            }
            else if (code == 18)
            {
                trailingBits += 7;
            }
        }
        // Trimming is used only when more than one token remains and over 12 bits are saved. The
        // kept count is then sent as trimmedCount - 2 in 2 × halfBits bits. For 10 tokens,
        // CeilLog2(9) is 4 and halfBits is 2, so 1 goes in 3 bits and 8 goes in 4 bits.
        int useTrimmed = System.Convert.ToInt32(trimmedCount > 1 && trailingBits > 12);
        int writtenCount = useTrimmed != 0 ? trimmedCount : tokenCount;
        writer.WriteBits(useTrimmed, 1);
        if (useTrimmed != 0)
        {
            int bits = CeilLog2(trimmedCount - 1);
            int halfBits = (bits != 0) ? ((bits + 1) / 2) : 1;
            writer.WriteBits(halfBits - 1, 3);
            writer.WriteBits(trimmedCount - 2, halfBits * 2);
        }
        WriteTokens(tokens, writtenCount, lengthEncoder, writer);
    }

    /// <summary>
    /// Lengths are stored in the order given by ConstantTables.ShortTable. Trailing zero entries in
    /// that order are dropped, keeping at least 4, and the kept count minus 4 goes in 4 bits before
    /// the 3-bit lengths.
    /// </summary>
    private static void WriteCodeLengthTable(byte[] codeLengths, BitWriter2 writer)
    {
        int count = 19;
        while (count > 4 && codeLengths[ConstantTables.ShortTable[count - 1]] == 0)
        {
            count--;
        }
        writer.WriteBits(count - 4, 4);
        for (int i = 0; i < count; i++)
        {
            writer.WriteBits(codeLengths[ConstantTables.ShortTable[i]], 3);
        }
    }

    /// <summary>
    /// Each token is written as its code followed by its extra bits: 2 for code 16, 3 for 17 and 7
    /// for 18, and none for other codes.
    /// </summary>
    private static void WriteTokens(BytePair2[] tokens, int count, CodeLengthEncoder encoder, BitWriter2 writer)
    {
        for (int i = 0; i < count; i++)
        {
            int code = tokens[i].GetFirstByte();
            int extraBits = tokens[i].GetSecondByte();
            writer.WriteBits(encoder.GetCodes()[code], encoder.GetLengths()[code]);
            switch (code)
            {
                case 16:
                    writer.WriteBits(extraBits, 2);
                    break;
                case 17:
                    writer.WriteBits(extraBits, 3);
                    break;
                case 18:
                    writer.WriteBits(extraBits, 7);
                    break;
            }
        }
    }

    /// <summary>
    /// A zero length, as set by ClearUnusedCodes, makes WriteBits write nothing.
    /// </summary>
    private static void WriteSymbol(CodeLengthEncoder encoder, int symbol, BitWriter2 writer)
    {
        int length = encoder.GetLengths()[symbol];
        int code = encoder.GetCodes()[symbol];
        writer.WriteBits(code, length);
    }

    /// <summary>
    /// The extra bits are shifted above the code so that both go out in one WriteBits call, code
    /// first.
    /// </summary>
    private static void WriteSymbolWithExtraBits(CodeLengthEncoder encoder, int symbol, int extraBits, int extraBitCount, BitWriter2 writer)
    {
        int length = encoder.GetLengths()[symbol];
        int code = encoder.GetCodes()[symbol];
        writer.WriteBits((extraBits << length) | code, length + extraBitCount);
    }
}

/// <summary>
/// Collects bits least significant first in a 64-bit accumulator and stores them as little-endian
/// 32-bit words in a growable byte buffer.
/// </summary>
internal sealed class BitWriter2 : DisposableObject
{
    private long bitBuffer;

    private PixelBuffer8<byte> buffer;

    private int position;

    private int bitCount;

    public IList<byte> GetBytes()
    {
        return this.buffer;
    }

    public void WriteTo(Stream stream)
    {
        MemoryUtility.WriteToStream(stream, this.buffer, 0, this.position);
        // Pending bits follow the full words, rounded up to whole bytes and written lowest byte
        // first; 13 pending bits give 2 bytes.
        for (int i = 0; i < (this.bitCount + 7 >> 3); i++)
        {
            stream.WriteByte((byte)(this.bitBuffer >> (i << 3)));
        }
    }

    /// <summary>
    /// Adds the stored bytes to the pending bits rounded up to bytes: 8 stored bytes and 13 pending
    /// bits give 10.
    /// </summary>
    public int GetLength()
    {
        return this.position + (this.bitCount + 7 >> 3);
    }

    /// <summary>
    /// A count of 0 or less writes nothing. Once 32 or more bits are pending, a full word is
    /// spilled before the new bits are added, so the accumulator holds at most 31 old bits plus the
    /// new ones. The value is ORed in unmasked, so its bits above count must already be zero.
    /// </summary>
    public void WriteBits(int value, int count)
    {
        if (count > 0)
        {
            if (this.bitCount >= 32)
            {
                this.FlushWord();
            }
            this.bitBuffer |= (long)value << this.bitCount;
            this.bitCount += count;
        }
    }

    protected override void ReleaseManagedResources()
    {
        this.buffer.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Grows the buffer when fewer than 4 bytes remain, stores the low 32 bits and shifts the rest
    /// down.
    /// </summary>
    private void FlushWord()
    {
        if (this.position + 4 > this.buffer.Count)
        {
            this.Grow();
        }
        EndianBitConverter.WriteInt32LittleEndian(this.buffer, (int)this.bitBuffer, this.position);
        this.position += 4;
        this.bitBuffer >>= 32;
        this.bitCount -= 32;
    }

    /// <summary>
    /// Grows the buffer in steps of 1024 bytes.
    /// </summary>
    private void Grow()
    {
        this.buffer.Resize(this.buffer.Count + 1024);
    }
}

/// <summary>
/// A chunk whose body can only be empty.
/// </summary>
[StringValue]
internal sealed class EmptyChunk : BinaryBlockRecord
{
    public EmptyChunk()
    {
        this.SetData(new byte[0]);
    }

    /// <summary>
    /// Accepts null, which leaves the data unset, or an empty array; a non-empty array throws
    /// FormatException.
    /// </summary>
    public EmptyChunk(byte[] data)
    {
        if (data != null)
        {
            if (data.Length != 0)
            {
                throw new FormatException(ResourceStrings2.GetString(-923668109));
            }
            this.SetData(data);
        }
    }

    public override int GetSize()
    {
        return 1853256308;
    }

    public override int GetCrc()
    {
        return 0;
    }

    public override int GetFlags()
    {
        return 1;
    }

    /// <summary>
    /// Writes the chunk's own header and then its data.
    /// </summary>
    public override void WriteBody(StreamContainer container, int length)
    {
        this.WriteOwnHeader(container);
        container.Write(this.GetData());
    }
}

/// <summary>
/// Describes an image format profile with two GUIDs, text fields, flags and two jagged byte tables.
/// </summary>
internal sealed class ProfileInfo
{
    private Guid profileGuid;

    private Guid deviceGuid;

    private string profileName;

    private string description;

    private string manufacturer;

    private string model;

    private int flags;

    private byte[][] tableData;

    private byte[][] extraData;

    public Guid GetProfileGuid()
    {
        return this.profileGuid;
    }

    public void SetProfileGuid(Guid value)
    {
        this.profileGuid = value;
    }

    public Guid GetDeviceGuid()
    {
        return this.deviceGuid;
    }

    public void SetDeviceGuid(Guid value)
    {
        this.deviceGuid = value;
    }

    public string GetProfileName()
    {
        return this.profileName;
    }

    public void SetProfileName(string value)
    {
        this.profileName = value;
    }

    public string GetDescription()
    {
        return this.description;
    }

    public void SetDescription(string value)
    {
        this.description = value;
    }

    public string GetManufacturer()
    {
        return this.manufacturer;
    }

    public void SetManufacturer(string value)
    {
        this.manufacturer = value;
    }

    public string GetModel()
    {
        return this.model;
    }

    public void SetModel(string value)
    {
        this.model = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public byte[][] GetTableData()
    {
        return this.tableData;
    }

    public void SetTableData(byte[][] value)
    {
        this.tableData = value;
    }

    public byte[][] GetExtraData()
    {
        return this.extraData;
    }

    public void SetExtraData(byte[][] value)
    {
        this.extraData = value;
    }

    /// <summary>
    /// GetProfiles and GetStandardProfiles both build a new array of five profiles on each call, so
    /// edits a caller makes do not affect later results.
    /// </summary>
    public static ProfileInfo[] GetProfiles()
    {
        return CreateStandardProfiles();
    }

    public static ProfileInfo[] GetStandardProfiles()
    {
        return CreateStandardProfiles();
    }

    /// <summary>
    /// Each profile takes its identifier and text fields from ResourceStrings2, its device GUID
    /// from ImageFormatId and flags 1; the table and extra data stay null. The array order is BMP,
    /// JPEG, GIF, TIFF, PNG.
    /// </summary>
    private static ProfileInfo[] CreateStandardProfiles()
    {
        ProfileInfo[] profiles = new ProfileInfo[5];

        ProfileInfo bmpProfile = new ProfileInfo();
        bmpProfile.SetProfileGuid(new Guid(ResourceStrings2.GetString(-923562276)));
        bmpProfile.SetProfileName(ResourceStrings2.GetString(-923562353));
        bmpProfile.SetManufacturer(ResourceStrings2.GetString(-923562394));
        bmpProfile.SetDescription(ResourceStrings2.GetString(-923562370));
        bmpProfile.SetDeviceGuid(ImageFormatId.GetBmp().GetGuid());
        bmpProfile.SetModel(ResourceStrings2.GetString(-923396714));
        bmpProfile.SetFlags(1);
        profiles[0] = bmpProfile;

        ProfileInfo jpegProfile = new ProfileInfo();
        jpegProfile.SetProfileGuid(new Guid(ResourceStrings2.GetString(-923562428)));
        jpegProfile.SetProfileName(ResourceStrings2.GetString(-923562441));
        jpegProfile.SetManufacturer(ResourceStrings2.GetString(-923562483));
        jpegProfile.SetDescription(ResourceStrings2.GetString(-923369152));
        jpegProfile.SetDeviceGuid(ImageFormatId.GetJpeg().GetGuid());
        jpegProfile.SetModel(ResourceStrings2.GetString(-923396796));
        jpegProfile.SetFlags(1);
        profiles[1] = jpegProfile;

        ProfileInfo gifProfile = new ProfileInfo();
        gifProfile.SetProfileGuid(new Guid(ResourceStrings2.GetString(-923562003)));
        gifProfile.SetProfileName(ResourceStrings2.GetString(-923562032));
        gifProfile.SetManufacturer(ResourceStrings2.GetString(-923562057));
        gifProfile.SetDescription(ResourceStrings2.GetString(-923562053));
        gifProfile.SetDeviceGuid(ImageFormatId.GetGif().GetGuid());
        gifProfile.SetModel(ResourceStrings2.GetString(-923396748));
        gifProfile.SetFlags(1);
        profiles[2] = gifProfile;

        ProfileInfo tiffProfile = new ProfileInfo();
        tiffProfile.SetProfileGuid(new Guid(ResourceStrings2.GetString(-923562111)));
        tiffProfile.SetProfileName(ResourceStrings2.GetString(-923562124));
        tiffProfile.SetManufacturer(ResourceStrings2.GetString(-923562166));
        tiffProfile.SetDescription(ResourceStrings2.GetString(-923562201));
        tiffProfile.SetDeviceGuid(ImageFormatId.GetTiff().GetGuid());
        tiffProfile.SetModel(ResourceStrings2.GetString(-923564014));
        tiffProfile.SetFlags(1);
        profiles[3] = tiffProfile;

        ProfileInfo pngProfile = new ProfileInfo();
        pngProfile.SetProfileGuid(new Guid(ResourceStrings2.GetString(-923562196)));
        pngProfile.SetProfileName(ResourceStrings2.GetString(-923562209));
        pngProfile.SetManufacturer(ResourceStrings2.GetString(-923565834));
        pngProfile.SetDescription(ResourceStrings2.GetString(-923369165));
        pngProfile.SetDeviceGuid(ImageFormatId.GetPng().GetGuid());
        pngProfile.SetModel(ResourceStrings2.GetString(-923304377));
        pngProfile.SetFlags(1);
        profiles[4] = pngProfile;

        return profiles;
    }
}

/// <summary>
/// Parses, stores and prints a mode index with an optional threshold and offset, and applies them
/// to a document's color table.
/// </summary>
internal sealed class LevelsAdjustment : NumericFormatBase
{
    private int modeIndex;

    /// <summary>
    /// -1 marks an unset threshold; ToString prints the threshold only when it is above -1.
    /// </summary>
    internal float threshold = -1f;

    /// <summary>
    /// Values at or below -32768 mark an unset offset; Accept turns them into 0 and ToString leaves
    /// them out.
    /// </summary>
    internal float offset = -32769f;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801305);
    }

    public int GetModeIndex()
    {
        return this.modeIndex;
    }

    public void SetModeIndex(int value)
    {
        this.modeIndex = value;
    }

    public float GetThreshold()
    {
        return this.threshold;
    }

    public void SetThreshold(float value)
    {
        this.threshold = value;
    }

    public float GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(float value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Skips the first two characters and splits the rest by a delimiter from ResourceStrings2. The
    /// first token is the mode index, and the next two, if present, are the threshold and offset,
    /// parsed with DefaultFormat. Text of two characters or fewer changes nothing and leaves
    /// IsEnabled as it was. A malformed token throws from int.Parse or float.Parse, and the return
    /// value is always 0.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
            this.modeIndex = int.Parse(tokenizer.NextToken());
            if (tokenizer.HasMoreTokens())
            {
                this.threshold = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            if (tokenizer.HasMoreTokens())
            {
                this.offset = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            this.IsEnabled = true;
        }
        return 0;
    }

    /// <summary>
    /// The threshold is passed as stored, even its unset value of -1, while an unset offset is
    /// passed as 0.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        float effectiveOffset = this.offset;
        if (this.offset <= -32768f)
        {
            effectiveOffset = 0f;
        }
        state.GetBody().SetColorTable(this.modeIndex, this.threshold, effectiveOffset);
    }

    /// <summary>
    /// Starts with the name. If enabled, it adds the mode index and then any set threshold and
    /// offset, each after a comma. It always ends with a semicolon.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings2.GetString(-922801305));
        if (this.IsEnabled)
        {
            stringBuilder.Append(this.modeIndex);
            if (this.threshold > -1f)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(this.FormatSingle(this.threshold, null));
            }
            if (this.offset > -32768f)
            {
                stringBuilder.Append(',');
                stringBuilder.Append(this.FormatSingle(this.offset, null));
            }
        }
        stringBuilder.Append(';');
        return stringBuilder.ToString();
    }
}

/// <summary>
/// Applies a color burn for sources below 128 and a color dodge for the rest, then mixes the result
/// with the backdrop by opacity.
/// </summary>
internal sealed class VividLightBlend : ColorBlenderBase2
{
    public override byte BlendChannel(byte backdrop, byte source, byte opacity, byte reserved1, byte reserved2)
    {
        // Burn half: 255 × max(1 - (255 - backdrop) / (2 × source), 0), with a source of 0 giving
        // 0 instead of a division by zero. Backdrop 200 and source 64 give 1 - 55/128 ≈ 0.570, so
        // about 145.
        if (source < 128)
        {
            int doubled = source * 2;
            source = (byte)(doubled == 0 ? 0 : Math.Max(1.0 - (double)(255 - backdrop) / (double)doubled, 0.0) * 255.0);
        }
        else
        {
            // Dodge half: shifted runs from 0 to 254 and the result is 255 × min(backdrop / (255 -
            // shifted), 1). Backdrop 100 and source 192 give shifted 128 and 100/127 ≈ 0.787, so
            // 200. A source of 255 returns 255 directly for any backdrop.
            int shifted = 2 * (source - 128);
            source = ((shifted != 254) ? ((byte)(Math.Min((int)backdrop / (255.0 - (double)shifted), 1.0) * 255.0)) : ((byte)byte.MaxValue));
        }
        // Linear mix: opacity 255 returns the blended value and 0 returns the backdrop; the byte
        // casts truncate toward zero.
        double alpha = (double)(int)opacity / 255.0;
        return (byte)((double)(int)source * alpha + (double)(int)backdrop * (1.0 - alpha));
    }
}
