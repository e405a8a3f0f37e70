/*
 * Encodes JPEG-LS scan samples, implementing the codec's decode hooks by writing bits to Reader,
 * which must be a BitWriter at run time. Regular-mode samples are predicted, and the error is
 * mapped and written as a limited-length Golomb code. Run mode counts pixels equal to the left
 * neighbour, writes the run length and codes any interrupting sample with a run context. The hooks
 * store reconstructed values back into the buffer.
 */
using SelneNo.FileFormats.Jpeg;
using System;

internal sealed class JpegLsScanEncoder : JpegLsCodec
{
    public JpegLsScanEncoder(PathFactoryBase traits, ImageContext context, BitReaderBase reader)
        : base(traits, context, reader)
    {
    }

    /// <summary>
    /// Mirrored contexts share one model through the sign. The prediction is corrected by the
    /// context state, and the error is coded with the context's k before the context adapts.
    /// Returns the reconstructed sample.
    /// </summary>
    protected override int DecodeSampleValue(int qs, int sample, int predicted)
    {
        int sign = SignBits.GetSignMask(qs);
        ContextModel context = Contexts[ApplySign(qs, sign)];

        int errorValue;

        int k = context.ComputeBitCount();
        int prediction = GetTraits().ComputeLast(predicted + ApplySign(context.GetState(), sign));
        errorValue = GetTraits().ComputeFirst(ApplySign(sample - prediction, sign));
        int mappedError = MapErrorValue(context.GetProbability(k | GetTraits().GetKeyC()) ^ errorValue);

        EncodeMappedValue(k, mappedError, GetTraits().GetKeyF());
        context.Update(errorValue, GetTraits().GetKeyC(), GetTraits().GetKeyG());

        return GetTraits().ComputeRange(prediction, ApplySign(errorValue, sign));
    }

    /// <summary>
    /// Pixels join the run while they match ra, the left neighbour, and take its value; reaching
    /// the line end returns the count with no interruption sample.
    /// </summary>
    protected override int DecodeRunLength(int component, ByteBuffer3 buffer, int startIndex)
    {
        int runLength;
        int remaining = ScanInfo.GetComponentWidths()[component] - startIndex;
        int current = GetCurrentLineOffset() + startIndex;
        int previous = GetPreviousLineOffset() + startIndex;
        int ra = buffer[current - 1];

        runLength = 0;
        while (GetTraits().TestPair(buffer[current + runLength], ra))
        {
            buffer[current + runLength] = ra;
            runLength++;
            if (runLength == remaining)
                break;
        }

        EncodeRunPixels(runLength, runLength == remaining);

        if (runLength == remaining)
            return runLength;

        buffer[current + runLength] = (byte)EncodeRunInterruption(buffer[current + runLength], ra, buffer[previous + runLength]);

        // The count includes the interruption sample, so four matches followed by a mismatch
        // return 5.
        DecrementRunIndex();

        return runLength + 1;
    }

    /// <summary>
    /// A position joins the run only when every component matches its own left neighbour.
    /// </summary>
    protected override int DecodeRunLengthRows(byte[][] buffer, int pos)
    {
        int i, a;
        byte[] currentComponent;

        int xx = ScanInfo.GetWidth() - pos;
        int x = GetCurrentLineOffset() + pos;
        int previous = GetPreviousLineOffset() + pos;
        int runLength = 0;

        do
        {
            bool matches = true;
            for (i = 0; i < ScanInfo.GetComponentCount(); i++)
            {
                currentComponent = buffer[i];

                byte ra = currentComponent[x - 1];

                if (!GetTraits().TestPair(currentComponent[x + runLength], ra))
                {
                    matches = false;
                    break;
                }
            }

            if (!matches)
                break;

            for (a = 0; a < ScanInfo.GetComponentCount(); a++)
            {
                byte[] innerComponent = buffer[a];
                byte comp1 = innerComponent[x - 1];

                innerComponent[x + runLength] = comp1;
            }

            runLength++;
        }
        while (runLength != xx);

        EncodeRunPixels(runLength, runLength == xx);

        if (runLength == xx)
            return runLength;

        for (a = 0; a < ScanInfo.GetComponentCount(); a++)
        {
            currentComponent = buffer[a];

            byte ra = currentComponent[x - 1];
            int valDec = EncodeRunInterruption(currentComponent[x + runLength], ra, currentComponent[previous + runLength]);

            currentComponent[x + runLength] = (byte)valDec;
        }

        DecrementRunIndex();

        return runLength + 1;
    }

