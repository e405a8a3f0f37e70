/// <summary>
/// Decodes one row of two-dimensional CCITT coding against a reference row, emitting run lengths
/// through the writer until position reaches width. SetRuns must be called before Decode: it
/// supplies the reference row's run lengths and resets the three cursors. referencePosition and
/// runIndex walk the reference runs, while position tracks the row being coded. Errors are reported
/// through the base class and end the row by setting position to width.
/// </summary>
internal sealed class FaxRowDecoder : be
{
    private readonly int width;

    /// <summary>
    /// Run lengths of the reference row. When this is null, Decode reports an error and ends the
    /// row at once.
    /// </summary>
    private int[] referenceRuns;

    /// <summary>
    /// Index of the next reference run; it moves forward two at a time when whole pairs are
    /// skipped.
    /// </summary>
    private int runIndex;

    /// <summary>
    /// Column reached by summing the reference runs before runIndex.
    /// </summary>
    private int referencePosition;

    /// <summary>
    /// Current column in the coding row; once it reaches width, Decode returns.
    /// </summary>
    private int position;

    public FaxRowDecoder(bt writer, int width, BlockBitReader reader, DecodeOptions options) : base(reader, writer, options) => this.width = width;

    public void SetRuns(int[] runs)
    {
        referenceRuns = runs;
        runIndex = 0;
        referencePosition = 0;
        position = 0;
    }

    public void Decode()
    {
        if (referenceRuns == null)
        {
            base.d(ResourceStrings.GetString(-1405728774));
            position = width;
            return;
        }
        int step;
        BlockBitReader reader = ekc;
        bt writer = lad();
        int[] modeTable = KD.u();
        int[] runs = referenceRuns;
        int runCount = runs.Length;
        while (position < width)
        {
            // The longest two-dimensional mode code in the standard is 7 bits, so a 7-bit read
            // covers every mode; the matched entry's nhu value is then passed to the reader's d.
            ReadResult read = reader.ReadBits(7, true);
            if (read.d == StatusCode.Error)
            {
                if ((int)read.t != 0)
                {
                    d(read.t, read.v);
                }
                else
                {
                    base.d(read.v);
                }
                position = width;
                return;
            }
            tt entry = tt.d(modeTable, read.c);
            ((BitSourceBase)reader).d((int)entry.nhu());
            switch (entry.nht())
            {
                // Pass mode jumps to the end of the next reference pair. For example, with runs
                // [3,5,...] from position 0, referencePosition becomes 8 and a step of 8 is
                // written. Fewer than two remaining runs is an error.
                case AL.Pass:
                    if (runIndex + 1 >= runCount)
                    {
                        base.d(ResourceStrings.GetString(-1405728953));
                        position = width;
                        break;
                    }
                    referencePosition += runs[runIndex++];
                    referencePosition += runs[runIndex++];
                    step = referencePosition - position;
                    writer.btiFd(step);
                    position += step;
                    break;
                case AL.Horiz:
                {
                    // Horizontal mode decodes two runs, and the bit widths read for them swap
                    // order depending on whether the writer's btiFv() is 0.
                    int firstBits = 13;
                    int secondBits = 12;
                    if (writer.btiFv() == 0)
                    {
                        firstBits = 12;
                        secondBits = 13;
                    }
                    if (DecodeRun(firstBits) && DecodeRun(secondBits))
                    {
                        // After both runs, reference pairs ending at or before the new position
                        // are skipped, so the next vertical code measures from a later transition.
                        while (runIndex < runCount - 1 && referencePosition + runs[runIndex] <= position)
                        {
                            referencePosition += runs[runIndex++];
                            referencePosition += runs[runIndex++];
                        }
                    }
                    break;
                }
                case AL.V0:
                    DecodeVertical(0);
                    break;
                case AL.VR:
                    DecodeVertical(entry.nhv());
                    break;
                case AL.VL:
                    DecodeVertical(-entry.nhv());
                    break;
                // End-of-line fills the rest of the row with one run; at position 1700 of 1728
                // that is a step of 28.
                case AL.EOL:
                    step = width - position;
                    if (step > 0)
                    {
                        writer.btiFd(step);
                        position += step;
                    }
                    break;
                default:
                    position = width;
                    break;
            }
        }
    }

