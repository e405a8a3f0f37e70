/*
 * Decodes the samples of a JPEG-LS scan in two modes. In regular mode a sample is rebuilt from a
 * prediction, a context bias and a Golomb-coded error. In run mode the left sample is repeated,
 * and the run ends with an interruption sample unless it reaches the end of the line. DecodeSample
 * first looks up the next stream byte in a precomputed table for the current Golomb parameter, and
 * falls back to reading unary and raw bits when the code is longer than 8 bits. The run methods
 * share an adaptive run index with the base class, which grows after each full block and shrinks
 * after each interruption. All decoding reads from Reader as a BitReader2 and writes into line
 * buffers addressed through CurrentLineOffset and PreviousLineOffset.
 */
using System;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Jpeg;

/// <summary>
/// Decodes the samples of a JPEG-LS scan.
/// </summary>
internal sealed partial class JpegLsScanDecoder : JpegLsCodecBase
{
    public JpegLsScanDecoder(BitWidthCodec codec, JpegLsEncoderOptions options, IPipelineRunner runner)
        : base(codec, options, runner)
    {
    }

    /// <summary>
    /// One table for each Golomb parameter from 0 to 15; DecodeSample indexes this array directly
    /// by the computed parameter.
    /// </summary>
    private static DecodeTable[] decodeTables = new DecodeTable[]
    {
        CreateDecodeTable(0), CreateDecodeTable(1), CreateDecodeTable(2), CreateDecodeTable(3),
        CreateDecodeTable(4), CreateDecodeTable(5), CreateDecodeTable(6), CreateDecodeTable(7),
        CreateDecodeTable(8), CreateDecodeTable(9), CreateDecodeTable(10), CreateDecodeTable(11),
        CreateDecodeTable(12), CreateDecodeTable(13), CreateDecodeTable(14), CreateDecodeTable(15)
    };

    protected override int DecodeSample(int contextIndex, int sample, int prediction)
    {
        int errorValue;
        ContextState context;
        // The sign folds mirrored contexts onto one: ApplySign is applied to the context index, to
        // the bias, and at the end to the decoded error.
        int sign = SignMaskHelper.SignMask(contextIndex);
        context = RegularContexts[ApplySign(contextIndex, sign)];
        int golombK = context.ComputeGolombParameter();
        // The prediction plus the sign-adjusted bias correction is brought back into the sample
        // range by the codec's Pack.
        int correctedPrediction = this.GetCodec().Pack(prediction + ApplySign(context.GetBiasCorrection(), sign));
        // PeekByte looks at the next byte without consuming it; an entry length of 0 means the
        // code there is not a table entry of 8 bits or fewer.
        DecodeEntry entry = decodeTables[golombK].Get(((BitReader2)Reader).PeekByte());
        if (entry.GetLength() != 0)
        {
            ((BitReader2)Reader).Skip(entry.GetLength());
            errorValue = entry.GetValue();
        }
        else
        {
            // Slow path with the codec's mask as the limit; a decoded error whose magnitude is
            // above 65535 is treated as corrupt data.
            errorValue = UnmapErrorValue(this.DecodeMappedErrorValue(golombK, this.GetCodec().GetMask(), this.GetCodec().GetLength()));
            if (Math.Abs(errorValue) > 65535)
            {
                throw new FrameworkException(StringTable.DecodeString(2109615777));
            }
        }

        if (golombK == 0)
        {
            // Only when the Golomb parameter is 0, the error is XORed with a stride-dependent
            // correction from the context.
            errorValue ^= context.GetErrorCorrection(this.GetCodec().GetStride());
        }

        // The context is updated before the sign is applied, so its statistics stay in the folded
        // orientation.
        context.UpdateVariables(errorValue, this.GetCodec().GetStride(), this.GetCodec().GetLimit());
        errorValue = ApplySign(errorValue, sign);
        return this.GetCodec().Encode(correctedPrediction, errorValue);
    }