    /// <summary>
    /// Each 1 bit covers 1 &lt;&lt; RunThresholds[index] pixels and advances the index; with
    /// thresholds 0, 1, 1 a run of 6 writes three 1s and leaves 1. Mid-line the remainder goes in
    /// threshold+1 bits, leading bit 0.
    /// </summary>
    private void EncodeRunPixels(int runLength, bool endOfLine)
    {
        BitWriter stream = (BitWriter)(object)Reader;

        while (runLength >= (1 << RunThresholds[GetRunIndex()]))
        {
            stream.WriteOnes(1);
            runLength -= (1 << RunThresholds[GetRunIndex()]);
            IncrementRunIndex();
        }

        if (endOfLine)
        {
            if (runLength > 0)
                stream.WriteOnes(1);
        }
        else
        {
            stream.WriteBits(runLength, RunThresholds[GetRunIndex()] + 1);
        }
    }

    /// <summary>
    /// In Sample mode, or when ra and rb differ by more than GetKeyC, the error is taken against
    /// rb, times the sign of rb - ra, with run context 0; otherwise it is taken against ra with
    /// context 1.
    /// </summary>
    private int EncodeRunInterruption(int x, int ra, int rb)
    {
        int errorValue;

        if (ScanInfo.GetInterleaveMode() == JpegLsInterleaveMode.Sample || Math.Abs(ra - rb) > GetTraits().GetKeyC())
        {
            errorValue = GetTraits().ComputeFirst((x - rb) * SignBits.GetSignOrOne(rb - ra));
            EncodeRegular(RunContexts[0], errorValue);
            return GetTraits().ComputeRange(rb, errorValue * SignBits.GetSignOrOne(rb - ra));
        }

        int error = GetTraits().ComputeFirst(x - ra);
        EncodeRegular(RunContexts[1], error);
        return GetTraits().ComputeRange(ra, error);
    }

    private void EncodeRegular(AdaptiveCoder ctx, int errorValue)
    {
        int k = ctx.ComputeK();
        int bias = ctx.GetBiasFlag(errorValue, k);
        int limitedErrVal = 2 * Math.Abs(errorValue) - ctx.GetDivisor() - bias;

        EncodeMappedValue(k, limitedErrVal, GetTraits().GetKeyF() - RunThresholds[GetRunIndex()] - 1);
        ctx.Update(errorValue, limitedErrVal);
    }

    /// <summary>
    /// The quotient val &gt;&gt; k goes as that many zeros and a 1, then the low k bits: val 13
    /// with k 2 writes 0001 then 01. Large quotients write an escape prefix, then val - 1 in KeyD
    /// bits.
    /// </summary>
    private void EncodeMappedValue(int k, int val, int limit)
    {
        BitWriter stream = (BitWriter)(object)Reader;

        int high = val >> k;

        if (high < limit - GetTraits().GetKeyD() - 1)
        {
            // Prefixes over 31 bits are split: half the zeros go first, then the rest ending in 1.
            if (high + 1 > 31)
            {
                stream.WriteBits(0, high / 2);
                high -= (high / 2);
            }

            stream.WriteBits(1, high + 1);
            stream.WriteBits(val & ((1 << k) - 1), k);
        }
        else
        {
            if (limit - GetTraits().GetKeyD() > 31)
            {
                stream.WriteBits(0, 31);
                stream.WriteBits(1, limit - GetTraits().GetKeyD() - 31);
            }
            else
            {
                stream.WriteBits(1, limit - GetTraits().GetKeyD());
            }

            stream.WriteBits(val - 1 & ((1 << GetTraits().GetKeyD()) - 1), GetTraits().GetKeyD());
        }
    }
}
