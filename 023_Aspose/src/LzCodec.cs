/*
 * Encodes image samples as bits through a RangeWriter, either one sample at a time against an
 * adaptive context model or as runs of samples near their left neighbour. Run lengths go out in
 * chunks sized by runOrders at the current run index, and a run ending before the line end is
 * followed by one interruption sample coded with runContexts. Coded samples are replaced by their
 * reconstructions so later predictions follow the decoded values.
 */
using System;

internal sealed class LzCodec : BlockSink {
    public LzCodec(CoderSettings settings, BlockLayout layout, IBufferWriter writer) : base(settings, layout, writer) {
    }

    /// <summary>
    /// A negative context is folded onto its positive twin by ApplySign, and the same sign flips
    /// the level correction and the error, so mirrored contexts share one model; the returned
    /// reconstruction flips the error back.
    /// </summary>
    protected override int EncodeSymbol(int context, int sample, int prediction) {
        int sign = SignBits.SignExtend(context);
        ContextModel model = contexts[BlockSink.ApplySign(context, sign)];

        int error;

        int shift = model.ComputeShift();
        int predicted = this.GetSettings().CorrectPrediction(prediction + BlockSink.ApplySign((int)model.GetLevel(), sign));
        error = this.GetSettings().ComputeErrorValue(BlockSink.ApplySign(sample - predicted, sign));

        int mapped = BlockSink.MapErrorValue(model.GetCode(shift | this.GetSettings().GetNear()) ^ error);
        int limit = this.GetSettings().GetLimit();

        EncodeMappedValue(shift, mapped, limit);

        model.Update(error, this.GetSettings().GetNear(), this.GetSettings().GetReset());

        return this.GetSettings().ComputeReconstructedSample(predicted, BlockSink.ApplySign(error, sign));
    }

    /// <summary>
    /// Samples within the near tolerance of the value left of the run start are overwritten with it
    /// and counted; with 3 samples left and a mismatch at the second, the first is the run and 2 is
    /// returned, counting the coded interruption.
    /// </summary>
    protected override int EncodeRepeatRun(int component, ByteBuffer line, int index) {
        int count, current, remaining = layout.GetLineWidths()[component] - index;

        current = this.GetCurrentLineStart() + index;

        int previous = this.GetPreviousLineStart() + index;

        int runValue;
        runValue = line[current - 1];

        count = 0;
        while (this.GetSettings().IsNear(line[current + count], runValue)) {
            line[current + count] = runValue;
            count++;

            if (count == remaining) {
                break;
            }
        }

        this.EncodeRunLength(count, count == remaining);

        if (count == remaining) {
            return count;
        }

        line[current + count] = (byte)EncodeRunInterruption(line[current + count], runValue, line[previous + count]);
        this.DecrementRunIndex();

        return count + 1;
    }

    /// <summary>
    /// A position joins the run only if every component matches its own left value, so a partial
    /// match leaves all components untouched.
    /// </summary>
    protected override int EncodeParallelRepeat(byte[][] lines, int index) {
        int count, current, checkComponent, copyComponent, interruptComponent, sample;

        int remaining = layout.GetWidth() - index;

        byte[] line;
        int previous;
        byte runValue, copyValue;

        current = this.GetCurrentLineStart() + index;
        previous = this.GetPreviousLineStart() + index;
        for (count = 0; ; count++) {
            bool matches = true;

            for (checkComponent = 0; checkComponent < layout.GetComponentCount(); checkComponent++) {
                line = lines[checkComponent];
                runValue = line[current - 1];

                if (!this.GetSettings().IsNear(line[current + count], runValue)) {
                    matches = false;
                    break;
                }
            }

            if (!matches) {
                break;
            }

            for (copyComponent = 0; copyComponent < layout.GetComponentCount(); copyComponent++) {
                line = lines[copyComponent];
                copyValue = line[current - 1];

                line[current + count] = copyValue;
            }

            if (count + 1 == remaining) {
                count++;
                break;
            }
        }

        this.EncodeRunLength(count, count == remaining);

        if (count == remaining) {
            return count;
        }

        for (interruptComponent = 0; interruptComponent < layout.GetComponentCount(); interruptComponent++) {
            line = lines[interruptComponent];
            runValue = line[current - 1];

            sample = EncodeRunInterruption(line[current + count], runValue, line[previous + count]);
            line[current + count] = (byte)sample;
        }

        this.DecrementRunIndex();

        return count + 1;
    }

