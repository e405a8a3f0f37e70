/*
 * Decodes JPEG-LS samples from a bit stream. ReconstructSample handles regular-mode samples, and
 * the two ProcessRun overloads handle run mode for one component or for all components of a line.
 * For regular samples, a 256-entry table per Golomb parameter k is tried first, mapping the next 8
 * bits straight to an error value; longer codes go through DecodeValue and UnmapErrorValue. Run
 * mode reads a run length, copies the left sample across it and, unless the run reaches the line
 * end, decodes one interruption sample while adjusting the run index. Context statistics are
 * updated after each value, so samples must be decoded in stream order.
 */
using System;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Decodes JPEG-LS scan data in regular and run mode, using lookup tables for short codes.
/// </summary>
internal sealed class JpegLsRegularDecoder : JpegLsCodecBase2
{
    private const int MaxErrorValue = 65535;

    private const int LookupBits = 8;

    /// <summary>
    /// One table for each k from 0 to 15; a context giving k above 15 would index past the array.
    /// </summary>
    private static readonly HuffmanLookupTable[] LookupTables =
    {
        CreateLookupTable(0), CreateLookupTable(1), CreateLookupTable(2), CreateLookupTable(3),
        CreateLookupTable(4), CreateLookupTable(5), CreateLookupTable(6), CreateLookupTable(7),
        CreateLookupTable(8), CreateLookupTable(9), CreateLookupTable(10), CreateLookupTable(11),
        CreateLookupTable(12), CreateLookupTable(13), CreateLookupTable(14), CreateLookupTable(15)
    };

    public JpegLsRegularDecoder(PathFactoryBase model, ImageContext frameInfo, BitReaderBase reader)
        : base(model, frameInfo, reader)
    {
    }

    private DeflateBitReader BitReader
    {
        get { return (DeflateBitReader)this.Sink; }
    }

    protected override int ReconstructSample(int qs, int sample, int predicted)
    {
        int errorValue;
        var sign = SignBits.GetSignMask(qs);
        var context = this.Contexts[ApplySign(qs, sign)];
        var k = context.ComputeBitCount();
        var corrected = this.GetModel().ComputeLast(predicted + ApplySign(context.GetState(), sign));

        // The next 8 bits are peeked without being consumed. A non-zero length means a whole code
        // fits in them, and the entry already holds the signed error, so no unmapping is needed on
        // this path.
        var entry = LookupTables[k].GetEntry(this.BitReader.PeekByte());
        if (entry.GetLength() != 0)
        {
            this.BitReader.SkipBits(entry.GetLength());
            errorValue = entry.GetValue();
        }
        else
        {
            // Longer codes are read in full, and an error value beyond ±65535 throws
            // FrameworkException.
            errorValue = UnmapErrorValue(this.DecodeValue(k, this.GetModel().GetKeyF(), this.GetModel().GetKeyD()));
            if (Math.Abs(errorValue) > MaxErrorValue)
            {
                throw new FrameworkException(StringTable.GetString(1522708790));
            }
        }

        if (k == 0)
        {
            errorValue ^= context.GetProbability(this.GetModel().GetKeyC());
        }

        // The context is updated before the sign is applied, and the result is combined with the
        // corrected prediction by ComputeRange.
        context.Update(errorValue, this.GetModel().GetKeyC(), this.GetModel().GetKeyG());
        errorValue = ApplySign(errorValue, sign);
        return this.GetModel().ComputeRange(corrected, errorValue);
    }

    protected override int ProcessRun(int component, ByteBuffer3 line, int start)
    {
        // The run copies the sample just left of start. Writes go to the row at GetPreviousOffset,
        // while the upper neighbour for an interruption is read at GetCurrentOffset. The return
        // value counts the samples filled: the run length, plus one when an interruption sample
        // follows.
        var value = line[this.GetPreviousOffset() + start - 1];
        var runLength = this.DecodeRunLength(this.FrameInfo.GetComponentWidths()[component] - start);
        for (var i = 0; i < runLength; i++)
        {
            line[this.GetPreviousOffset() + start + i] = value;
        }

        var end = start + runLength;
        if (end == this.FrameInfo.GetComponentWidths()[component])
        {
            // A run that reaches the component width ends the line with no interruption sample and
            // leaves the run index unchanged.
            return end - start;
        }

        var upper = line[this.GetCurrentOffset() + end];
        line[this.GetPreviousOffset() + end] = this.DecodeRunInterruption(value, upper);
        this.DecrementRunIndex();
        return end - start + 1;
    }

    protected override int ProcessRun(byte[][] lines, int start)
    {
        // All components share one run length, and each copies its own left sample. Interruption
        // values are truncated to byte.
        var runLength = this.DecodeRunLength(this.FrameInfo.GetWidth() - start);
        for (var c = 0; c < this.FrameInfo.GetComponentCount(); c++)
        {
            var line = lines[c];
            var value = line[this.GetPreviousOffset() + start - 1];
            for (var i = 0; i < runLength; i++)
            {
                line[this.GetPreviousOffset() + start + i] = value;
            }
        }

        var end = start + runLength;
        if (end == this.FrameInfo.GetWidth())
        {
            return end - start;
        }

        for (var c = 0; c < this.FrameInfo.GetComponentCount(); c++)
        {
            var line = lines[c];
            var left = line[this.GetPreviousOffset() + start - 1];
            var upper = line[this.GetCurrentOffset() + end];
            line[this.GetPreviousOffset() + end] = (byte)this.DecodeRunInterruption(left, upper);
        }

        this.DecrementRunIndex();
        return end - start + 1;
    }

