/*
 * Encodes 32-bit RGB pixel rows into CCITT bilevel bitstreams for TIFF: Modified Huffman runs
 * (CcittRle), Group 3 with optional 2D rows, or Group 4. WriteInt32Rows accepts chunks that may
 * start or end mid-row. Fields holding the pixel count, the column, the open run and the
 * reference-line position carry state between calls, so chunks must arrive in image order. Each
 * pixel is measured by the weighted sum 30R+59G+11B against the current color's value from
 * _colorCounter, and every color change closes a run. Runs go to WriteRunLengthEntries in 1D rows,
 * or through DecodeEntropyCode and WriteHorizontalMode against the previous row's runs in 2D rows.
 */
using System;

using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal sealed class CcittEncoder : TiffRasterBase
{
    /// <summary>
    /// Tracks the color phase of the run being built and supplies the threshold each pixel is
    /// measured against. It is built from the width and whether Photometric is MinIsWhite, and
    /// reset to its first phase at every row end.
    /// </summary>
    private readonly AlternatingCounter _colorCounter;

    /// <summary>
    /// Run lengths of a row in order, not positions; 2D rows read them back as the reference line
    /// and sum them into _referenceOffset. Arrays allocated here hold width + 1 entries.
    /// </summary>
    private int[] _changesCurrent;
    /// <summary>
    /// Receives the runs of the 2D row being coded so that, once that row is complete, it can
    /// become _changesCurrent for the next row.
    /// </summary>
    private int[] _changesReference;

    /// <summary>
    /// Number of runs stored in _changesReference so far; reset whenever a new array is allocated.
    /// </summary>
    private int _referenceChangesCount;

    /// <summary>
    /// Write position into _changesCurrent for 1D rows and read index into the same array for 2D
    /// rows; reset to 0 at each row start.
    /// </summary>
    private int _currentOffset;

    /// <summary>
    /// Counts pixels consumed over all calls, not rows: modulo the width it gives the column, and
    /// divided by the width it gives the row index.
    /// </summary>
    private int _decodedRowCount;

    /// <summary>
    /// Column reached in the current row and length of the open run; both survive between calls so
    /// a row can span chunks.
    /// </summary>
    private int _columnPosition;
    private int _runLength;
    /// <summary>
    /// Pixel position on the reference line, reached by summing its run lengths; cleared at each
    /// row end.
    /// </summary>
    private int _referenceOffset;

    /// <summary>
    /// Created on the first WriteInt32Rows call with that call's flusher; flushers passed to later
    /// calls are not used.
    /// </summary>
    private BitWriter2 _bitWriter;

    /// <summary>
    /// Initializes a new instance of the <see cref="CcittEncoder" /> class.
    /// </summary>
    /// <param name="tiffOptions">The Tiff image options.</param>
    /// <param name="width">The width of the image.</param>
    /// <param name="height">The height of the image.</param>
    public CcittEncoder(TiffOptions tiffOptions, int width, int height)
        : base(tiffOptions, width, height)
    {
        _colorCounter = new AlternatingCounter(GetWidth(), GetTiffOptions().Photometric == TiffPhotometrics.MinIsWhite);
    }

    /// <inheritdoc />
    public override void WriteInt32Rows(int[] raw, Rectangle bounds, IPageFlusher flusher)
    {
        if (_bitWriter == null)
        {
            _bitWriter = new BitWriter2(flusher, GetWidth());
        }

        switch (GetCompression())
        {
            case TiffCompressions.CcittRle:
                // The whole buffer is coded as 1D runs with no recorded changes;
                // Decode1DUntilMaxPixel handles row ends itself, so chunks need not align to rows.
                Decode1DUntilMaxPixel(raw, 0, raw.Length, GetWidth(), _bitWriter, null, 0);
                break;

            case TiffCompressions.CcittFax3:
                {
                    var t4Options = GetTiffOptions().FaxT4Options;
                    var fillBits = (t4Options & Group3Options.FillBits) == Group3Options.FillBits;

                    // With 1D-only options vsp stays 1, so every row is a 1D row. The Uncompressed
                    // flag is rejected only when Encoding2D is not set.
                    int vsp = 1;
                    if ((t4Options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
                    {
                        vsp = CalculateVsp();
                    }
                    else if ((t4Options & Group3Options.Uncompressed) == Group3Options.Uncompressed)
                    {
                        throw new System.NotSupportedException("Uncompressed fax3 is not supported.");
                    }

                    for (int x = 0, pixelsOffset = 0; x < raw.Length; x = pixelsOffset)
                    {
                        // Limits each pass to the end of the current row: with width 100 and 250
                        // pixels already consumed, at most 50 pixels are taken.
                        pixelsOffset = Math.Min(raw.Length, x + GetWidth() - _decodedRowCount % GetWidth());

                        bool isNewFrame = _decodedRowCount % GetWidth() == 0;
                        if (isNewFrame)
                        {
                            if (fillBits)
                            {
                                // Pad with fill bits so that the following EOL ends on a byte boundary.
                                int bitShift = _bitWriter.GetBitCount() % 8;
                                // The pad size is the written bit count modulo 8, minus 4, wrapped
                                // into 0 to 7; a bit count of 16 gives 4.
                                int diff = bitShift - 4;
                                if (diff < 0)
                                {
                                    diff += 8;
                                }

                                var entry = new CodeTableEntry();
                                entry.SetSize(0);
                                entry.SetKind(diff);
                                _bitWriter.WriteBits(entry);
                            }

                            // Each row starts with an EOL.
                            WriteEOLs(_bitWriter, t4Options, vsp, _decodedRowCount / GetWidth());

                            // Reset because _currentOffset indexes the row being written in 1D
                            // rows and the reference line in 2D rows.
                            _currentOffset = 0;
                        }

                        // Within each group of vsp rows, the first row is 1D, the middle rows are
                        // 2D and record their runs, and the last row is 2D without recording
                        // because the row after it is 1D. With vsp 4 and width 100, a count modulo
                        // 400 below 100 is 1D, 100 to 299 records, and 300 to 399 does not.
                        var is1d = (_decodedRowCount % (GetWidth() * vsp)) < GetWidth();
                        if (is1d)
                        {
                            if (_decodedRowCount % GetWidth() == 0)
                            {
                                // A fresh run array for the 1D row, which the next 2D row then
                                // reads as its reference.
                                _changesCurrent = new int[GetWidth() + 1];
                            }

                            _decodedRowCount += Decode1DUntilMaxPixel(raw, x, pixelsOffset, GetWidth(), _bitWriter, _changesCurrent, _currentOffset);
                        }
                        else if ((_decodedRowCount % (GetWidth() * vsp)) < (GetWidth() * (vsp - 1)))
                        {
                            if (_decodedRowCount % GetWidth() == 0)
                            {
                                _changesReference = new int[GetWidth() + 1];
                                _referenceChangesCount = 0;
                            }

                            // _changesCurrent is the reference line and _changesReference gathers
                            // this row's runs; the final true pads each row end to a byte.
                            _decodedRowCount += Decode2DUntilMaxPixel(raw, x, pixelsOffset, GetWidth(), _bitWriter, _changesCurrent, ref _currentOffset, _changesReference, ref _referenceChangesCount, true);
                            if (_decodedRowCount % GetWidth() == 0)
                            {
                                // Only a completed row becomes the reference; a partial row keeps
                                // the old reference for the next chunk.
                                _changesCurrent = _changesReference;
                            }
                        }
                        else
                        {
                            // Nothing records this row, because the row after it is 1D and builds
                            // its own array.
                            _decodedRowCount += Decode2DUntilMaxPixel(raw, x, pixelsOffset, GetWidth(), _bitWriter, _changesCurrent, ref _currentOffset, null, ref _referenceChangesCount, true);
                        }
                    }
                }

                break;

            case TiffCompressions.CcittFax4:
                // Group 4 writes no EOLs or fill bits, and every row is coded 2D against a
                // reference line.
                int i = 0;

                // CalculateVsp sets how many rows pass before the reference line is reset below.
                var vspValue = CalculateVsp();

                for (int mpWidth = 0; i < raw.Length; i = mpWidth)
                {
                    if (_decodedRowCount % GetWidth() == 0)
                    {
                        _currentOffset = 0;
                    }

                    mpWidth = Math.Min(raw.Length, i + GetWidth() - _decodedRowCount % GetWidth());

                    // The one-entry array is a single run spanning the whole width.
                    if (_decodedRowCount % (GetWidth() * vspValue) == 0)
                    {
                        // Each frame is coded against an all-white reference line.
                        _changesCurrent = new[] { GetWidth() };
                    }

                    // The last image row is the one whose pixels start at index (height - 1) *
                    // width.
                    if (_decodedRowCount >= ((GetHeight() - 1) * GetWidth()))
                    {
                        // The last row keeps no reference line.
                        _decodedRowCount += Decode2DUntilMaxPixel(raw, i, mpWidth, GetWidth(), _bitWriter, _changesCurrent, ref _currentOffset, null, ref _referenceChangesCount, true);
                    }
                    else if ((_decodedRowCount % (GetWidth() * vspValue)) < (GetWidth() * (vspValue - 1)))
                    {
                        if (_decodedRowCount % GetWidth() == 0)
                        {
                            _changesReference = new int[GetWidth() + 1];
                            _referenceChangesCount = 0;
                        }

                        // Here alignRows is false, so these rows are not padded to a byte at their
                        // end, unlike the other two Fax4 branches.
                        _decodedRowCount += Decode2DUntilMaxPixel(raw, i, mpWidth, GetWidth(), _bitWriter, _changesCurrent, ref _currentOffset, _changesReference, ref _referenceChangesCount, false);
                        if (_decodedRowCount % GetWidth() == 0)
                        {
                            _changesCurrent = _changesReference;
                        }
                    }
                    else
                    {
                        _decodedRowCount += Decode2DUntilMaxPixel(raw, i, mpWidth, GetWidth(), _bitWriter, _changesCurrent, ref _currentOffset, null, ref _referenceChangesCount, true);
                    }
                }

                break;
            default:
                // Only the three CCITT compressions are handled.
                throw new System.ArgumentOutOfRangeException($"Invalid compression {GetCompression()} value");
        }
    }

    /// <summary>
    /// Codes one run of a 2D row in CCITT two-dimensional style. position is where the run starts
    /// and position + runLength is the next change on the coding line, while referencePosition and
    /// referenceIndex walk the reference line's run lengths. The method first aligns the reference
    /// to the change just past position. While the reference line's following change lies before
    /// the run end, it writes a pass entry and moves position forward. It returns true, after
    /// stepping the reference back, when the remaining offset is too large for a single vertical
    /// entry.
    /// </summary>
    private static bool DecodeEntropyCode(int position, ref int runLength, ref int referencePosition, int[] referenceChanges, ref int referenceIndex, BitWriter2 bitWriter)
    {
        bool needsHorizontal = false;
        int runEnd = position + runLength;
        bool repeat = true;
        while (repeat)
        {
            repeat = false;
            // Take the next reference run, if any, to get a candidate change.
            if (referenceIndex < referenceChanges.Length)
            {
                referencePosition += referenceChanges[referenceIndex++];
            }

            // Step back two runs at a time, which keeps the same color parity, while the change
            // before them still lies past position.
            while (referencePosition > position && referenceIndex > 2
                && referencePosition - referenceChanges[referenceIndex - 1] - referenceChanges[referenceIndex - 2] > position)
            {
                referencePosition -= referenceChanges[referenceIndex - 1] + referenceChanges[referenceIndex - 2];
                referenceIndex -= 2;
            }

            // Step forward two runs at a time until the reference change lies past position; at a
            // row start (position 0) the first candidate is kept.
            while (position > 0 && referencePosition <= position && referenceIndex < referenceChanges.Length - 1)
            {
                referencePosition += referenceChanges[referenceIndex++];
                referencePosition += referenceChanges[referenceIndex++];
            }

            // nextChange is the change after referencePosition on the reference line; if no
            // further run exists, it equals referencePosition.
            int nextChange = referencePosition;
            if (referenceIndex < referenceChanges.Length)
            {
                nextChange += referenceChanges[referenceIndex];
            }

            // Pass case: the reference line's next change lies before the run ends, so a pass
            // entry is written and coding resumes at that change with the run shortened. For
            // example, position 10, run 20 and nextChange 18 leave a run of 12 starting at 18.
            if (nextChange < runEnd)
            {
                bitWriter.WriteBits(CodeTableEntry.CreateFourChannel());
                runLength -= nextChange - position;
                position = nextChange;
                referencePosition = nextChange;
                referenceIndex++;
                repeat = true;
            }
        }

        // An offset of -3 to 3 between the reference change and the run end is coded by one entry
        // from FromTableIndex; a reference change at 33 and a run end at 30 give 3.
        int diff2 = referencePosition - runEnd;
        if (diff2 >= -3 && diff2 <= 3)
        {
            var codeEntry = CodeTableEntry.FromTableIndex(diff2);
            bitWriter.WriteBits(codeEntry);
        }
        else
        {
            // Undo the last reference step so the next attempt starts from the same reference
            // point, and tell the caller to use horizontal mode.
            referenceIndex--;
            referencePosition -= referenceChanges[referenceIndex];
            needsHorizontal = true;
        }

        return needsHorizontal;
    }

    /// <summary>
    /// Writes the horizontal-mode entry followed by two runs. Callers have already advanced the
    /// counter past the first run, so the first run is written in the phase PeekNextPhase reports
    /// and the second in the current phase.
    /// </summary>
    private static void WriteHorizontalMode(BitWriter2 bitWriter, AlternatingCounter counter, int firstRun, int secondRun)
    {
        bitWriter.WriteBits(CodeTableEntry.CreateThreeChannel());
        WriteRunLengthEntries(bitWriter, counter.PeekNextPhase(), firstRun);
        WriteRunLengthEntries(bitWriter, counter.Phase(), secondRun);
    }

    /// <summary>
    /// Codes pixels from start up to end as 2D rows against referenceChanges, using the same run
    /// detection as Decode1DUntilMaxPixel. When DecodeEntropyCode asks for horizontal mode, the run
    /// is held in pendingRun and written together with the next run. When currentChanges is not
    /// null, every run is stored at currentCount for use as the next reference. Returns the number
    /// of pixels consumed.
    /// </summary>
    private int Decode2DUntilMaxPixel(int[] raw, int start, int end, int width, BitWriter2 bitWriter, int[] referenceChanges, ref int referenceIndex, int[] currentChanges, ref int currentCount, bool alignRows)
    {
        int threshold = _colorCounter.GetMaxValue();
        int run = _runLength;
        int pendingRun = 0;
        bool pendingHorizontal = false;
        for (int i = start; i < end; i++)
        {
            int pixel = raw[i];
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            // The weighted sum ranges from 0 to 25500, and 12750 is half of that, so the color
            // phase advances only when a pixel differs from the threshold by more than half the
            // range.
            int distance = Math.Abs(red * 30 + green * 59 + blue * 11 - threshold);
            if (distance > 12750)
            {
                if (currentChanges != null)
                {
                    currentChanges[currentCount++] = run;
                }

                if (pendingHorizontal)
                {
                    WriteHorizontalMode(bitWriter, _colorCounter, pendingRun, run);
                    pendingHorizontal = false;
                }
                else
                {
                    // The run start is the current column minus the run length.
                    pendingHorizontal = DecodeEntropyCode(_columnPosition - run, ref run, ref _referenceOffset, referenceChanges, ref referenceIndex, bitWriter);
                    if (pendingHorizontal)
                    {
                        pendingRun = run;
                    }
                }

                _colorCounter.Advance();
                threshold = _colorCounter.GetMaxValue();
                run = 0;
            }

            run++;
            _columnPosition++;
            if (_columnPosition == width)
            {
                if (currentChanges != null)
                {
                    currentChanges[currentCount++] = run;
                }

                // A held horizontal run at the row end pairs with the row's last run.
                if (pendingHorizontal)
                {
                    WriteHorizontalMode(bitWriter, _colorCounter, pendingRun, run);
                    pendingHorizontal = false;
                }
                else
                {
                    // If the final run still needs horizontal mode, the counter advances and the
                    // run is paired with a zero-length second run.
                    pendingHorizontal = DecodeEntropyCode(_columnPosition - run, ref run, ref _referenceOffset, referenceChanges, ref referenceIndex, bitWriter);
                    if (pendingHorizontal)
                    {
                        _colorCounter.Advance();
                        WriteHorizontalMode(bitWriter, _colorCounter, run, 0);
                    }
                }

                // Each row restarts at the first phase and is optionally padded to a byte before
                // flushing. The reference position is cleared here, but the caller resets
                // referenceIndex at the next row start.
                _colorCounter.ResetPhase();
                threshold = _colorCounter.GetMaxValue();
                if (alignRows)
                {
                    bitWriter.AdvanceByte();
                }

                bitWriter.Flush();
                run = 0;
                _columnPosition = 0;
                _referenceOffset = 0;
            }
        }

        _runLength = run;
        return end - start;
    }

    /// <summary>
    /// Codes pixels as Modified Huffman runs. Each color change writes the closed run in the
    /// current phase, and a row end writes the last run, pads to a byte, flushes and resets the
    /// phase. When changes is not null, runs are stored from offset and the final offset is kept in
    /// _currentOffset. Returns end - start.
    /// </summary>
    private int Decode1DUntilMaxPixel(int[] raw, int start, int end, int width, BitWriter2 bitWriter, int[] changes, int offset)
    {
        int threshold = _colorCounter.GetMaxValue();
        int run = _runLength;
        for (int i = start; i < end; i++)
        {
            int pixel = raw[i];
            int red = pixel >> 16 & 255;
            int green = pixel >> 8 & 255;
            int blue = pixel & 255;
            int distance = red * 30 + green * 59 + blue * 11 - threshold;
            if (distance < 0)
            {
                distance = -distance;
            }

            if (distance > 12750)
            {
                if (changes != null)
                {
                    changes[offset++] = run;
                }

                WriteRunLengthEntries(bitWriter, _colorCounter.Phase(), run);
                _colorCounter.Advance();
                threshold = _colorCounter.GetMaxValue();
                run = 0;
            }

            run++;
            _columnPosition++;
            if (_columnPosition == width)
            {
                if (changes != null)
                {
                    changes[offset++] = run;
                }

                WriteRunLengthEntries(bitWriter, _colorCounter.Phase(), run);
                bitWriter.AdvanceByte();
                bitWriter.Flush();
                _colorCounter.ResetPhase();
                threshold = _colorCounter.GetMaxValue();
                run = 0;
                _columnPosition = 0;
            }
        }

        if (changes != null)
        {
            _currentOffset = offset;
        }

        _runLength = run;
        return end - start;
    }

    /// <summary>
    /// Writes runLength as makeup codes followed by one terminating code, taken from the white
    /// table for color 0 and from the black table otherwise. A run of 0 writes only the terminating
    /// entry at index 0.
    /// </summary>
    private static void WriteRunLengthEntries(BitWriter2 bitWriter, int color, int runLength)
    {
        int[] terminating;
        if (color == 0)
        {
            terminating = CodeTables.GetWhiteRunCodes();
        }
        else
        {
            terminating = CodeTables.GetBlackRunCodes();
        }

        // Entry 12 of the extended makeup table is written as many times as its GetFlags value
        // fits into the run.
        var longMakeup = CodeTableEntry.FromTable(CodeTables.GetExtendedMakeupCodes(), 12);
        while (runLength >= longMakeup.GetFlags())
        {
            runLength -= longMakeup.GetFlags();
            bitWriter.WriteBits(longMakeup);
        }

        var tmp = CodeTableEntry.FromTable(CodeTables.GetExtendedMakeupCodes(), 0);
        int diff = 0;
        if (runLength >= tmp.GetFlags())
        {
            // The index is the run in units of 64, minus 28; a run of 1900 gives 29 - 28 = 1.
            diff = (runLength >> 6) - 28;
            tmp = CodeTableEntry.FromTable(CodeTables.GetExtendedMakeupCodes(), diff);
            bitWriter.WriteBits(tmp);
            runLength -= tmp.GetFlags();
        }

        var makeupEntry = CodeTableEntry.FromTable(terminating, 64);
        int diff2 = 0;
        if (runLength >= makeupEntry.GetFlags())
        {
            // Makeup entries in the terminating table start at index 64. A run of 130 picks index
            // 2 + 63 = 65, and the remainder after subtracting that entry's GetFlags value indexes
            // the terminating entry.
            diff2 = (runLength >> 6) + 63;
            makeupEntry = CodeTableEntry.FromTable(terminating, diff2);
            bitWriter.WriteBits(makeupEntry);
            runLength -= makeupEntry.GetFlags();
        }

        var terminalEntry = CodeTableEntry.FromTable(terminating, runLength);
        bitWriter.WriteBits(terminalEntry);
    }

    /// <summary>
    /// Builds the EOL entry with size 1 and kind 12. In 2D mode these become size 2 or 3 and kind
    /// 13, and size 3 marks rows whose index is a multiple of vsp.
    /// </summary>
    private static void WriteEOLs(BitWriter2 bitWriter, Group3Options options, int vsp, int rowIndex)
    {
        var eolEntry = new CodeTableEntry();
        eolEntry.SetSize(1);
        eolEntry.SetKind(12);
        if ((options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
        {
            eolEntry.SetSize(eolEntry.GetSize() * 2);

            if ((rowIndex % vsp) == 0)
            {
                // 1D encoded line.
                eolEntry.SetSize(eolEntry.GetSize() + 1);
            }

            eolEntry.SetKind(eolEntry.GetKind() + 1);
        }

        bitWriter.WriteBits(eolEntry);
    }
}
