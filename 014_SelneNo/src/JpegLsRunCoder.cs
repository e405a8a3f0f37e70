/*
 * Writes JPEG-LS codes to the output, cast to BitWriter, for single samples and for runs of
 * near-equal pixels. DecodeSymbol codes one sample through an adaptive context and
 * EncodeMappedValue. Each ProcessRunMode overload measures a run against the left pixel and codes
 * its length with EncodeRunLength. If the line has not ended, it codes the breaking pixel through
 * EncodeRunInterruptionPixel. Coded pixels in the rows are overwritten with reconstructed values,
 * which later predictions read.
 */
using System;

/// <summary>JPEG-LS encoder for regular and run mode.</summary>
internal sealed class JpegLsRunCoder : JpegLsCodecBase
{
    /// <summary>Encodes a sample in regular mode.</summary>
    /// <param name="context">Quantized context.</param>
    /// <param name="sample">Sample value to encode.</param>
    /// <param name="prediction">Predicted sample value.</param>
    /// <returns>Reconstructed sample value.</returns>
    protected override int DecodeSymbol(int context, int sample, int prediction)
    {
        // One sign, taken from the context, goes to ApplySign for the context index, the bias, the
        // error and the reconstruction, so all four are adjusted alike.
        int sign = BitMath3.GetBitwiseSign(context);
        AdaptiveRateModel model = contexts[JpegLsCodecBase.ApplySign(context, sign)];
        int errorValue;
        int k = model.ComputeShift();
        int correctedPrediction = GetTraits().CorrectPrediction(prediction + JpegLsCodecBase.ApplySign(model.GetBias(), sign));
        errorValue = GetTraits().ComputeErrorValue(JpegLsCodecBase.ApplySign(sample - correctedPrediction, sign));
        int mappedError = JpegLsCodecBase.GetMappedErrorValue(model.Predict(k | GetTraits().GetNear()) ^ errorValue);
        EncodeMappedValue(k, mappedError, GetTraits().GetLimit());
        // The model is updated only after the word is written, so the k and bias used above come
        // from earlier samples alone.
        model.Update(errorValue, GetTraits().GetNear(), GetTraits().GetReset());
        return GetTraits().ComputeReconstructedSample(correctedPrediction, JpegLsCodecBase.ApplySign(errorValue, sign));
    }

    /// <summary>Run mode.</summary>
    /// <param name="component">Index of the component.</param>
    /// <param name="row">The image row.</param>
    /// <param name="startIndex">The position to start coding runs.</param>
    /// <returns>Number of pixels processed.</returns>
    protected override int ProcessRunMode(int component, ByteArrayList row, int startIndex)
    {
        int runLength, current;
        // A run cannot extend past this count; for example, width 100 and startIndex 96 allow at
        // most 4 pixels.
        int remaining = frameInfo.GetComponentWidths()[component] - startIndex;
        current = GetCurrentLineOffset() + startIndex;
        int runValue;
        int previous = GetPreviousLineOffset() + startIndex;
        runValue = row[current - 1];
        runLength = 0;
        while (GetTraits().IsNear(row[current + runLength], runValue))
        {
            // Each pixel accepted into the run is overwritten with the run value, so the row holds
            // what the coded run stands for.
            row[current + runLength] = runValue;
            runLength++;
            if (runLength == remaining)
            {
                break;
            }
        }

        EncodeRunLength(runLength, runLength == remaining);
        if (runLength == remaining)
        {
            return runLength;
        }

        // The breaking pixel is coded with the run value as Ra and the pixel above as Rb, and its
        // reconstructed value replaces it.
        row[current + runLength] = (byte)EncodeRunInterruptionPixel(row[current + runLength], runValue, row[previous + runLength]);
        // The run index is decremented only after the interruption word was coded, because that
        // word's limit reads the current index.
        DecrementRunIndex();
        // The count includes the interrupting pixel, so a run of 3 followed by a break returns 4.
        return runLength + 1;
    }

    /// <summary>Run mode (interleaved mode).</summary>
    /// <param name="rows">The image rows of all components.</param>
    /// <param name="startIndex">The position to start coding runs.</param>
    /// <returns>Number of pixels processed.</returns>
    protected override int ProcessRunMode(byte[][] rows, int startIndex)
    {
        int runLength, current;
        int remaining = frameInfo.GetWidth() - startIndex;
        current = GetCurrentLineOffset() + startIndex;
        bool allNear;
        int previous = GetPreviousLineOffset() + startIndex;
        runLength = 0;
        // A position joins the run only if every component is near its own left value; one
        // mismatch ends the run for all components.
        do
        {
            allNear = true;
            for (int i = 0; i < frameInfo.GetComponentCount(); i++)
            {
                byte[] line = rows[i];
                byte runValue = line[current - 1];
                if (!GetTraits().IsNear(line[current + runLength], runValue))
                {
                    allNear = false;
                    break;
                }
            }

            if (!allNear)
            {
                break;
            }

            for (int i = 0; i < frameInfo.GetComponentCount(); i++)
            {
                byte[] line = rows[i];
                byte runValue = line[current - 1];
                line[current + runLength] = runValue;
            }

            runLength++;
        }
        while (runLength != remaining);
        EncodeRunLength(runLength, runLength == remaining);
        if (runLength == remaining)
        {
            return runLength;
        }

        // Each component's breaking sample is coded separately, but the shared run index is
        // decremented once.
        for (int i = 0; i < frameInfo.GetComponentCount(); i++)
        {
            byte[] line = rows[i];
            byte runValue = line[current - 1];
            int reconstructed = EncodeRunInterruptionPixel(line[current + runLength], runValue, line[previous + runLength]);
            line[current + runLength] = (byte)reconstructed;
        }

        DecrementRunIndex();
        return runLength + 1;
    }