    protected override int DecodeRunInto(int component, byte[] line, int position)
    {
        // The run repeats the sample just left of the run start in this component's current line.
        byte previous = line[this.CurrentLineOffset() + position - 1];
        // The run cannot extend past the remaining width of this component.
        int runLength = DecodeRunLength(FrameInfo.GetComponentWidths()[component] - position);
        int index;
        for (index = 0; index < runLength; index++)
        {
            line[this.CurrentLineOffset() + position + index] = previous;
        }

        int end = position + runLength;
        // A run that reaches the end of the line has no interruption sample.
        if (end == FrameInfo.GetComponentWidths()[component])
        {
            return end - position;
        }

        // Otherwise the sample right after the run is decoded from its left neighbour and the
        // sample above it. The run index is lowered, and the count includes that extra sample.
        byte above = line[this.PreviousLineOffset() + end];
        line[this.CurrentLineOffset() + end] = this.DecodeRunInterruptionSample(previous, above);
        DecrementRunIndex();
        return end - position + 1;
    }

    protected override int DecodeRunAcrossComponents(byte[][] lines, int position)
    {
        int end, component, index, interruptComponent;
        byte[] interruptLine;
        // In this path all components share one line width, so a single run length applies to
        // every component.
        int runLength = DecodeRunLength(FrameInfo.GetWidth() - position);
        for (component = 0; component < FrameInfo.GetComponentCount(); component++)
        {
            byte[] line = lines[component];
            byte previous = line[this.CurrentLineOffset() + position - 1];
            for (index = 0; index < runLength; index++)
            {
                line[this.CurrentLineOffset() + position + index] = previous;
            }
        }

        end = position + runLength;
        if (end == FrameInfo.GetWidth())
        {
            return end - position;
        }

        // Each component gets its own interruption sample from its own left and above values, but
        // the run index is lowered only once for the whole pixel.
        for (interruptComponent = 0; interruptComponent < FrameInfo.GetComponentCount(); interruptComponent++)
        {
            interruptLine = lines[interruptComponent];
            byte left = interruptLine[this.CurrentLineOffset() + position - 1];
            byte above = interruptLine[this.PreviousLineOffset() + end];
            interruptLine[this.CurrentLineOffset() + end] = this.DecodeRunInterruptionSample(left, above);
        }

        DecrementRunIndex();
        return end - position + 1;
    }

    private static int UnmapErrorValue(int mappedError)
    {
        // The low bit selects the sign: even values map to m/2 and odd values to -(m+1)/2. For
        // example 0, 1, 2 and 3 give 0, -1, 1 and -2.
        int sign = mappedError << 31 >> 31;
        return sign ^ mappedError >> 1;
    }

    /// <summary>
    /// Enumerates errors 0, 1, 2 and so on, then -1, -2 and so on, stopping each run at the first
    /// code longer than 8 bits. Each entry is stored under its code together with the code's bit
    /// length.
    /// </summary>
    private static DecodeTable CreateDecodeTable(int golombK)
    {
        short positive, negative;
        DecodeTable table = new DecodeTable();
        positive = 0;
        int length, positiveMapped, code, negativeMapped;
        while (true)
        {
            positiveMapped = MapErrorValue(positive);
            // Example with golombK 2 and mapped value 5: highBits 1, length 1+2+1 = 4, and code 4
            // | 1 = 5, which is binary 0101.
            EncodeGolomb(golombK, positiveMapped, out length, out code);
            if (length > 8)
            {
                break;
            }

            DecodeEntry entry = new DecodeEntry(positive, length);
            table.Add((byte)code, entry);
            positive++;
        }

        negative = -1;
        while (true)
        {
            negativeMapped = MapErrorValue(negative);
            EncodeGolomb(golombK, negativeMapped, out length, out code);
            if (length > 8)
            {
                break;
            }

            DecodeEntry entry = new DecodeEntry(negative, length);
            table.Add((byte)code, entry);
            negative--;
        }

        return table;
    }

