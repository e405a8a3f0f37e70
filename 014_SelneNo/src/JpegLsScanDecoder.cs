/*
 * Decodes the Golomb-coded samples and runs of a JPEG-LS scan through the bit reader and context
 * statistics of the base class. DecodeSample first tries a static per-k table that decodes any
 * code of at most 8 bits from one peeked byte. Longer codes fall back to DecodeValue and
 * UnmapErrorValue. The two DecodeRunMode overloads fill a run with the value on its left, either
 * per component line or with one length shared by all components, then decode an interruption
 * pixel unless the run reaches the line end. Run lengths and interruption limits depend on the
 * shared run index, stepped by IncrementRunIndex and DecrementRunIndex.
 */
using System;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg;

/// <summary>
/// Decodes the samples of a JPEG-LS scan.
/// </summary>
internal sealed partial class JpegLsScanDecoder : JpegLsCodecBase
{
    /// <summary>
    /// The lookup tables for the short Golomb codes, one per code parameter.
    /// </summary>
    private static DecodeTable[] decodeTables = new DecodeTable[]
    {
        CreateDecodeTable(0), CreateDecodeTable(1), CreateDecodeTable(2), CreateDecodeTable(3),
        CreateDecodeTable(4), CreateDecodeTable(5), CreateDecodeTable(6), CreateDecodeTable(7),
        CreateDecodeTable(8), CreateDecodeTable(9), CreateDecodeTable(10), CreateDecodeTable(11),
        CreateDecodeTable(12), CreateDecodeTable(13), CreateDecodeTable(14), CreateDecodeTable(15)
    };

    /// <summary>
    /// The gradient and the context bias are adjusted with the same sign, and that sign is applied
    /// to the error again before reconstruction.
    /// </summary>
    protected override int DecodeSample(int quantizedGradient, int sample, int predicted)
    {
        int errorValue;
        int sign = BitMath3.BitWiseSign(quantizedGradient);
        AdaptiveRateModel context = contexts[ApplySign(quantizedGradient, sign)];
        int k = context.ComputeShift();
        int predictedValue = GetLayout().ComputeFourth(predicted + ApplySign(context.GetBias(), sign));
        // Peeks one byte without consuming it; the entry tells how many of its bits form the code.
        DecodeEntry entry = decodeTables[k].Lookup(((BitStreamReader4)bitReader).PeekByte());
        // Slots that were never filled keep the default entry with length 0, which selects the
        // slow path for codes longer than 8 bits.
        if (entry.CodeLength() != 0)
        {
            ((BitStreamReader4)bitReader).SkipBits(entry.CodeLength());
            // Table entries already hold the unmapped error value, so no UnmapErrorValue step is
            // needed here.
            errorValue = entry.DecodedValue();
        }
        else
        {
            // GetSixthValue is passed as the code length limit and GetFourthValue as the bit count
            // of an escaped value.
            errorValue = UnmapErrorValue(DecodeValue(k, GetLayout().GetSixthValue(), GetLayout().GetFourthValue()));
            if (Math.Abs(errorValue) > 65535)
            {
                throw new FrameworkException(StringDecoder.DecodeString(312992927));
            }
        }

        // Only when k is 0 is the error xor-ed with the context's prediction from the third layout
        // value.
        if (k == 0)
        {
            errorValue ^= context.Predict(GetLayout().GetThirdValue());
        }

        // The context is updated with the error before its sign is applied.
        context.Update(errorValue, GetLayout().GetThirdValue(), GetLayout().GetSeventhValue());
        errorValue = ApplySign(errorValue, sign);
        return GetLayout().ComputeThird(predictedValue, errorValue);
    }

    protected override int DecodeRunMode(int component, ByteArrayList lines, int startIndex)
    {
        // The run repeats the sample just left of startIndex on the current line.
        int runValue = lines[GetCurrentLineOffset() + startIndex - 1];
        // The component's QuantizedA entry serves as the line end here, so the run cannot pass it.
        int runLength = DecodeRunPixels(scanHeader.GetQuantizedA()[component] - startIndex);
        for (int i = 0; i < runLength; i++)
        {
            lines[GetCurrentLineOffset() + startIndex + i] = runValue;
        }

        // Example: startIndex 5, line end 10 and a run of 3 fill 5 to 7, decode an interruption
        // pixel at 8 and return 4.
        int endIndex = startIndex + runLength;
        // A run that reaches the line end has no interruption pixel.
        if (endIndex == scanHeader.GetQuantizedA()[component])
        {
            return endIndex - startIndex;
        }

        int above = lines[GetPreviousLineOffset() + endIndex];
        lines[GetCurrentLineOffset() + endIndex] = DecodeRunInterruptionPixel(runValue, above);
        // The run index steps back after each interruption.
        DecrementRunIndex();
        return endIndex - startIndex + 1;
    }