    /// <summary>Encodes run length.</summary>
    /// <param name="runLength">The length of a run to encode.</param>
    /// <param name="endOfLine"><c>true</c> if the end of line encountered.</param>
    private void EncodeRunLength(int runLength, bool endOfLine)
    {
        BitWriter writer = (BitWriter)output;
        // Each full block of 2 to the current exponent costs one 1 bit and advances the run index.
        // For example, with exponent 2, a run of 5 writes one bit and leaves 1.
        while (runLength >= 1 << runLengthExponents[GetRunIndex()])
        {
            writer.WriteBit(1);
            runLength -= 1 << runLengthExponents[GetRunIndex()];
            IncrementRunIndex();
        }

        // At end of line, a leftover partial block is marked by a single 1 bit without its size.
        if (endOfLine)
        {
            if (runLength > 0)
            {
                writer.WriteBit(1);
            }
        }
        else
        {
            // The leftover is below 2 to the exponent, so writing it in exponent + 1 bits gives a
            // leading 0 that ends the 1 bits.
            writer.WriteBits(runLength, runLengthExponents[GetRunIndex()] + 1);
        }
    }

    /// <summary>Encodes the pixel.</summary>
    /// <param name="sample">Pixel value to encode.</param>
    /// <param name="ra">Value of Ra pixel.</param>
    /// <param name="rb">value of Rb pixel.</param>
    /// <returns>Reconstructed pixel value.</returns>
    private int EncodeRunInterruptionPixel(int sample, int ra, int rb)
    {
        int errorValue;
        // Interleaving by sample, or Ra and Rb differing by more than the near value, selects Rb
        // as predictor with context 0; otherwise Ra with context 1.
        if (frameInfo.GetInterleaveMode() == SelneNo.FileFormats.Jpeg.JpegLsInterleaveMode.Sample || Math.Abs(ra - rb) > GetTraits().GetNear())
        {
            // The factor BitMath3.GetSign gives for rb - ra scales the error and is applied again
            // on rebuild. For example, ra 10, rb 20 and sample 23 with factor 1 give an error of
            // 3.
            errorValue = GetTraits().ComputeErrorValue((sample - rb) * BitMath3.GetSign(rb - ra));
            EncodeRunInterruptionError(runModeContexts[0], errorValue);
            return GetTraits().ComputeReconstructedSample(rb, errorValue * BitMath3.GetSign(rb - ra));
        }

        int nearError = GetTraits().ComputeErrorValue(sample - ra);
        EncodeRunInterruptionError(runModeContexts[1], nearError);
        return GetTraits().ComputeReconstructedSample(ra, nearError);
    }

    /// <summary>Encodes the mapped error value.</summary>
    /// <param name="context">Coding context.</param>
    /// <param name="errorValue">Error value to encode.</param>
    private void EncodeRunInterruptionError(ContextModel context, int errorValue)
    {
        int k = context.GetGolombCode();
        int map = context.ComputeMap(errorValue, k);
        // For example, an error of -2 with run interruption type 1 and map 0 maps to 2*2 - 1 - 0 =
        // 3.
        int mappedError = 2 * Math.Abs(errorValue) - context.GetRunInterruptionType() - map;
        // The limit is lowered by the current run exponent plus one.
        EncodeMappedValue(k, mappedError, GetTraits().GetLimit() - runLengthExponents[GetRunIndex()] - 1);
        context.UpdateVariables(errorValue, mappedError);
    }

    /// <summary>Encodes the value using unary and binary coding.</summary>
    /// <param name="k">Golomb <i>k</i> parameter.</param>
    /// <param name="mappedError">Value to encode.</param>
    /// <param name="limit">Maximum value of encoded word.</param>
    private void EncodeMappedValue(int k, int mappedError, int limit)
    {
        BitWriter writer = (BitWriter)output;
        // The part mappedError >> k goes in unary, then the low k bits in binary. For example, k 2
        // and mappedError 13 give 0001 then 01.
        int highBits = mappedError >> k;
        if (highBits < limit - GetTraits().GetQuantizedBitsPerPixel() - 1)
        {
            // Long unary strings are split, so a high part of 40 is written as 20 zeros, then 1 in
            // 21 bits.
            if (highBits + 1 > 31)
            {
                writer.WriteBits(0, highBits / 2);
                highBits -= highBits / 2;
            }

            writer.WriteBits(1, highBits + 1);
            writer.WriteBits(mappedError & ((1 << k) - 1), k);
            return;
        }

        // An escape is a prefix of limit minus quantized bits minus one zeros and a 1, split after
        // 31 zeros, then mappedError - 1 in the quantized width.
        if (limit - GetTraits().GetQuantizedBitsPerPixel() > 31)
        {
            writer.WriteBits(0, 31);
            writer.WriteBits(1, limit - GetTraits().GetQuantizedBitsPerPixel() - 31);
        }
        else
        {
            writer.WriteBits(1, limit - GetTraits().GetQuantizedBitsPerPixel());
        }

        writer.WriteBits((mappedError - 1) & ((1 << GetTraits().GetQuantizedBitsPerPixel()) - 1), GetTraits().GetQuantizedBitsPerPixel());
    }
}
