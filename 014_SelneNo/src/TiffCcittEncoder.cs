/*
 * Encodes TIFF raster data as bilevel CCITT data, using one of three schemes chosen by
 * Compression: one-dimensional run lengths, Group 3 with optional two-dimensional rows, or Group
 * 4. ProcessRows receives packed ARGB pixels and compares each pixel's weighted luminance with the
 * color cycler's threshold. Color changes become runs, which are written as run-length codes or
 * coded against the previous row's recorded runs. Tiled images are first passed to the tile
 * reader; each tile it yields is encoded and then Flushed. A call may end inside a row, so the
 * open run, column, reference position, sample count and run arrays live in fields and carry over
 * until Flush clears them.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class TiffCcittEncoder : TiffBufferedRaster, IFlushable
{
    /// <summary>
    /// Tracks the current run color and supplies the luminance threshold and the color index used
    /// for run codes. It is Reset at each color change and ResetPhase is called at each row end.
    /// </summary>
    [Serialized]
    private PhaseCycler colorCycler;
    /// <summary>
    /// Run lengths of the reference row for two-dimensional coding. A strip starts with a single
    /// run as wide as the row, and coded rows later replace it with currentChanges.
    /// </summary>
    [Serialized]
    private int[] referenceChanges;
    /// <summary>
    /// Run lengths recorded for the row being coded, sized columns plus one. It becomes the
    /// reference for the next row.
    /// </summary>
    [Serialized]
    private int[] currentChanges;
    /// <summary>
    /// Next free slot in currentChanges, kept across calls so a row split between calls keeps
    /// filling the same array.
    /// </summary>
    [Serialized]
    private int currentChangeIndex;
    /// <summary>
    /// Read index into referenceChanges; it is zeroed at each row start and advanced as reference
    /// runs are consumed.
    /// </summary>
    [Serialized]
    private int referenceChangeIndex;
    /// <summary>
    /// Samples consumed since the last Flush. Its remainder by the column count gives the place in
    /// a row, and its remainder by columns times strip rows gives the place in a strip.
    /// </summary>
    [Serialized]
    private int processedSamples;
    /// <summary>
    /// Column reached in the current row; when it equals the column count, the row ends.
    /// </summary>
    [Serialized]
    private int linePosition;
    /// <summary>
    /// Length of a run still open when a call ended, picked up again by the next call.
    /// </summary>
    [Serialized]
    private int pendingRun;
    /// <summary>
    /// Running sum of reference runs, which is the reference-row column that the vertical-mode
    /// search has reached. It returns to 0 at every row end.
    /// </summary>
    [Serialized]
    private int referencePosition;
    [Serialized]
    private BitPacker3 bitWriter;
    /// <summary>
    /// Set only for tiled images. It supplies tile dimensions and collects incoming rows into
    /// tiles.
    /// </summary>
    private readonly TiffTileReader2 tileReader;

    public TiffCcittEncoder(SelneNo.ImageOptions.TiffOptions options, int width, int length)
        : base(options, width, length)
    {
        // The tile reader must exist before the cycler is built, because GetColumnCount reads the
        // tile width when the image is tiled.
        if (IsTiled)
        {
            tileReader = new TiffTileReader2(options, this, true);
        }
        // The second argument tells the cycler whether the photometric setting is MinIsWhite.
        colorCycler = new PhaseCycler(GetColumnCount(), Options.Photometric == SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite);
    }

    [DefaultConstructor]
    private protected TiffCcittEncoder()
    {
    }

    /// <summary>
    /// Row width in samples: the image width, or the tile block width when tiled.
    /// </summary>
    public int GetColumnCount()
    {
        if (!IsTiled)
        {
            return Width;
        }
        return tileReader.GetBlockWidth();
    }

    /// <summary>
    /// Rows per unit: the image height, or the strip or tile length when tiled.
    /// </summary>
    public int GetRowCount()
    {
        if (!IsTiled)
        {
            return Height;
        }
        return tileReader.GetStripOrTileLength();
    }

    public override void ProcessRows(int[] samples, SelneNo.Rectangle area, SelneNo.IAdvancedBufferProcessor output)
    {
        // The bit writer is built from the first call's output and column count and is reused on
        // all later calls.
        if (bitWriter == null)
        {
            bitWriter = new BitPacker3(output, GetColumnCount());
        }

        // Only the three CCITT compressions are handled; any other value throws
        // ArgumentOutOfRangeException.
        switch (Compression)
        {
            case SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittRle:
                EncodeRle(samples, area);
                break;
            case SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittFax3:
                EncodeFax3(samples, area);
                break;
            case SelneNo.FileFormats.Tiff.Enums.TiffCompressions.CcittFax4:
                EncodeFax4(samples, area);
                break;
            default:
                throw new ArgumentOutOfRangeException(string.Format(StringTable.GetString(1522916543), Compression));
        }
    }

    /// <summary>
    /// Codes the color change that ends the current run against the reference row. current is the
    /// run start and current+runLength is its end. referenceRuns holds run lengths, so position is
    /// a running sum advanced through runIndex. Returns true when no vertical code fits, which
    /// tells the caller to send this run and the next one in horizontal mode.
    /// </summary>
    private static bool WriteVerticalModes(int current, ref int runLength, ref int position, int[] referenceRuns, ref int runIndex, BitPacker3 output)
    {
        bool result = false;
        int to = current + runLength;
        bool more = true;
        while (more)
        {
            more = false;
            if (runIndex < referenceRuns.Length)
            {
                // Takes the next reference run, moving position to the next change in the
                // reference row.
                position += referenceRuns[runIndex++];
            }

            // Steps back two runs at a time, which keeps the same color, while the earlier change
            // still lies after current.
            while (position > current && runIndex > 2)
            {
                if (position - referenceRuns[runIndex - 2] - referenceRuns[runIndex - 1] > current)
                {
                    position -= referenceRuns[runIndex - 2] + referenceRuns[runIndex - 1];
                    runIndex -= 2;
                    continue;
                }

                break;
            }

            // Steps forward in pairs until position passes current, so it lands on the first
            // same-color reference change after the run start. This is skipped when current is 0.
            while (current > 0 && position <= current && runIndex < referenceRuns.Length - 1)
            {
                position += referenceRuns[runIndex++];
                position += referenceRuns[runIndex++];
            }

            // a0 is the reference change that follows position.
            var a0 = position;
            if (runIndex < referenceRuns.Length)
            {
                a0 += referenceRuns[runIndex];
            }

            // If that later change comes before the run's end, writes the alternate code, moves
            // the run start there and shortens the run, then searches again. For example, current
            // 0, runLength 20 and reference runs 5 and 4 give a0 = 9; since 9 < 20, current
            // becomes 9 and runLength becomes 11.
            if (a0 < to)
            {
                output.WriteBits(ColorFormatInfo.CreateAlternate());
                runLength -= a0 - current;
                current = a0;
                position = a0;
                runIndex++;
                more = true;

                continue;
            }
        }

        // diff is the reference change minus the run end; a value within -3..3 selects a vertical
        // code. For example, position 10 and end 12 give -2.
        int diff = position - to;
        if (diff >= -3 && diff <= 3)
        {
            var code = ColorFormatInfo.FromIndex(diff);
            output.WriteBits(code);
        }
        else
        {
            // Otherwise, undoes the last reference step so the horizontal path restarts from the
            // earlier position, and returns true.
            position -= referenceRuns[--runIndex];
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Writes the horizontal-mode prefix, then two runs. The first run uses the color PeekNextPhase
    /// reports and the second uses the cycler's current color.
    /// </summary>
    private static void WriteHorizontalMode(BitPacker3 output, PhaseCycler codeTable, int runL, int runR)
    {
        output.WriteBits(ColorFormatInfo.CreateStandard());
        WriteRunLength(output, codeTable.PeekNextPhase(), runL);
        WriteRunLength(output, codeTable.GetCount(), runR);
    }

    /// <summary>
    /// Group 4 codes every row two-dimensionally against the row above. The first row of each strip
    /// uses a reference made of a single full-width run.
    /// </summary>
    private void EncodeFax4(int[] samples, SelneNo.Rectangle area)
    {
        if (IsTiled)
        {
            var tiffBlocks = tileReader;
            tiffBlocks.WriteRegion(samples, area);
            // Samples in one tile: block width times strip or tile length.
            var blockCountVertical = tiffBlocks.GetBlockWidth() * tiffBlocks.GetStripOrTileLength();
            var rowsInStrip = this.GetBlockHeight();
            var colorBits = GetColumnCount();
            SelneNo.Rectangle rect;
            while (tiffBlocks.TryDequeueTile(out rect))
            {
                var dataFetcher = tiffBlocks.CreateTileReader(rect);
                // Tiles are walked one full row at a time, so each EncodeTwoDimensional call
                // covers a whole row.
                for (int y = 0; y < blockCountVertical; y += colorBits)
                {
                    if (processedSamples % colorBits == 0)
                    {
                        referenceChangeIndex = 0;
                    }

                    var ye = Math.Min(blockCountVertical, y + colorBits);
                    if (processedSamples % (colorBits * rowsInStrip) == 0)
                    {
                        // At each strip start, the reference becomes one run spanning the whole
                        // row.
                        referenceChanges = new int[1] { colorBits };
                    }

                    // Rows other than the image's last row and the strip's last row record their
                    // runs, because the next row in the same strip uses them as its reference.
                    if (processedSamples < (GetRowCount() - 1) * colorBits && processedSamples % (colorBits * rowsInStrip) < colorBits * (rowsInStrip - 1))
                    {
                        if (processedSamples % colorBits == 0)
                        {
                            currentChanges = new int[colorBits + 1];
                            currentChangeIndex = 0;
                        }

                        processedSamples += EncodeTwoDimensional(dataFetcher, y, ye, colorBits, bitWriter, referenceChanges, ref referenceChangeIndex, currentChanges, ref currentChangeIndex, false);
                        referenceChanges = currentChanges;
                    }
                    else
                    {
                        // The last row of a strip or image records nothing. needRunTail true makes
                        // it call AdvanceByte when the row ends.
                        processedSamples += EncodeTwoDimensional(dataFetcher, y, ye, colorBits, bitWriter, referenceChanges, ref referenceChangeIndex, null, ref currentChangeIndex, true);
                    }
                }

                // Flush clears row state and flushes the writer after each tile, so tiles are
                // coded independently.
                Flush();
            }
        }
        else
        {
            for (int y = 0, ye = 0, rowsInStrip = this.GetBlockHeight(); y < samples.Length; y = ye)
            {
                if (processedSamples % GetColumnCount() == 0)
                {
                    referenceChangeIndex = 0;
                }

                // ye stops at the end of the current row or of the samples. With 100 columns and
                // 250 samples already processed, 50 samples remain in the row.
                ye = Math.Min(samples.Length, y + GetColumnCount() - processedSamples % GetColumnCount());
                if (processedSamples % (GetColumnCount() * rowsInStrip) == 0)
                {
                    referenceChanges = new int[1] { GetColumnCount() };
                }

                if (processedSamples < (GetRowCount() - 1) * GetColumnCount() && processedSamples % (GetColumnCount() * rowsInStrip) < GetColumnCount() * (rowsInStrip - 1))
                {
                    if (processedSamples % GetColumnCount() == 0)
                    {
                        currentChanges = new int[GetColumnCount() + 1];
                        currentChangeIndex = 0;
                    }

                    processedSamples += EncodeTwoDimensional(samples, y, ye, GetColumnCount(), bitWriter, referenceChanges, ref referenceChangeIndex, currentChanges, ref currentChangeIndex, false);
                    // A row may finish in a later call, so the reference switches to the recorded
                    // runs only once the row is complete.
                    if (processedSamples % GetColumnCount() == 0)
                    {
                        referenceChanges = currentChanges;
                    }
                }
                else
                {
                    processedSamples += EncodeTwoDimensional(samples, y, ye, GetColumnCount(), bitWriter, referenceChanges, ref referenceChangeIndex, null, ref currentChangeIndex, true);
                }
            }
        }
    }

    /// <summary>
    /// Group 3 precedes each row with an end-of-line code, optionally after fill bits. Without
    /// Encoding2D every row is one-dimensional. With it, the first row of each group of
    /// GetBlockHeight rows is one-dimensional and the other rows are two-dimensional.
    /// </summary>
    private void EncodeFax3(int[] samples, SelneNo.Rectangle area)
    {
        var options = Options.FaxT4Options;
        int rowsInStrip = 1;
        bool fillOrder = (options & SelneNo.FileFormats.Tiff.Enums.Group3Options.FillBits)
                   == SelneNo.FileFormats.Tiff.Enums.Group3Options.FillBits;
        if ((options & SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D)
            == SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D)
        {
            // rowsInStrip sets the group size. With 4, rows 0, 4, 8 and so on are one-dimensional.
            rowsInStrip = this.GetBlockHeight();
        }
        else if ((options & SelneNo.FileFormats.Tiff.Enums.Group3Options.Uncompressed)
            == SelneNo.FileFormats.Tiff.Enums.Group3Options.Uncompressed)
        {
            // Uncompressed is rejected only when Encoding2D is off, because this test sits in the
            // else branch.
            throw new NotSupportedException("Ccitt Fax3 Uncompressed compression is not supported.");
        }

        var output = bitWriter;
        var columnCount = this.GetColumnCount();
        if (IsTiled)
        {
            var tiffBlocks = tileReader;
            tiffBlocks.WriteRegion(samples, area);
            var blockCountVertical = tiffBlocks.GetBlockWidth() * tiffBlocks.GetStripOrTileLength();
            SelneNo.Rectangle rect;
            while (tiffBlocks.TryDequeueTile(out rect))
            {
                var dataFetcher = tiffBlocks.CreateTileReader(rect);
                for (int y = 0; y < blockCountVertical; y += columnCount)
                {
                    int ye = Math.Min(blockCountVertical, y + columnCount);
                    if (processedSamples % columnCount == 0)
                    {
                        if (fillOrder)
                        {
                            // Fill-bit count is GetBitCount()%8 minus 4, wrapped into 0..7; for
                            // example, 6 gives 2 and 1 gives 5. That many zero bits are written
                            // before the end-of-line code.
                            int padding = output.GetBitCount() % 8 - 4;
                            if (padding < 0)
                            {
                                padding += 8;
                            }

                            ColorFormatInfo p = new ColorFormatInfo();
                            p.SetPrecision(0);
                            p.SetKind(padding);
                            output.WriteBits(p);
                        }

                        // The row index decides the end-of-line tag bit, which marks the rows that
                        // start a one-dimensional group.
                        WriteEndOfLine(output, options, rowsInStrip, processedSamples / columnCount);

                        // Every row starts reading its reference from the first run.
                        referenceChangeIndex = 0;
                    }

                    // The first row of each group is coded one-dimensionally and records its runs
                    // into a fresh referenceChanges for the row after it.
                    if (processedSamples % (columnCount * rowsInStrip) < columnCount)
                    {
                        if (processedSamples % columnCount == 0)
                        {
                            referenceChanges = new int[columnCount + 1];
                        }

                        processedSamples += EncodeOneDimensional(dataFetcher, y, ye, columnCount, output, referenceChanges, referenceChangeIndex);
                    }
                    else
                    {
                        // Middle rows of a group are two-dimensional and record their runs. The
                        // group's last row only codes, because the next row starts a new group.
                        if (processedSamples % (columnCount * rowsInStrip) < columnCount * (rowsInStrip - 1))
                        {
                            if (processedSamples % columnCount == 0)
                            {
                                currentChanges = new int[columnCount + 1];
                                currentChangeIndex = 0;
                            }

                            processedSamples += EncodeTwoDimensional(dataFetcher, y, ye, columnCount, output, referenceChanges, ref referenceChangeIndex, currentChanges, ref currentChangeIndex, true);

                            referenceChanges = currentChanges;
                        }
                        else
                        {
                            processedSamples += EncodeTwoDimensional(dataFetcher, y, ye, columnCount, output, referenceChanges, ref referenceChangeIndex, null, ref currentChangeIndex, true);
                        }
                    }
                }

                Flush();
            }
        }
        else
        {
            for (int y = 0, ye = 0; y < samples.Length; y = ye)
            {
                // ye is bounded by the row end, as in the Group 4 path, so a chunk never crosses
                // rows.
                ye = Math.Min(samples.Length, y + columnCount - processedSamples % columnCount);
                if (processedSamples % columnCount == 0)
                {
                    if (fillOrder)
                    {
                        int padding = output.GetBitCount() % 8 - 4;
                        if (padding < 0)
                        {
                            padding += 8;
                        }

                        ColorFormatInfo p = new ColorFormatInfo();
                        p.SetPrecision(0);
                        p.SetKind(padding);
                        output.WriteBits(p);
                    }

                    WriteEndOfLine(output, options, rowsInStrip, processedSamples / columnCount);

                    referenceChangeIndex = 0;
                }

                if (processedSamples % (columnCount * rowsInStrip) < columnCount)
                {
                    if (processedSamples % columnCount == 0)
                    {
                        referenceChanges = new int[columnCount + 1];
                    }

                    processedSamples += EncodeOneDimensional(samples, y, ye, columnCount, output, referenceChanges, referenceChangeIndex);
                }
                else
                {
                    if (processedSamples % (columnCount * rowsInStrip) < columnCount * (rowsInStrip - 1))
                    {
                        if (processedSamples % columnCount == 0)
                        {
                            currentChanges = new int[columnCount + 1];
                            currentChangeIndex = 0;
                        }

                        processedSamples += EncodeTwoDimensional(samples, y, ye, columnCount, output, referenceChanges, ref referenceChangeIndex, currentChanges, ref currentChangeIndex, true);

                        // As in Group 4, the reference switches only after the row is complete.
                        if (processedSamples % columnCount == 0)
                        {
                            referenceChanges = currentChanges;
                        }
                    }
                    else
                    {
                        processedSamples += EncodeTwoDimensional(samples, y, ye, columnCount, output, referenceChanges, ref referenceChangeIndex, null, ref currentChangeIndex, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Codes samples x..xe-1, resuming from pendingRun and linePosition. Each color change is coded
    /// against upperLine through WriteVerticalModes or, after that returns true, as part of a
    /// horizontal pair. When thisLine is given, it receives each run length. Returns the number of
    /// samples consumed.
    /// </summary>
    private int EncodeTwoDimensional(
        int[] image, int x, int xe, int imageWidth, BitPacker3 output, int[] upperLine, ref int a3, int[] thisLine, ref int thisIndex, bool needRunTail)
    {
        bool isDiff;
        int length;
        // imageColor is the luminance the current run is compared against.
        var imageColor = colorCycler.GetThreshold();
        var runLength = pendingRun;
        int firstRun = 0;
        isDiff = false;
        for (length = x; length < xe; ++length)
        {
            var pix = image[length];

            // Pixels are packed ARGB: red in bits 16-23, green 8-15, blue 0-7, and alpha ignored.
            // The 30/59/11 weights give luminance from 0 to 25500. A pixel starts a new run when
            // it differs from imageColor by more than 12750, half that range. With imageColor 0,
            // white (25500) starts a run and grey 100 (10000) does not.
            var r = (pix >> 16) & 0xFF;
            var g = (pix >> 8) & 0xFF;
            var b = pix & 0xFF;

            // if (there is a run color change here)
            if (Math.Abs((r * 30 + g * 59 + b * 11) - imageColor) > 255 * 50)
            {
                // thisLine stores run lengths, not positions; the reference search sums them back
                // into positions.
                if (thisLine != null)
                {
                    // record the change position
                    thisLine[thisIndex++] = runLength;
                }

                // After WriteVerticalModes returned true, the stored first run and this run
                // together form the horizontal pair.
                if (isDiff)
                {
                    WriteHorizontalMode(output, colorCycler, firstRun, runLength);
                    isDiff = false;
                }
                else
                {
                    // current is the run start, which is linePosition minus runLength.
                    isDiff = WriteVerticalModes(current: linePosition - runLength, ref runLength, ref referencePosition, upperLine, ref a3, output);
                    if (isDiff)
                    {
                        // Keeps the first run of the horizontal pair until the next change ends
                        // the second.
                        firstRun = runLength;
                    }
                }

                // After a change the cycler switches color and the new run starts empty; the pixel
                // itself is counted by the increment below.
                colorCycler.Reset();
                imageColor = colorCycler.GetThreshold();
                runLength = 0;
            }

            ++runLength;
            ++linePosition;

            // if (the line length == imageWidth)
            if (linePosition == imageWidth)
            {
                if (thisLine != null)
                {
                    // record the end
                    thisLine[thisIndex++] = runLength;
                }

                if (isDiff)
                {
                    WriteHorizontalMode(output, colorCycler, firstRun, runLength);
                    isDiff = false;
                }
                else
                {
                    // At row end, a final run that cannot be coded vertically is sent as a
                    // horizontal pair with a zero-length second run. Reset comes first so the
                    // cycler's colors line up.
                    isDiff = WriteVerticalModes(current: linePosition - runLength, ref runLength, ref referencePosition, upperLine, ref a3, output);
                    if (isDiff)
                    {
                        colorCycler.Reset();
                        WriteHorizontalMode(output, colorCycler, runLength, 0);
                    }
                }

                // At row end the cycler returns to its row-start state, and column and reference
                // position go back to 0.
                colorCycler.ResetPhase();
                imageColor = colorCycler.GetThreshold();
                if (needRunTail)
                {
                    output.AdvanceByte();
                }

                output.FlushRow();

                runLength = 0;
                linePosition = 0;
                referencePosition = 0;
            }
        }

        // A run still open at xe is carried over to the next call.
        pendingRun = runLength;

        return xe - x;
    }

    /// <summary>
    /// Reads xe-x samples from the tile reader into a buffer of its element type. When that type is
    /// not int, it converts 64-bit ARGB values to 32-bit, then codes them through the array
    /// overload. The buffer length equals size, so the loop runs once for a positive size and not
    /// at all for zero.
    /// </summary>
    private int EncodeTwoDimensional(
        TileReader image, int x, int xe, int imageWidth, BitPacker3 output, int[] upperLine, ref int a3, int[] thisLine, ref int thisIndex, bool needRunTail)
    {
        int size = xe - x;
        var block = Array.CreateInstance(image.GetElementType(), size);
        var imageBlock = block as int[] ?? new int[size];
        bool needsConversion = block != imageBlock;
        int count;
        int result = 0;
        for (var i = 0; i < size; i += count)
        {
            count = Math.Min(block.Length, size - i);
            image.ReadPixels(x + i, block, 0, count);
            if (needsConversion)
            {
                Argb64PixelLoaderAdapter.Argb64ToArgb32Into(block as long[], 0, imageBlock, 0, count);
            }

            result += EncodeTwoDimensional(imageBlock, 0, count, imageWidth, output, upperLine, ref a3, thisLine, ref thisIndex, needRunTail);
        }

        return result;
    }

    /// <summary>
    /// CCITT RLE codes every row one-dimensionally, with no end-of-line codes and no recorded
    /// reference runs. In tiled images each tile is coded whole and then Flushed.
    /// </summary>
    private void EncodeRle(int[] samples, SelneNo.Rectangle area)
    {
        if (IsTiled)
        {
            var tiffBlocks = tileReader;
            tiffBlocks.WriteRegion(samples, area);
            SelneNo.Rectangle rect;
            while (tiffBlocks.TryDequeueTile(out rect))
            {
                var dataFetcher = tiffBlocks.CreateTileReader(rect);
                EncodeOneDimensional(dataFetcher, 0, tiffBlocks.GetBlockWidth() * tiffBlocks.GetStripOrTileLength(), GetColumnCount(), bitWriter, null, 0);
                Flush();
            }
        }
        else
        {
            EncodeOneDimensional(samples, 0, samples.Length, GetColumnCount(), bitWriter, null, 0);
        }
    }

    /// <summary>
    /// Codes samples x..xe-1 as alternating run codes, using the same luminance test as the
    /// two-dimensional path. When upperLine is given, each run length is stored from index a3
    /// onward. The final index goes into referenceChangeIndex, so a row split across calls resumes
    /// at the right slot.
    /// </summary>
    private int EncodeOneDimensional(int[] image, int x, int xe, int imageWidth, BitPacker3 output, int[] upperLine, int a3)
    {
        int length, diff;
        var imageColor = colorCycler.GetThreshold();
        var runLength = pendingRun;
        for (length = x; length < xe; ++length)
        {
            var pixel = image[length];
            var r = (pixel >> 16) & 0xFF;
            var g = (pixel >> 8) & 0xFF;
            var b = pixel & 0xFF;
            diff = (r * 30 + g * 59 + b * 11) - imageColor;
            if (diff < 0)
            {
                diff = -diff;
            }

            if (diff > 255 * 50)
            {
                if (upperLine != null)
                {
                    upperLine[a3++] = runLength;
                }

                // The finished run is written with the cycler's current color before the cycler
                // moves to the other color.
                WriteRunLength(output, colorCycler.GetCount(), runLength);
                colorCycler.Reset();
                imageColor = colorCycler.GetThreshold();
                runLength = 0;
            }

            ++runLength;
            ++linePosition;

            // if (there is a end of a line)
            if (linePosition == imageWidth)
            {
                if (upperLine != null)
                {
                    upperLine[a3++] = runLength;
                }

                WriteRunLength(output, colorCycler.GetCount(), runLength);
                // Every row here ends with AdvanceByte and then FlushRow.
                output.AdvanceByte();
                output.FlushRow();

                colorCycler.ResetPhase();
                imageColor = colorCycler.GetThreshold();
                runLength = 0;
                linePosition = 0;
            }
        }

        pendingRun = runLength;
        referenceChangeIndex = a3;
        return xe - x;
    }

    /// <summary>
    /// Same single-pass buffering and 64-to-32-bit conversion as the two-dimensional tile overload.
    /// </summary>
    private int EncodeOneDimensional(TileReader image, int x, int xe, int imageWidth, BitPacker3 output, int[] upperLine, int a3)
    {
        int size = xe - x;
        var block = Array.CreateInstance(image.GetElementType(), size);
        var imageBlock = block as int[] ?? new int[size];
        bool needsConversion = block != imageBlock;
        int i, count;
        int result = 0;
        for (i = 0; i < size; i += count)
        {
            count = Math.Min(block.Length, size - i);
            image.ReadPixels(x + i, block, 0, count);
            if (needsConversion)
            {
                Argb64PixelLoaderAdapter.Argb64ToArgb32Into(block as long[], 0, imageBlock, 0, count);
            }

            result += EncodeOneDimensional(imageBlock, 0, count, imageWidth, output, upperLine, a3);
        }

        return result;
    }

    /// <summary>
    /// Precision holds the code bits and Kind their count, so the end-of-line code is value 1 in 12
    /// bits. With Encoding2D one tag bit is appended. That gives value 3 in 13 bits for a row
    /// starting a one-dimensional group, and value 2 otherwise.
    /// </summary>
    private static void WriteEndOfLine(BitPacker3 output, SelneNo.FileFormats.Tiff.Enums.Group3Options options, int rowsInStrip, int rowIndex)
    {
        var eol = new ColorFormatInfo();
        eol.SetPrecision(1);
        eol.SetKind(12);
        if ((options & SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D)
            == SelneNo.FileFormats.Tiff.Enums.Group3Options.Encoding2D)
        {
            eol.SetPrecision(eol.GetPrecision() * 2);

            if (rowIndex % rowsInStrip == 0)
            {
                eol.SetPrecision(eol.GetPrecision() + 1);
            }

            eol.SetKind(eol.GetKind() + 1); // dimension tag
        }

        output.WriteBits(eol);
    }

    /// <summary>
    /// Splits a run into table codes: the white table for color 0 and the black table otherwise.
    /// Shared extended makeup entries come first, then at most one makeup entry and always one
    /// terminating entry.
    /// </summary>
    private static void WriteRunLength(BitPacker3 output, int color, int length)
    {
        int[] makeupTable;
        if (color == 0)
        {
            makeupTable = CcittCodeTables.GetWhiteCodes();
        }
        else
        {
            makeupTable = CcittCodeTables.GetBlackCodes();
        }

        var terminalZero = ColorFormatInfo.FromTable(CcittCodeTables.GetExtendedMakeupCodes(), 0);
        var terminalFill = ColorFormatInfo.FromTable(CcittCodeTables.GetExtendedMakeupCodes(), 12);

        // Repeats the extended entry at index 12 while the run is at least that entry's length.
        while (length >= terminalFill.GetVariant())
        {
            length -= terminalFill.GetVariant();
            output.WriteBits(terminalFill);
        }

        if (length >= terminalZero.GetVariant())
        {
            // (length>>6)-28 turns the remaining length into an extended-table index; for example,
            // 1800 gives 28-28 = 0.
            int terminalZeroCode = (length >> 6) - 28;
            terminalZero = ColorFormatInfo.FromTable(CcittCodeTables.GetExtendedMakeupCodes(), terminalZeroCode);
            output.WriteBits(terminalZero);

            length -= terminalZero.GetVariant();
        }

        var makeup = ColorFormatInfo.FromTable(makeupTable, 64);
        if (length >= makeup.GetVariant())
        {
            // (length>>6)+63 maps multiples of 64 to makeup entries placed after the terminating
            // ones. Length 200 gives 3+63 = 66, and what remains after that entry's length picks
            // the terminating entry.
            int makeupCode = (length >> 6) + 63;
            makeup = ColorFormatInfo.FromTable(makeupTable, makeupCode);
            output.WriteBits(makeup);
            length -= makeup.GetVariant();
        }

        // The terminating entry is indexed by the remaining length directly, so one is written
        // even for a length of 0.
        var terminal = ColorFormatInfo.FromTable(makeupTable, length);
        output.WriteBits(terminal);
    }

    /// <summary>
    /// Clears all row and reference state so the next data starts a new row with a fresh reference,
    /// then flushes the bit writer. ProcessRows must have run at least once so that bitWriter
    /// exists.
    /// </summary>
    public void Flush()
    {
        referenceChanges = currentChanges = null;
        currentChangeIndex = referenceChangeIndex = processedSamples = linePosition = pendingRun = referencePosition = 0;
        bitWriter.Flush();
    }
}