    private static void EncodeGolomb(int golombK, int mappedError, out int length, out int code)
    {
        int highBits = mappedError >> golombK;
        length = highBits + golombK + 1;
        code = (1 << golombK) | (mappedError & ((1 << golombK) - 1));
    }

    private byte DecodeRunInterruptionSample(int left, int above)
    {
        int errorValue;
        // In sample interleave mode, or when left and above differ by more than the stride, the
        // sample is predicted from above with context 0 and the error sign follows above - left.
        // Otherwise it is predicted from left with context 1.
        if (FrameInfo.GetInterleaveMode() == JpegLsInterleaveMode.Sample || Math.Abs(left - above) > this.GetCodec().GetStride())
        {
            errorValue = this.DecodeRunInterruptionError(RunModeContexts[0]);
            return (byte)this.GetCodec().Encode(above, errorValue * SignMaskHelper.SignOrOne(above - left));
        }

        int sameValueError = this.DecodeRunInterruptionError(RunModeContexts[1]);
        return (byte)this.GetCodec().Encode(left, sameValueError);
    }

    private int DecodeRunInterruptionError(ContextBiasModel context)
    {
        int golombK = context.ComputeGolombK();
        // The limit is reduced by the current run order plus one before the shared error decoding.
        int mappedError = this.DecodeMappedErrorValue(golombK, this.GetCodec().GetMask() - RunLengthOrders[GetRunIndex()] - 1, this.GetCodec().GetLength());
        // ComputeResidual receives the mapped value offset by the context's step size; the context
        // is then updated with both values.
        int errorValue = context.ComputeResidual(mappedError + context.GetStepSize(), golombK);
        context.UpdateState(errorValue, mappedError);
        return errorValue;
    }

    private int DecodeMappedErrorValue(int golombK, int limit, int bitsPerSample)
    {
        int highBits = ((BitReader2)Reader).ReadUnary();
        // Escape code: once the unary count reaches limit - (bitsPerSample + 1), the value is
        // bitsPerSample raw bits plus one. For example, limit 32 with 8 bits escapes at 23.
        if (highBits >= limit - (bitsPerSample + 1))
        {
            return ((BitReader2)Reader).ReadBits(bitsPerSample) + 1;
        }

        if (golombK == 0)
        {
            return highBits;
        }

        // With k 0 the unary count is the value; otherwise k low bits are appended below it.
        return (highBits << golombK) + ((BitReader2)Reader).ReadBits(golombK);
    }

    private int DecodeRunLength(int remaining)
    {
        int length = 0;
        // Each 1 bit adds a block of 2^order samples, capped by what remains. A full block also
        // raises the run index; for example order 2 adds 4 samples.
        while (((BitReader2)Reader).ReadBit())
        {
            int count = Math.Min(1 << RunLengthOrders[GetRunIndex()], remaining - length);
            length += count;
            if (count == 1 << RunLengthOrders[GetRunIndex()])
            {
                IncrementRunIndex();
            }

            if (length == remaining)
            {
                break;
            }
        }

        // When the run did not reach the line end, order bits give the remaining partial length;
        // with order 0 nothing is read.
        if (length != remaining)
        {
            length += RunLengthOrders[GetRunIndex()] > 0 ? ((BitReader2)Reader).ReadBits(RunLengthOrders[GetRunIndex()]) : 0;
        }

        // A length beyond the remaining width can only come from corrupt data.
        if (length > remaining)
        {
            throw new FrameworkException(StringTable.DecodeString(2109615777));
        }

        return length;
    }

    internal sealed partial class DecodeTable
    {
        /// <summary>
        /// One entry for each possible byte value that PeekByte can return.
        /// </summary>
        private readonly DecodeEntry[] entries;

        public DecodeTable()
        {
            entries = new DecodeEntry[256];
        }
    }

    internal partial struct DecodeEntry
    {
        /// <summary>
        /// The decoded error value and the number of bits to skip; a length of 0 marks an empty
        /// slot.
        /// </summary>
        private int value;
        private int length;

        public DecodeEntry(int value, int length)
        {
            this.value = value;
            this.length = length;
        }
    }
}