    /// <summary>
    /// Adds make-up codes until a terminating code arrives, then writes the total as one run. For
    /// example, make-up 64 plus terminating 5 writes 69. A read failure, a non-positive code, or a
    /// Null or EOL entry ends the row and returns false.
    /// </summary>
    private bool DecodeRun(int codeBits)
    {
        int runLength = 0;
        bt writer = lad();
        int[] table = writer.btiFv() == 1 ? KD.n() : KD.B();
        bool done = false;
        bool result = true;
        while (!done)
        {
            ReadResult read = ekc.ReadBits(codeBits, true);
            int code = read.c;
            StatusCode status = read.d;
            if (code <= 0 || status != StatusCode.Ok)
            {
                base.d(read.v);
                position = width;
                result = false;
                break;
            }
            tt entry = tt.d(table, code);
            ((BitSourceBase)ekc).d((int)entry.nhu());
            switch (entry.nht())
            {
                case AL.TermW:
                case AL.TermB:
                    runLength += entry.nhv();
                    writer.btiFd(runLength);
                    writer.btiFd();
                    position += runLength;
                    done = true;
                    break;
                case AL.MakeUpW:
                case AL.MakeUpB:
                case AL.MakeUp:
                    runLength += entry.nhv();
                    break;
                case AL.Null:
                case AL.EOL:
                    base.d(ResourceStrings.GetString(-1405728911));
                    position = width;
                    done = true;
                    result = false;
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Finds the reference transition as referencePosition plus the next run. It then skips forward
    /// by pairs while that transition, with or without delta, is not past position; the skip is
    /// bypassed at column 0 when target plus delta is non-negative. The new position is target plus
    /// delta, so a transition at 40 with VL2 gives 38.
    /// </summary>
    private void DecodeVertical(int delta)
    {
        int target = referencePosition;
        if (runIndex < referenceRuns.Length)
        {
            target += referenceRuns[runIndex];
        }
        int lookAhead = 1;
        if (position > 0 || target + delta < 0)
        {
            while (runIndex + lookAhead + 1 < referenceRuns.Length && (target <= position || target + delta <= position))
            {
                target += referenceRuns[runIndex + lookAhead++];
                target += referenceRuns[runIndex + lookAhead++];
            }
        }
        target += delta;
        int step = target - position;
        // A zero or negative step is accepted only while runIndex is 0, which lets a row begin
        // with a zero-length run.
        if (step <= 0 && runIndex > 0)
        {
            base.d(ResourceStrings.GetString(-1405730666));
            position = width;
            return;
        }
        lad().btiFd(step);
        lad().btiFd();
        position = target;
        // If the new position landed before referencePosition, runIndex steps back one run; at
        // index 0 there is nothing to step back to, so that case is an error.
        if (referencePosition > position)
        {
            if (runIndex == 0)
            {
                base.d(ResourceStrings.GetString(-1405730636));
                position = width;
            }
            else
            {
                referencePosition -= referenceRuns[--runIndex];
            }
            return;
        }
        if (runIndex >= referenceRuns.Length)
        {
            return;
        }
        // Otherwise the matched run is consumed, then whole pairs ending at or before position are
        // skipped, stopping once referencePosition reaches width.
        referencePosition += referenceRuns[runIndex++];
        while (referencePosition < width && runIndex < referenceRuns.Length - 1 && referencePosition + referenceRuns[runIndex] <= position)
        {
            referencePosition += referenceRuns[runIndex++];
            referencePosition += referenceRuns[runIndex++];
        }
    }
}