    private static int UnmapErrorValue(int mappedError)
    {
        // The low bit becomes an all-ones or all-zero mask, so odd inputs give negative values and
        // even ones non-negative values: 0→0, 1→-1, 2→1, 3→-2.
        return ((mappedError << 31) >> 31) ^ (mappedError >> 1);
    }

    private static HuffmanLookupTable CreateLookupTable(int k)
    {
        var table = new HuffmanLookupTable();
        int length;
        int code;

        // Error values 0, 1, 2 and so on, then -1, -2 and so on, are added while their code fits
        // in 8 bits; each loop stops at the first longer code.
        short errorValue = 0;
        while (true)
        {
            var mapped = MapErrorSign(errorValue);
            ComputeCode(k, mapped, out length, out code);
            if (length > LookupBits)
            {
                break;
            }

            var entry = new HuffmanLookupEntry(errorValue, length);
            table.FillEntries((byte)code, entry);
            errorValue++;
        }

        short negativeValue = -1;
        while (true)
        {
            var mapped = MapErrorSign(negativeValue);
            ComputeCode(k, mapped, out length, out code);
            if (length > LookupBits)
            {
                break;
            }

            var entry = new HuffmanLookupEntry(negativeValue, length);
            table.FillEntries((byte)code, entry);
            negativeValue--;
        }

        return table;
    }

    private static void ComputeCode(int k, int mappedError, out int length, out int code)
    {
        // The code is highBits zero bits, then a 1 bit, then the low k bits. For k 2 and mapped
        // value 9: highBits is 2, length is 5 and code is 0b101, read as 00101.
        var highBits = mappedError >> k;
        length = highBits + k + 1;
        code = (1 << k) | (mappedError & ((1 << k) - 1));
    }

    private int DecodeRunInterruption(int left, int upper)
    {
        // With sample interleave, or when the neighbours differ by more than KeyC, the prediction
        // is upper, using statistics 0, and the error's sign follows upper − left. Otherwise the
        // prediction is left, using statistics 1.
        if (this.FrameInfo.GetInterleaveMode() == JpegLsInterleaveMode.Sample || Math.Abs(left - upper) > this.GetModel().GetKeyC())
        {
            var errorValue = this.DecodeRunInterruptionError(this.ErrorStatistics[0]);
            return this.GetModel().ComputeRange(upper, errorValue * SignBits.GetSignOrOne(upper - left));
        }

        var leftError = this.DecodeRunInterruptionError(this.ErrorStatistics[1]);
        return this.GetModel().ComputeRange(left, leftError);
    }

    private int DecodeRunInterruptionError(AdaptiveCoder coder)
    {
        var k = coder.ComputeK();
        // The escape limit is lowered by the current run-index entry plus one.
        var mapped = this.DecodeValue(k, this.GetModel().GetKeyF() - this.ContextMap[this.GetRunIndex()] - 1, this.GetModel().GetKeyD());
        var errorValue = coder.ApplySign(mapped + coder.GetDivisor(), k);
        coder.Update(errorValue, mapped);
        return errorValue;
    }

    private int DecodeValue(int k, int limit, int qbpp)
    {
        // highBits is the unary prefix. A prefix at or above limit − (qbpp + 1) is an escape, and
        // the value is qbpp raw bits plus 1. Otherwise k low bits follow: k 2, prefix 3 and bits
        // 01 give 13.
        var highBits = this.BitReader.ReadHuffmanCode();
        if (highBits >= limit - (qbpp + 1))
        {
            return this.BitReader.ReadBits(qbpp) + 1;
        }

        if (k == 0)
        {
            return highBits;
        }

        return (highBits << k) + this.BitReader.ReadBits(k);
    }

    private int DecodeRunLength(int remaining)
    {
        var index = 0;
        // Each 1 bit adds a block of 2^ContextMap[run index] samples, capped at what remains, and
        // a full block advances the run index. A 0 bit ends the prefix, and ContextMap[run index]
        // further bits give the rest of a short run. A total past remaining throws
        // FrameworkException.
        while (this.BitReader.ReadBit())
        {
            var count = Math.Min(1 << this.ContextMap[this.GetRunIndex()], remaining - index);
            index += count;
            if (count == 1 << this.ContextMap[this.GetRunIndex()])
            {
                this.IncrementRunIndex();
            }

            if (index == remaining)
            {
                break;
            }
        }

        if (index != remaining)
        {
            index += this.ContextMap[this.GetRunIndex()] > 0 ? this.BitReader.ReadBits(this.ContextMap[this.GetRunIndex()]) : 0;
        }

        if (index > remaining)
        {
            throw new FrameworkException(StringTable.GetString(1522708790));
        }

        return index;
    }

    internal sealed class HuffmanLookupTable
    {
        private readonly HuffmanLookupEntry[] entries;

        public HuffmanLookupTable()
        {
            this.entries = new HuffmanLookupEntry[1 << LookupBits];
        }

        public void FillEntries(byte code, HuffmanLookupEntry entry)
        {
            // A code of length L is left-aligned in the 8-bit index, and all 2^(8−L) endings are
            // filled, so any peeked byte that starts with the code finds the entry; 00101 fills
            // indices 40 to 47. Unfilled entries keep length 0, which marks codes longer than 8
            // bits.
            for (var i = 0; i < 1 << (LookupBits - entry.GetLength()); i++)
            {
                var index = (code << (LookupBits - entry.GetLength())) + i;
                this.entries[index] = entry;
            }
        }

        public HuffmanLookupEntry GetEntry(int index)
        {
            return this.entries[index];
        }
    }

    internal struct HuffmanLookupEntry
    {
        private int value;

        private int length;

        public HuffmanLookupEntry(int value, int length)
        {
            this.value = value;
            this.length = length;
        }

        public int GetValue()
        {
            return this.value;
        }

        public int GetLength()
        {
            return this.length;
        }
    }
}