    /// <summary>
    /// Each full chunk of 1 &lt;&lt; runOrders[index] samples emits one 1 bit and advances the run
    /// index; with order 2 throughout, 9 becomes two 1 bits and then 1 written in 3 bits, while at
    /// line end a leftover gets just one more 1 bit.
    /// </summary>
    private void EncodeRunLength(int runLength, bool endOfLine) {
        RangeWriter output = (RangeWriter)this.writer;

        while (runLength >= (1 << this.runOrders[this.GetRunIndex()])) {
            output.AppendOnes(1);
            runLength -= 1 << this.runOrders[this.GetRunIndex()];
            this.IncrementRunIndex();
        }

        if (endOfLine) {
            if (runLength > 0) {
                output.AppendOnes(1);
            }
        } else {
            output.AppendBits(runLength, this.runOrders[this.GetRunIndex()] + 1);
        }
    }

    /// <summary>
    /// When sample mode is in use or left and above differ by more than near, the sample is
    /// predicted from above with the error sign set by the direction from left to above; otherwise
    /// it is predicted from left with the second run context.
    /// </summary>
    private int EncodeRunInterruption(int sample, int left, int above) {
        int error;

        if (layout.GetLayoutMode() == LayoutMode.Sample || Math.Abs(left - above) > this.GetSettings().GetNear()) {
            error = this.GetSettings().ComputeErrorValue((sample - above) * SignBits.SignOrOne(above - left));
            this.EncodeInterruptionError(runContexts[0], error);
            return this.GetSettings().ComputeReconstructedSample(above, error * SignBits.SignOrOne(above - left));
        } else {
            int difference = this.GetSettings().ComputeErrorValue(sample - left);
            this.EncodeInterruptionError(runContexts[1], difference);
            return this.GetSettings().ComputeReconstructedSample(left, difference);
        }
    }

    private void EncodeInterruptionError(TreeModel context, int error) {
        int shift, map, mapped;

        shift = context.GetShift();

        map = context.ComputeMap(error, shift);
        mapped = 2 * Math.Abs(error) - context.GetInterruptionType() - map;

        EncodeMappedValue(shift, mapped, this.GetSettings().GetLimit() - this.runOrders[this.GetRunIndex()] - 1);

        context.Update(error, mapped);
    }

    /// <summary>
    /// Writes highBits zeros and a 1, then the low shift bits: mapped 13 with shift 2 gives 0001
    /// then 01. From limit minus bitsPerSample minus 1 upward, that many zeros and a 1 are written
    /// instead, then mapped - 1 in bitsPerSample bits.
    /// </summary>
    private void EncodeMappedValue(int shift, int mapped, int limit) {
        RangeWriter output = (RangeWriter)writer;
        int highBits = mapped >> shift;

        if (highBits < limit - this.GetSettings().GetBitsPerSample() - 1) {
            if (highBits + 1 > 31) {
                output.AppendBits(0, highBits / 2);
                highBits -= highBits / 2;
            }

            output.AppendBits(1, highBits + 1);
            output.AppendBits(mapped & ((1 << shift) - 1), shift);
        } else {
            if (limit - this.GetSettings().GetBitsPerSample() > 31) {
                output.AppendBits(0, 31);
                output.AppendBits(1, limit - this.GetSettings().GetBitsPerSample() - 31);
            } else {
                output.AppendBits(1, limit - this.GetSettings().GetBitsPerSample());
            }

            output.AppendBits(mapped - 1 & ((1 << this.GetSettings().GetBitsPerSample()) - 1), this.GetSettings().GetBitsPerSample());
        }
    }
}