    protected override int DecodeRunMode(byte[][] lines, int startIndex)
    {
        // One run length is decoded for all components, limited by the scan width.
        int runLength = DecodeRunPixels(scanHeader.GetWidth() - startIndex);
        for (int component = 0; component < scanHeader.GetComponentCount(); component++)
        {
            byte[] line = lines[component];
            byte runValue = line[GetCurrentLineOffset() + startIndex - 1];
            for (int i = 0; i < runLength; i++)
            {
                line[GetCurrentLineOffset() + startIndex + i] = runValue;
            }
        }

        int endIndex = startIndex + runLength;
        if (endIndex == scanHeader.GetWidth())
        {
            return endIndex - startIndex;
        }

        // Each component gets its own interruption pixel from its run value on the left and its
        // sample above at endIndex.
        for (int component = 0; component < scanHeader.GetComponentCount(); component++)
        {
            byte[] line = lines[component];
            byte left = line[GetCurrentLineOffset() + startIndex - 1];
            byte above = line[GetPreviousLineOffset() + endIndex];
            line[GetCurrentLineOffset() + endIndex] = (byte)DecodeRunInterruptionPixel(left, above);
        }

        DecrementRunIndex();
        return endIndex - startIndex + 1;
    }

    /// <summary>
    /// The low bit becomes a mask of 0 or -1, so even m gives m/2 and odd m gives -(m+1)/2: 4 gives
    /// 2, 5 gives -3 and 1 gives -1.
    /// </summary>
    private static int UnmapErrorValue(int mappedError)
    {
        int sign = mappedError << 31 >> 31;
        return sign ^ (mappedError >> 1);
    }

    /// <summary>
    /// Enters every error value whose code fits in 8 bits, counting up from 0 and then down from
    /// -1; each loop stops at its first value with a longer code.
    /// </summary>
    private static DecodeTable CreateDecodeTable(int k)
    {
        DecodeTable table = new DecodeTable();
        int length;
        int code;

        short errorValue = 0;
        while (true)
        {
            int mappedValue = MapErrorValue(errorValue);
            EncodeMappedValue(k, mappedValue, out length, out code);
            if (length > 8)
            {
                break;
            }

            DecodeEntry entry = new DecodeEntry(errorValue, length);
            // The code is stored left-aligned in the byte, so every byte that begins with it
            // decodes to this entry.
            table.FillEntries((byte)code, entry);
            errorValue++;
        }

        short negativeErrorValue = -1;
        while (true)
        {
            int mappedValue = MapErrorValue(negativeErrorValue);
            EncodeMappedValue(k, mappedValue, out length, out code);
            if (length > 8)
            {
                break;
            }

            DecodeEntry entry = new DecodeEntry(negativeErrorValue, length);
            table.FillEntries((byte)code, entry);
            negativeErrorValue--;
        }

        return table;
    }

    private static void EncodeMappedValue(int k, int mappedValue, out int length, out int code)
    {
        // The code is highBits zero bits, a one bit, then the k low bits: for k 2 and mapped value
        // 5, highBits is 1, length is 4 and the code is 0101.
        int highBits = mappedValue >> k;
        length = highBits + k + 1;
        code = (1 << k) | (mappedValue & ((1 << k) - 1));
    }

    private int DecodeRunInterruptionPixel(int left, int above)
    {
        // Context 0 is used in sample interleave mode or when left and above differ by more than
        // the third layout value; its error takes the sign of above minus left and is added to
        // above.
        if (scanHeader.GetInterleaveMode() == JpegLsInterleaveMode.Sample || Math.Abs(left - above) > GetLayout().GetThirdValue())
        {
            int errorValue = DecodeRunInterruptionError(runModeContexts[0]);
            return GetLayout().ComputeThird(above, errorValue * BitMath3.Sign(above - left));
        }

        // Otherwise context 1 reconstructs from the left sample.
        int error = DecodeRunInterruptionError(runModeContexts[1]);
        return GetLayout().ComputeThird(left, error);
    }

