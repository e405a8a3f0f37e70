/*
 * Holds several unrelated internal types. A line-weight element is parsed from delimited text and
 * written into a document header. An SVG loader is registered for one edition. A coefficient
 * context model writes blocks of 16 coefficients through a binary arithmetic encoder, estimates
 * their cost and counts the same decisions into statistics tables. A TIFF strip reader pulls bits
 * least-significant-first from per-strip blocks. A big-endian blob decoder and a raster writer
 * that picks interleaved or sequential line coding complete the file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class LineWeight3 : DelimitedElement
{
    /// <summary>
    /// Weight set by SetWeight or parsed by IndexOf; Accept writes it only when it lies between 0.1
    /// and 576 inclusive.
    /// </summary>
    private float _start;

    [SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802381);
    }

    public float GetWeight()
    {
        return _start;
    }

    public void SetWeight(float value)
    {
        _start = value;
    }

    public override int IndexOf(string str)
    {
        ParseDelimiter(str);
        // The value is taken from the third character up to but not including the last, so a
        // 7-character string yields Substring(2, 4); float.Parse throws if that text is not a
        // number, and the method always returns 0 on success.
        _start = float.Parse(str.Substring(2, str.Length - 1 - 2), NumericFormatBase.DefaultFormat);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // A weight outside the range is skipped without error, but the auto-flush flag below is
        // still set from the opening state.
        if (_start >= 0.1f && _start <= 576f)
            state.GetHeader().WriteFloat(_start, GetIsOpening());

        state.SetAutoFlush(GetIsOpening());
    }

    public override string ToString()
    {
        // The two-digit form of the weight replaces a placeholder inside a resource template, and
        // the result is prefixed with the separator before being wrapped.
        var number = FormatSingle(_start, NumericFormatBase.TwoDigitFormat);
        var text = NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802375)
            .Replace(ResourceStrings2.GetString(-923331296), number);
        return Wrap(text);
    }
}

/// <summary>
/// Ties the Svg format to SvgImageLoader for a single edition; GetProbe hands out a new loader on
/// every call.
/// </summary>
internal sealed class SvgConverterInfo : FormatLoaderBase
{
    [SpecialName]
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.Paper_to_CAD };
    }

    [SpecialName]
    public override List<FileFormat> GetFormats()
    {
        return new List<FileFormat> { FileFormat.Svg };
    }

    public override IImageLoader2 GetProbe()
    {
        return new SvgImageLoader();
    }
}

/// <summary>
/// Being a struct, copies share the same table and coefficient arrays, so counter updates made
/// through any copy land in the image data's tables.
/// </summary>
internal struct ContextModel2
{
    /// <summary>
    /// Current block of coefficients; SetCoefficients and the coders read positions 0 to 15, so
    /// arrays must have at least 16 entries.
    /// </summary>
    public short[] coefficients;

    public int tableIndex;

    public int[][][] trees;

    /// <summary>
    /// First coefficient position to code: 1 when the DC value has been coded separately, otherwise
    /// 0.
    /// </summary>
    public int startIndex;

    /// <summary>
    /// Position of the last nonzero coefficient, or -1 when the whole block is zero.
    /// </summary>
    public int lastNonZero;

    public byte[][][] probabilities;

    public long[][][] counters;

    public ContextModel2(int start, int table, ImageData imageData)
    {
        // Assigning default first gives every field a value, which a struct constructor needs
        // before it may call an instance method such as SelectTables.
        this = default(ContextModel2);
        SelectTables(start, table, imageData);
        lastNonZero = 0;
        // Starts with an empty array, so SetCoefficients must run before any encode, cost or
        // record call reads coefficients.
        coefficients = new short[0];
    }

    public static void EncodeBlock(ModelState state, EncoderContext context)
    {
        ArithmeticEncoder2 encoder = context.GetEncoder();
        var model = new ContextModel2(0, 1, context.GetImageData());
        int isIntra16 = context.GetImageData().GetBlockInfos()[context.GetBlockIndex()].GetIsIntra16();
        int segment = context.GetImageData().GetBlockInfos()[context.GetBlockIndex()].GetSegment();
        context.BeginBlock();
        // The size before any bits are written lets the luma bit count below include the
        // separately coded DC block.
        long start = encoder.GetSizeInBits();
        // For intra-16 blocks the DC values from GetRow are coded first with context slot 8, then
        // the 16 luma blocks skip position 0 by starting at 1 with table set 0.
        if (isIntra16 != 0)
        {
            model.SetCoefficients(state.GetRow());
            int dc = EncodeCoefficients(context.GetTopContexts()[8] + context.GetLeftContexts()[8], model, encoder);
            context.GetLeftContexts()[8] = dc;
            context.GetTopContexts()[8] = dc;
            model.SelectTables(1, 0, context.GetImageData());
        }
        else
        {
            model.SelectTables(0, 3, context.GetImageData());
        }

        // Luma blocks go in raster order; the context is the top flag for column x plus the left
        // flag for row y, each 0 or 1, so it ranges from 0 to 2.
        for (var y = 0; y < 4; y++)
        {
            for (var x = 0; x < 4; x++)
            {
                var ctx = context.GetTopContexts()[x] + context.GetLeftContexts()[y];
                model.SetCoefficients(state.GetTableB()[x + y * 4]);
                context.GetTopContexts()[x] = context.GetLeftContexts()[y] = EncodeCoefficients(ctx, model, encoder);
            }
        }

        long lumaEnd = encoder.GetSizeInBits();
        model.SelectTables(0, 2, context.GetImageData());
        // ch takes only 0 and 2, giving two 2x2 chroma planes; for ch=2, x=1, y=1 the contexts use
        // slot 7 and the coefficients come from TableA index 4+1+2=7.
        for (var ch = 0; ch <= 2; ch += 2)
        {
            for (var y = 0; y < 2; y++)
            {
                for (var x = 0; x < 2; x++)
                {
                    var ctx = context.GetTopContexts()[4 + ch + x] + context.GetLeftContexts()[4 + ch + y];
                    model.SetCoefficients(state.GetTableA()[ch * 2 + x + y * 2]);
                    int nonZero = EncodeCoefficients(ctx, model, encoder);
                    context.GetLeftContexts()[4 + ch + y] = nonZero;
                    context.GetTopContexts()[4 + ch + x] = nonZero;
                }
            }
        }

        long end = encoder.GetSizeInBits();
        // Luma bits are added to statistics column 0 or 1 by the intra-16 flag, and chroma bits
        // always to column 2, per segment.
        context.SetLumaBits(lumaEnd - start);
        context.SetChromaBits(end - lumaEnd);
        context.GetBitStatistics()[segment][isIntra16] += context.GetLumaBits();
        context.GetBitStatistics()[segment][2] += context.GetChromaBits();
        context.EndBlock();
    }

    public int GetCost(int ctx)
    {
        int n = startIndex;
        int probability = probabilities[n][ctx][0];
        int[][][] costs = trees;
        int[] table = costs[n][ctx];
        int cost = ctx == 0 ? EndianBitConverter.LookupCoefficient(true, (byte)probability) : 0;
        // An all-zero block costs only the single "no coefficients" decision under the first
        // probability.
        if (lastNonZero < 0)
            return EndianBitConverter.LookupCoefficient(false, (byte)probability);

        int level = ctx;
        // Each coefficient before the last is costed with a table chosen by its position and the
        // previous magnitude capped at 2, so a previous value of 5 selects level 2.
        for (; n < lastNonZero; n++)
        {
            int value = Math.Abs(coefficients[n]);
            cost += BlockEncoder4.ComputeCost(table, value);
            level = value >= 2 ? 2 : value;
            table = costs[n + 1][level];
        }

        int last = Math.Abs(coefficients[n]);
        cost += BlockEncoder4.ComputeCost(table, last);
        // After the last nonzero value, an end-of-block decision is added unless position 15 was
        // reached; its context uses the band of the next position and level 1 or 2, since the last
        // value is nonzero.
        if (n < 15)
        {
            int band = CodecTables.Table47[n + 1];
            level = last == 1 ? 1 : 2;
            int lastProbability = probabilities[band][level][0];
            cost += EndianBitConverter.LookupCoefficient(false, (byte)lastProbability);
        }

        return cost;
    }

    public void SelectTables(int start, int table, ImageData imageData)
    {
        tableIndex = table;
        // The three table sets are referenced, not copied, from the image data, so RecordBit
        // updates go straight into the shared counters.
        probabilities = imageData.GetProbabilities().GetProbabilityTables()[tableIndex];
        counters = imageData.GetProbabilities().GetCounterTables()[tableIndex];
        trees = imageData.GetProbabilities().GetTreeTables()[tableIndex];
        startIndex = start;
    }

    /// <summary>
    /// Walks the same decision tree as EncodeCoefficients, but instead of writing bits it counts
    /// each decision into counter slots 0 to 10; returns 1 if the block has a nonzero coefficient,
    /// otherwise 0.
    /// </summary>
    public int DecodeValue(int ctx)
    {
        int value = 0;
        int n = startIndex;
        long[] stats = counters[n][ctx];
        if (lastNonZero < 0)
        {
            RecordBit(false, stats, 0L);
            return 0;
        }

        while (n <= lastNonZero)
        {
            RecordBit(true, stats, 0L);
            value = coefficients[n++];
            // A run of zeros records a "zero" decision in slot 1 for each, switching to the band
            // context 0 of the following position, so zeros are never followed by an end-of-block
            // decision.
            while (value == 0)
            {
                RecordBit(false, stats, 1L);
                stats = counters[CodecTables.Table47[n]][0];
                value = coefficients[n++];
            }

            RecordBit(true, stats, 1L);
            if (!RecordBit(Math.Abs(value) > 1, stats, 2L))
            {
                stats = counters[CodecTables.Table47[n]][1];
            }
            else
            {
                value = Math.Abs(value);
                if (!RecordBit(value > 4, stats, 3L))
                {
                    if (RecordBit(value != 2, stats, 4L))
                        RecordBit(value == 4, stats, 5L);
                }
                else if (!RecordBit(value > 10, stats, 6L))
                {
                    RecordBit(value > 6, stats, 7L);
                }
                else if (!RecordBit(value >= 35, stats, 8L))
                {
                    RecordBit(value >= 19, stats, 9L);
                }
                else
                {
                    RecordBit(value >= 67, stats, 10L);
                }

                stats = counters[CodecTables.Table47[n]][2];
            }
        }

        // The end-of-block decision is counted only when fewer than 16 positions were consumed,
        // matching the encoder, which omits it at position 16.
        if (n < 16)
            RecordBit(false, stats, 0L);

        return 1;
    }

    /// <summary>
    /// Same traversal and neighbour-context updates as EncodeBlock, but it only gathers counts
    /// through DecodeValue and measures no bit sizes.
    /// </summary>
    public static void DecodeBlock(ModelState state, EncoderContext context)
    {
        // The default model has no tables; each branch below calls SelectTables before the model
        // is used.
        ContextModel2 model = default(ContextModel2);
        context.BeginBlock();
        if (context.GetImageData().GetBlockInfos()[context.GetBlockIndex()].GetIsIntra16() == 1)
        {
            model.SelectTables(0, 1, context.GetImageData());
            model.SetCoefficients(state.GetRow());
            var dc = model.DecodeValue(context.GetTopContexts()[8] + context.GetLeftContexts()[8]);
            context.GetTopContexts()[8] = dc;
            context.GetLeftContexts()[8] = dc;
            model.SelectTables(1, 0, context.GetImageData());
        }
        else
        {
            model.SelectTables(0, 3, context.GetImageData());
        }

        for (var y = 0; y < 4; y++)
        {
            for (var x = 0; x < 4; x++)
            {
                var ctx = context.GetTopContexts()[x] + context.GetLeftContexts()[y];
                model.SetCoefficients(state.GetTableB()[x + y * 4]);
                var nonZero = model.DecodeValue(ctx);
                context.GetTopContexts()[x] = nonZero;
                context.GetLeftContexts()[y] = nonZero;
            }
        }

        model.SelectTables(0, 2, context.GetImageData());
        for (var ch = 0; ch <= 2; ch += 2)
        {
            for (var y = 0; y < 2; y++)
            {
                for (var x = 0; x < 2; x++)
                {
                    var ctx = context.GetTopContexts()[4 + ch + x] + context.GetLeftContexts()[4 + ch + y];
                    model.SetCoefficients(state.GetTableA()[ch * 2 + x + y * 2]);
                    var nonZero = model.DecodeValue(ctx);
                    context.GetTopContexts()[4 + ch + x] = nonZero;
                    context.GetLeftContexts()[4 + ch + y] = nonZero;
                }
            }
        }

        context.EndBlock();
    }

    public void SetCoefficients(short[] values)
    {
        lastNonZero = -1;
        // Scans from position 15 downward; values with their last nonzero at index 5 give
        // lastNonZero 5, and an all-zero block gives -1.
        for (var n = 15; n >= 0; n--)
            if (values[n] != 0)
            {
                lastNonZero = n;
                break;
            }

        // The caller's array is stored by reference, so later changes to it affect subsequent
        // coding.
        coefficients = values;
    }

    private static int EncodeCoefficients(int ctx, ContextModel2 model, ArithmeticEncoder2 encoder)
    {
        int n = model.startIndex;
        byte[] probs = model.probabilities[n][ctx];
        // The first decision says whether any coefficient is nonzero; an empty block stops here
        // and reports 0 to the neighbour contexts.
        if (!encoder.EncodeBit(model.lastNonZero >= 0, probs[0]))
            return 0;

        while (n < 16)
        {
            int coefficient = model.coefficients[n++];
            bool negative = coefficient < 0;
            int value = negative ? -coefficient : coefficient;
            // A zero is signalled with probability slot 1 and moves to context 0 of the next
            // position's band, then continues without an end-of-block decision.
            if (!encoder.EncodeBit(value != 0, probs[1]))
            {
                probs = model.probabilities[CodecTables.Table47[n]][0];
                continue;
            }

            if (!encoder.EncodeBit(value > 1, probs[2]))
            {
                probs = model.probabilities[CodecTables.Table47[n]][1];
            }
            else
            {
                if (!encoder.EncodeBit(value > 4, probs[3]))
                {
                    if (encoder.EncodeBit(value != 2, probs[4]))
                        encoder.EncodeBit(value == 4, probs[5]);
                }
                else if (!encoder.EncodeBit(value > 10, probs[6]))
                {
                    // Magnitudes 5 to 10 finish with fixed literal probabilities instead of
                    // per-context ones: 5 or 6 take one extra bit, 7 to 10 take two.
                    if (!encoder.EncodeBit(value > 6, probs[7]))
                    {
                        encoder.EncodeBit(value == 6, 159);
                    }
                    else
                    {
                        encoder.EncodeBit(value >= 9, 165);
                        encoder.EncodeBit((value & 1) == 0, 145);
                    }
                }
                else
                {
                    // Magnitudes of 11 and above pick one of four ranges with two decisions,
                    // subtract the range base and send the remainder most-significant-bit first,
                    // each bit under its own table entry; 25 falls in 19..34, leaves 6, and with
                    // mask 8 sends 0, 1, 1, 0.
                    int mask;
                    byte[] table;
                    if (value < 19)
                    {
                        encoder.EncodeBit(false, probs[8]);
                        encoder.EncodeBit(false, probs[9]);
                        value -= 11;
                        mask = 4;
                        table = CodecTables.Table56;
                    }
                    else if (value < 35)
                    {
                        encoder.EncodeBit(false, probs[8]);
                        encoder.EncodeBit(true, probs[9]);
                        value -= 19;
                        mask = 8;
                        table = CodecTables.Table57;
                    }
                    else if (value < 67)
                    {
                        encoder.EncodeBit(true, probs[8]);
                        encoder.EncodeBit(false, probs[10]);
                        value -= 35;
                        mask = 16;
                        table = CodecTables.Table58;
                    }
                    else
                    {
                        encoder.EncodeBit(true, probs[8]);
                        encoder.EncodeBit(true, probs[10]);
                        value -= 67;
                        mask = 1024;
                        table = CodecTables.Table59;
                    }

                    for (var i = 0; mask != 0; mask >>= 1)
                        encoder.EncodeBit((value & mask) != 0, table[i++]);
                }

                probs = model.probabilities[CodecTables.Table47[n]][2];
            }

            // The sign goes as an unmodelled bit after the magnitude.
            encoder.EncodeDirectBit(negative);
            // After position 16 no end-of-block bit is written; otherwise a false decision here
            // means no nonzero coefficient follows and ends the block.
            if (n == 16 || !encoder.EncodeBit(n <= model.lastNonZero, probs[0]))
                return 1;
        }

        return 1;
    }

    private bool RecordBit(bool condition, long[] bitCounter, long index)
    {
        // The part above the low 16 bits counts every decision, and the low 16 bits count the true
        // ones, since each call adds 65536 plus 0 or 1.
        var num = bitCounter[index];
        // Once the total count reaches the threshold, both counts are roughly halved so the sum
        // keeps fitting and recent decisions weigh more.
        if (num >= 4294901760L)
            num = ((bitCounter[index] + 1L) >> 1) & 2147450879L;

        num += 65536L + Convert.ToInt32(condition);
        bitCounter[index] = num;
        return condition;
    }
}

/// <summary>
/// Bits are read from the strip chosen by SeekStrip or SetStripIndex, one block at a time, through
/// a block reader that OpenStrip creates.
/// </summary>
internal sealed class TiffStripReader2 : BitReaderBase, IDataSourceHolder
{
    private readonly OffsetTable _offsetTable;
    private readonly TiffFillOrders _fillOrder;
    private readonly TiffStreamReader _stream;
    private readonly uint[] _bufferCounts;
    private readonly uint[] _streamOffsets;
    private TiffStreamBlockReader _blockReader;
    private int _stripIndex;
    private byte[] _buffer;
    private int _bufferLength;

    internal TiffStripReader2(TiffStreamReader stream, TiffImageOptions options, int isTiled, uint[] buffCounts,
        uint[] streamOffsets, int channelCount)
    {
        _stream = stream;
        _fillOrder = options.GetFillOrder();
        _bufferCounts = buffCounts;
        _streamOffsets = streamOffsets;
        _offsetTable = new OffsetTable(isTiled, _bufferCounts.Length, channelCount);
    }

    public int GetStripIndex()
    {
        return _stripIndex;
    }

    public int ReadNext()
    {
        // Gives the offset-table entry that follows the one nearest the current strip's entry
        // without changing the current strip.
        return ReadNext(_offsetTable[_stripIndex]);
    }

    public int ReadNext(int expectedPos)
    {
        var index = 0;
        if (expectedPos > 0)
            index = _offsetTable.FindNearestIndex(expectedPos);

        // The index moves one past the nearest entry and is clamped back to the last entry, so
        // with 4 entries a nearest index of 3 still returns entry 3.
        index++;
        if (index >= _offsetTable.Count())
            index--;

        return _offsetTable[index];
    }

    public int SeekStrip(int expectedPos)
    {
        if (expectedPos > 0)
            _stripIndex = _offsetTable.FindNearestIndex(expectedPos);
        else
            _stripIndex = 0;

        // Opening the strip replaces the block reader and clears buffered bits, so bits from the
        // previous strip are never mixed in.
        OpenStrip();
        return _offsetTable[_stripIndex];
    }

    public int SetStripIndex(int channelIndex)
    {
        // Only indices from 0 to the strip count minus one are accepted; any other index throws a
        // TIFF image exception naming the index and the maximum.
        if (channelIndex >= 0 && channelIndex < _bufferCounts.Length)
        {
            _stripIndex = channelIndex;
            OpenStrip();
            return _offsetTable[_stripIndex];
        }

        int maxIndex = _bufferCounts.Length - 1;
        throw new TiffImageException(ResourceStrings2.GetString(-923769706) + channelIndex.ToString() +
                                     ResourceStrings2.GetString(-923769750) + maxIndex.ToString());
    }

    public ParsedEntry ReadBits(int desiredAmountOfData, bool isContinue)
    {
        var num = 0;
        ChunkStatus status = ChunkStatus.Ok;
        PhotometricType source = default(PhotometricType);
        string text = null;
        bool flag = true;
        // Bytes are added above the bits already held, so the buffer is filled
        // least-significant-first until it holds at least the requested number of bits.
        while (BitsInBuffer < desiredAmountOfData)
        {
            if (BufferPosition >= _bufferLength)
            {
                ChunkInfo chunk = _blockReader.ReadNextBlock();
                status = chunk.Kind;
                source = chunk.Source;
                if (chunk.Kind != ChunkStatus.Ok)
                {
                    // At the end of data, leftover bits are reported as a full, successful read of
                    // whatever the buffer holds; any other non-Ok block passes its status and text
                    // through with a value of 0.
                    if (chunk.Kind == ChunkStatus.EndOfData && BitsInBuffer != 0)
                    {
                        BitsInBuffer = desiredAmountOfData;
                        num = (int)BitBuffer;
                        status = ChunkStatus.Ok;
                    }

                    text = chunk.Text;
                    flag = false;
                    break;
                }

                _buffer = chunk.Payload;
                _bufferLength = chunk.PayloadLength;
                BufferPosition = 0;
                // With Msb2Lsb fill order each fresh block is passed through the lookup table
                // before its bytes are used.
                if (_fillOrder == TiffFillOrders.Msb2Lsb)
                    TiffRasterBase.ApplyLookupTable(_buffer, 0, _bufferLength);
            }

            BitBuffer |= (uint)_buffer[BufferPosition++] << BitsInBuffer;
            BitsInBuffer += 8;
        }

        // ReadBits does not remove bits from the buffer; consuming them is left to the caller, and
        // isContinue masks the value to the requested width, e.g. 5 bits keeps the low 31.
        if (flag)
        {
            num = (int)BitBuffer;
            if (isContinue)
                num &= (1 << desiredAmountOfData) - 1;
        }

        ParsedEntry entry = default(ParsedEntry);
        entry.Name = text;
        entry.Index = num;
        entry.Status = status;
        entry.Owner = source;
        return entry;
    }

    /// <summary>
    /// Fetches the next block directly, bypassing the bit buffer; a non-Ok block clears the byte
    /// buffer so no stale data remains.
    /// </summary>
    public ChunkInfo GetSource()
    {
        ChunkInfo chunk = _blockReader.ReadNextBlock();
        if (chunk.Kind == ChunkStatus.Ok)
        {
            _buffer = chunk.Payload;
            _bufferLength = chunk.PayloadLength;
            if (_fillOrder == TiffFillOrders.Lsb2Msb)
                TiffRasterBase.ApplyLookupTable(chunk.Payload, 0, chunk.PayloadLength);
        }
        else
        {
            _buffer = null;
            _bufferLength = 0;
        }

        return chunk;
    }

    private void OpenStrip()
    {
        // The strip's byte count and stream offset both come from parallel arrays indexed by the
        // current strip.
        var num = _bufferCounts[_stripIndex];
        var num2 = _streamOffsets[_stripIndex];
        _blockReader = new TiffStreamBlockReader(_stream, num, num2);
        Reset();
        // A zero buffer length makes the next ReadBits fetch a block from the new strip before
        // reading any byte.
        _buffer = null;
        _bufferLength = 0;
    }
}

[StringValue]
internal sealed class HeaderParser6 : IBlobDecoder
{
    [SpecialName]
    public int GetVersion()
    {
        return 1057;
    }

    /// <summary>
    /// Layout read: a big-endian 32-bit size at 0, an enabled flag byte at 4 where only 1 counts as
    /// true, two Unicode strings starting at 5, then a big-endian 32-bit checksum after them.
    /// </summary>
    public BinaryRecord Decode(byte[] value)
    {
        var record = new MetadataRecord();
        record.SetSize(BigEndianConverter.ReadUInt32BigEndian(value, 0));
        record.SetEnabled(value[4] == 1);
        record.SetTitle(PsdStreamHelper.ReadSwappedUnicodeAt(value, 5));
        // The second string's offset is derived from the decoded title's measured length, so a
        // title that measures differently from its stored bytes shifts every later field.
        record.SetDescription(PsdStreamHelper.ReadSwappedUnicodeAt(value,
            5 + PsdStreamHelper.MeasureUnicodeString(record.GetTitle())));
        record.SetChecksum(BigEndianConverter.ReadUInt32BigEndian(value,
            5 + PsdStreamHelper.MeasureUnicodeString(record.GetTitle()) +
            PsdStreamHelper.MeasureUnicodeString(record.GetDescription())));
        return record;
    }
}

internal sealed class SegmentWriter3 : RasterBase
{
    private readonly IList<byte>[] _colseq;
    private readonly int[] _codes;
    private readonly SamplingInfo _sampling;

    public SegmentWriter3(IList<byte>[] colseq, int[] codes, SamplingInfo sampling)
    {
        _colseq = colseq;
        _codes = codes;
        _sampling = sampling;
    }

    /// <summary>
    /// One raster writer is made per component from its byte sequence, code and horizontal scale;
    /// the three arrays must hold at least the component count of entries.
    /// </summary>
    public override void WriteTo(ByteSink sink)
    {
        ContextRowCodec codec = RasterBase.CreateDecoder(sink, _sampling, _sampling.GetScanTable());
        var writers = new IBufferWriter3[_sampling.GetComponentCount()];
        for (var i = 0; i < _sampling.GetComponentCount(); i++)
            writers[i] = RasterBase.CreateRaster(i, _colseq[i], _codes[i], _sampling,
                _sampling.GetHorizontalScales()[i]);

        // The frame mode picks interleaved or sequential line coding; any other mode throws
        // ArgumentOutOfRangeException after the writers are built.
        switch (_sampling.GetFrameHeader())
        {
        case CodecMode.Interleaved:
            codec.EncodeLinesInterleaved(writers);
            return;
        case CodecMode.Sequential:
            codec.EncodeLinesSequential(writers);
            return;
        default:
            throw new ArgumentOutOfRangeException();
        }
    }
}