    private int DecodeRunInterruptionError(ContextModel context)
    {
        int k = context.GetGolombCode();
        // The length limit shrinks by the current run order plus one.
        int mappedError = DecodeValue(k, GetLayout().GetSixthValue() - runOrders[GetRunIndex()] - 1, GetLayout().GetFourthValue());
        // The context's run interruption type is added to the mapped error before it becomes a
        // signed error.
        int errorValue = context.ComputeErrorValue(mappedError + context.GetRunInterruptionType(), k);
        context.UpdateVariables(errorValue, mappedError);
        return errorValue;
    }

    private int DecodeValue(int k, int limit, int bitsPerValue)
    {
        // Counts the unary prefix. A prefix at or past limit minus (bitsPerValue plus 1) is an
        // escape followed by bitsPerValue raw bits holding the value minus one; with limit 32 and
        // 8 bits, a prefix of 23 or more escapes.
        int highBits = ((BitStreamReader4)bitReader).ReadUnaryCode();
        if (highBits >= limit - (bitsPerValue + 1))
        {
            return ((BitStreamReader4)bitReader).ReadBits(bitsPerValue) + 1;
        }

        if (k == 0)
        {
            // With k 0 there are no low bits to read.
            return highBits;
        }

        // Otherwise the prefix is the high part: prefix 3, k 2 and low bits 10 give 14.
        return (highBits << k) + ((BitStreamReader4)bitReader).ReadBits(k);
    }

    private int DecodeRunPixels(int pixelCount)
    {
        int index = 0;
        // Each 1 bit adds a block of 2 to the power of the current run order, cut to the pixels
        // left, and only a full block advances the run index. With order 2 and 3 pixels left, a 1
        // bit adds 3 and ends the run.
        while (((BitStreamReader4)bitReader).ReadBit())
        {
            int count = Math.Min(1 << runOrders[GetRunIndex()], pixelCount - index);
            index += count;
            if (count == 1 << runOrders[GetRunIndex()])
            {
                IncrementRunIndex();
            }

            if (index == pixelCount)
            {
                break;
            }
        }

        // A 0 bit ended the run early; the next run-order bits give the rest of the length, and
        // none are read when the order is 0.
        if (index != pixelCount)
        {
            index += runOrders[GetRunIndex()] > 0 ? ((BitStreamReader4)bitReader).ReadBits(runOrders[GetRunIndex()]) : 0;
        }

        // A remainder that passes the line end is rejected.
        if (index > pixelCount)
        {
            throw new FrameworkException(StringDecoder.DecodeString(312992927));
        }

        return index;
    }

    /// <summary>
    /// A lookup table that maps the next 8 bits of the stream to a decoded entry.
    /// </summary>
    internal sealed class DecodeTable
    {
        /// <summary>
        /// 256 entries, one per possible next byte; Lookup expects a value from 0 to 255.
        /// </summary>
        private readonly DecodeEntry[] entries;

        public DecodeTable()
        {
            entries = new DecodeEntry[256];
        }

        public void FillEntries(byte code, DecodeEntry entry)
        {
            // A code of length n covers 2 to the power (8 minus n) slots: code 0101 with length 4
            // fills indices 80 to 95.
            for (int i = 0; i < 1 << (8 - entry.CodeLength()); i++)
            {
                int index = (code << (8 - entry.CodeLength())) + i;
                entries[index] = entry;
            }
        }

        public DecodeEntry Lookup(int value)
        {
            return entries[value];
        }
    }

    /// <summary>
    /// A decoded value together with the length of its code.
    /// </summary>
    internal struct DecodeEntry
    {
        /// <summary>
        /// The signed error value, already unmapped.
        /// </summary>
        private int value;
        /// <summary>
        /// Number of bits the code uses; 0 marks an empty slot.
        /// </summary>
        private int length;

        public DecodeEntry(int value, int length)
        {
            this.value = value;
            this.length = length;
        }

        public int DecodedValue()
        {
            return value;
        }

        public int CodeLength()
        {
            return length;
        }
    }
}
