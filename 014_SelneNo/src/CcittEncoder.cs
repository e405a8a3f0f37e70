/*
 * Encodes bilevel pixel rows into CCITT RLE, Group 3 or Group 4 bit streams through a BitPacker
 * created on the first ProcessRows call. Each packed RGB pixel is reduced to a weighted gray sum
 * and compared with the gray level of the current color from ColorIndexSequence; a large enough
 * difference ends the run and switches color. ScanLine1DOrFirstScanline writes each run directly
 * as a code and can record run lengths, and WriteScanLine codes runs against the previous line's
 * recorded run lengths through EncodeLineUncompresed. A line may be split across calls, so run
 * length, line width, change indexes and the pixel count stay in JSON-serialized fields between
 * calls. Tiled images go through TiffTileReader one tile at a time, with Reset after each tile.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Tiff 1 bit strip data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CcittEncoder : PixelDataBase, IResettable
{
    #region Fields

    /// <summary>
    /// Tracks the color of the current run. It advances at each color change and is reset to its
    /// first color at each line end.
    /// </summary>
    [JsonProperty]
    private ColorIndexSequence colorChanger;
    /// <summary>
    /// Run lengths of the reference line. At the start of a strip this is a single entry equal to
    /// the line width, which stands for a line of one run.
    /// </summary>
    [JsonProperty]
    private int[] currentChanges;
    /// <summary>
    /// Run lengths gathered for the line being coded, sized line width + 1. They become
    /// currentChanges for the next line.
    /// </summary>
    [JsonProperty]
    private int[] nextChanges;
    [JsonProperty]
    private int nextChangeIndex;
    [JsonProperty]
    private int currentChangeIndex;
    /// <summary>
    /// Pixels passed through since the last Reset. Its remainders modulo the line width and modulo
    /// line width × rows per strip tell whether a line or strip starts and whether this is the last
    /// line.
    /// </summary>
    [JsonProperty]
    private int pixelsEncoded;
    /// <summary>
    /// Pixels consumed in the current line. Reaching the line width triggers the end-of-line steps.
    /// </summary>
    [JsonProperty]
    private int currentLineWidth = 0;
    /// <summary>
    /// Length of the open run carried over when a call ends mid-line.
    /// </summary>
    [JsonProperty]
    private int currentRunLength = 0;
    /// <summary>
    /// Position reached in the reference line by summing its run lengths. It goes back to 0 at each
    /// line end.
    /// </summary>
    [JsonProperty]
    private int referenceValue = 0;
    [JsonProperty]
    private BitPacker stripWriter;

    /// <summary>
    /// Set only for tiled images. GetLineWidth and GetLineCount read it only when IsTiled, so it is
    /// null otherwise.
    /// </summary>
    private readonly TiffTileReader imageTiler;
    #endregion

    #region Constructors

    public CcittEncoder(TiffOptions options, int width, int height)
        : base(options, width, height)
    {
        if (IsTiled)
        {
            imageTiler = new TiffTileReader(options, this, true);
        }

        // In tiled mode the tile width becomes the line length. The flag tells the sequence
        // whether the photometric is MinIsWhite.
        colorChanger = new ColorIndexSequence(GetLineWidth(), Options.Photometric == TiffPhotometrics.MinIsWhite);
    }
    #endregion

    #region Method

    public int GetLineWidth()
    {
        return IsTiled ? imageTiler.GetTileWidth() : this.Width;
    }

    public int GetLineCount()
    {
        return IsTiled ? imageTiler.GetTileHeight() : this.Height;
    }

    /// <summary>
    /// The writer is bound to the processor of the first call; later calls reuse it whatever
    /// processor they pass. Any compression other than the three CCITT kinds throws.
    /// </summary>
    public override void ProcessRows(int[] colors, Rectangle destRectangle, IAdvancedBufferProcessor processor)
    {
        if (stripWriter == null)
        {
            stripWriter = new BitPacker(processor, GetLineWidth());
        }
        switch (Compression)
        {
            case TiffCompressions.CcittRle:
                this.WriteGrayscaleAsRunlenghts(colors, destRectangle);
                break;
            case TiffCompressions.CcittFax3:
                this.WriteGrayscaleAsCcitt(colors, destRectangle);
                break;
            case TiffCompressions.CcittFax4:
                this.WriteGrayscaleAsCcitt4(colors, destRectangle);
                break;
            default:
                throw new ArgumentOutOfRangeException($"Non bilevel compression [{Compression}] for 1 bit bilevel data");
        }
    }

    /// <summary>
    /// Codes one finished run of the current line against the reference runs. encodedLineIndex is
    /// where the run starts and startIndex is where it ends. The walk moves referenceValue forward
    /// or back two runs at a time, keeping the same color parity, until it reaches the run. While
    /// the following reference run ends before startIndex, ModeFour is written, and the run and
    /// positions move past that reference run. A gap of -3..3 is written as one code. Otherwise the
    /// last reference step is undone and true is returned, so the caller writes runs with
    /// WriteUncompresedLine.
    /// </summary>
    private static bool EncodeLineUncompresed(int encodedLineIndex, ref int currentRun, ref int referenceValue,
        int[] referenceRunLengths, ref int referenceLengthsIndex, BitPacker stripWriter)
    {
        bool skip = false;
        // Worked example: reference runs [5,3] and a run of 6 from 0 give startIndex 6 and
        // referenceValue 5. lastCurrentPos is 8, which is not below 6, so lengthDiff = -1 and
        // GetTriplet(-1) is written.
        var startIndex = encodedLineIndex + currentRun;
        var next = true;

        while (next)
        {
            next = false;
            if (referenceLengthsIndex < referenceRunLengths.Length)
            {
                referenceValue += referenceRunLengths[referenceLengthsIndex];
                referenceLengthsIndex++;
            }

            while (referenceValue > encodedLineIndex && referenceLengthsIndex > 2
                && referenceValue - referenceRunLengths[referenceLengthsIndex - 1] - referenceRunLengths[referenceLengthsIndex - 2] > encodedLineIndex)
            {
                referenceValue -= referenceRunLengths[referenceLengthsIndex - 1] + referenceRunLengths[referenceLengthsIndex - 2];
                referenceLengthsIndex -= 2;
            }

            while (encodedLineIndex > 0 && referenceValue <= encodedLineIndex && referenceLengthsIndex < referenceRunLengths.Length - 1)
            {
                referenceValue += referenceRunLengths[referenceLengthsIndex++];
                referenceValue += referenceRunLengths[referenceLengthsIndex++];
            }

            var lastCurrentPos = referenceValue;
            if (referenceLengthsIndex < referenceRunLengths.Length)
            {
                lastCurrentPos += referenceRunLengths[referenceLengthsIndex];
            }

            if (lastCurrentPos < startIndex)
            {
                stripWriter.WriteBits(ChannelTriplet.CreateModeFour());
                currentRun -= lastCurrentPos - encodedLineIndex;
                encodedLineIndex = lastCurrentPos;
                referenceValue = lastCurrentPos;
                referenceLengthsIndex++;
                next = true;
            }
        }

        var lengthDiff = referenceValue - startIndex;
        if (lengthDiff >= -3 && lengthDiff <= 3)
        {
            stripWriter.WriteBits(ChannelTriplet.GetTriplet(lengthDiff));
        }
        else
        {
            referenceValue -= referenceRunLengths[--referenceLengthsIndex];
            skip = true;
        }

        return skip;
    }

    /// <summary>
    /// Writes a ModeThree code and then two run codes, the first in NextColorIndex and the second
    /// in CurrentColorIndex, so the caller must have advanced the color between the two runs.
    /// </summary>
    private static void WriteUncompresedLine(BitPacker stripWriter, ColorIndexSequence colorChanger, int firstRun, int secondRun)
    {
        stripWriter.WriteBits(ChannelTriplet.CreateModeThree());

        WriteCode(stripWriter, colorChanger.NextColorIndex, firstRun);
        WriteCode(stripWriter, colorChanger.CurrentColorIndex, secondRun);
    }

    /// <summary>
    /// Group 4 path. Each line except the last of a strip or image records its runs into
    /// nextChanges for use as the next reference; the last line passes null. Example with width 8
    /// and 3 rows per strip: pixelsEncoded 0 and 8 record, 16 does not (16 % 24 is not below 16),
    /// and 24 starts a new strip with the single-run reference.
    /// </summary>
    private void WriteGrayscaleAsCcitt4(int[] colors, Rectangle destRectangle)
    {
        int startIndex;
        int endIndex;
        int groupSize;
        int rowsPerStrip;

        if (IsTiled)
        {
            var tilesProcessor = imageTiler;
            tilesProcessor.StoreInts(colors, destRectangle);
            int count1dTile = tilesProcessor.GetTileWidth() * tilesProcessor.GetTileHeight();
            rowsPerStrip = this.GetRowsPerStrip();
            groupSize = GetLineWidth();

            Rectangle currentRectangle;
            while (tilesProcessor.TryGetRegion(out currentRectangle))
            {
                PixelBufferBase itemToEncode = tilesProcessor.CreateReader(currentRectangle);
                // Tiles are walked in whole lines, and pixelsEncoded counts from 0 inside each
                // tile because Reset runs after each tile.
                for (startIndex = 0; startIndex < count1dTile; startIndex += groupSize)
                {
                    if (pixelsEncoded % groupSize == 0)
                    {
                        currentChangeIndex = 0;
                    }

                    endIndex = Math.Min(count1dTile, startIndex + groupSize);
                    if (pixelsEncoded % (groupSize * rowsPerStrip) == 0)
                    {
                        currentChanges = new int[1];
                        currentChanges[0] = groupSize;
                    }

                    if (pixelsEncoded < (GetLineCount() - 1) * groupSize && pixelsEncoded % (groupSize * rowsPerStrip) < groupSize * (rowsPerStrip - 1))
                    {
                        if (pixelsEncoded % groupSize == 0)
                        {
                            nextChanges = new int[groupSize + 1];
                            nextChangeIndex = 0;
                        }

                        // endLine is false here, so byte alignment happens only on the last line
                        // of a strip.
                        pixelsEncoded += WriteScanLine(itemToEncode, startIndex, endIndex, groupSize, stripWriter, currentChanges, ref currentChangeIndex, nextChanges, ref nextChangeIndex, false);

                        // Safe to swap straight away, since tiled lines are always complete.
                        currentChanges = nextChanges;
                    }
                    else
                    {
                        pixelsEncoded += WriteScanLine(itemToEncode, startIndex, endIndex, groupSize, stripWriter, currentChanges, ref currentChangeIndex, null, ref nextChangeIndex, true);
                    }
                }

                Reset();
            }
        }
        else
        {
            rowsPerStrip = this.GetRowsPerStrip();
            groupSize = GetLineWidth();

            for (startIndex = 0; startIndex < colors.Length; startIndex = endIndex)
            {
                if (pixelsEncoded % groupSize == 0)
                {
                    currentChangeIndex = 0;
                }

                // Stops at the end of the current line even when a previous call ended mid-line.
                // Width 8 with pixelsEncoded 13 leaves 3 pixels, so endIndex = startIndex + 3.
                endIndex = Math.Min(colors.Length, startIndex + groupSize - pixelsEncoded % groupSize);
                if (pixelsEncoded % (groupSize * rowsPerStrip) == 0)
                {
                    currentChanges = new int[1];
                    currentChanges[0] = groupSize;
                }

                if (pixelsEncoded < (GetLineCount() - 1) * groupSize && pixelsEncoded % (groupSize * rowsPerStrip) < groupSize * (rowsPerStrip - 1))
                {
                    if (pixelsEncoded % groupSize == 0)
                    {
                        nextChanges = new int[groupSize + 1];
                        nextChangeIndex = 0;
                    }

                    pixelsEncoded += WriteScanLine(colors, startIndex, endIndex, groupSize, stripWriter, currentChanges, ref currentChangeIndex, nextChanges, ref nextChangeIndex, false);

                    // Swaps only once the line is complete; a call that ends mid-line must keep
                    // the old reference for the rest of that line.
                    if (pixelsEncoded % groupSize == 0)
                    {
                        currentChanges = nextChanges;
                    }
                }
                else
                {
                    pixelsEncoded += WriteScanLine(colors, startIndex, endIndex, groupSize, stripWriter, currentChanges, ref currentChangeIndex, null, ref nextChangeIndex, true);
                }
            }
        }
    }

    /// <summary>
    /// Group 3 path. refr is the number of lines per coding group: 1 for 1D and rows per strip with
    /// Encoding2D. The first line of a group is coded 1D and later lines are coded against the line
    /// before. The Uncompressed option throws only when Encoding2D is not set.
    /// </summary>
    private void WriteGrayscaleAsCcitt(int[] colors, Rectangle destRectangle)
    {
        int startIndex;
        int endIndex;
        int refr;
        int groupSize;
        Group3Options options = Options.FaxT4Options;
        bool useFillBits = (options & Group3Options.FillBits) == Group3Options.FillBits;

        refr = 1;

        if ((options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
        {
            refr = this.GetRowsPerStrip();
        }
        else if ((options & Group3Options.Uncompressed) == Group3Options.Uncompressed)
        {
            throw new NotSupportedException("Uncompressed mode is not supported yet.");
        }

        BitPacker writer = stripWriter;
        groupSize = GetLineWidth();

        if (IsTiled)
        {
            var tilesProcessor = imageTiler;
            tilesProcessor.StoreInts(colors, destRectangle);
            int count1dTile = tilesProcessor.GetTileWidth() * tilesProcessor.GetTileHeight();

            Rectangle currentRectangle;
            while (tilesProcessor.TryGetRegion(out currentRectangle))
            {
                PixelBufferBase itemToEncode = tilesProcessor.CreateReader(currentRectangle);
                for (startIndex = 0; startIndex < count1dTile; startIndex += groupSize)
                {
                    endIndex = Math.Min(count1dTile, startIndex + groupSize);
                    if (pixelsEncoded % groupSize == 0)
                    {
                        if (useFillBits)
                        {
                            // Pad count from the writer's bit position, always in 0..7. BitShift
                            // 13 gives 5 - 4 = 1, and BitShift 2 gives -2 + 8 = 6.
                            int fillBits = writer.BitShift % 8 - 4;
                            if (fillBits < 0)
                            {
                                fillBits += 8;
                            }

                            var emptyByte = new ChannelTriplet();
                            emptyByte.SetSecond(0);
                            emptyByte.SetFirst(fillBits);
                            writer.WriteBits(emptyByte);
                        }

                        // Each line starts with a header whose form also shows whether this line
                        // opens a group.
                        WriteStripHeader(writer, options, refr, pixelsEncoded / groupSize);
                        currentChangeIndex = 0;
                    }

                    // With refr 1 this branch is taken for every line, since any remainder modulo
                    // the line width is below it.
                    if (pixelsEncoded % (groupSize * refr) < groupSize)
                    {
                        // first line of strip
                        if (pixelsEncoded % groupSize == 0)
                        {
                            currentChanges = new int[groupSize + 1];
                        }

                        // Run lengths go into currentChanges, which the following 2D line uses as
                        // its reference. The method writes back the final change index to the
                        // field.
                        pixelsEncoded += ScanLine1DOrFirstScanline(itemToEncode, startIndex, endIndex, groupSize, writer, currentChanges, currentChangeIndex);
                    }
                    else if (pixelsEncoded % (groupSize * refr) < groupSize * (refr - 1))
                    {
                        // regular 2d scanline
                        if (pixelsEncoded % groupSize == 0)
                        {
                            nextChanges = new int[groupSize + 1];
                            nextChangeIndex = 0;
                        }

                        // The Group 3 path always passes endLine true, so each line ends
                        // byte-aligned.
                        pixelsEncoded += WriteScanLine(itemToEncode, startIndex, endIndex, groupSize, writer, currentChanges, ref currentChangeIndex, nextChanges, ref nextChangeIndex, true);

                        currentChanges = nextChanges;
                    }
                    else
                    {
                        // last scanline of strip
                        pixelsEncoded += WriteScanLine(itemToEncode, startIndex, endIndex, groupSize, writer, currentChanges, ref currentChangeIndex, null, ref nextChangeIndex, true);
                    }
                }

                Reset();
            }
        }
        else
        {
            for (startIndex = 0; startIndex < colors.Length; startIndex = endIndex)
            {
                // Same mid-line resume rule as in the Group 4 path.
                endIndex = Math.Min(colors.Length, startIndex + groupSize - pixelsEncoded % groupSize);
                if (pixelsEncoded % groupSize == 0)
                {
                    if (useFillBits)
                    {
                        int fillBits = writer.BitShift % 8 - 4;
                        if (fillBits < 0)
                        {
                            fillBits += 8;
                        }

                        var emptyByte = new ChannelTriplet();
                        emptyByte.SetSecond(0);
                        emptyByte.SetFirst(fillBits);
                        writer.WriteBits(emptyByte);
                    }

                    WriteStripHeader(writer, options, refr, pixelsEncoded / groupSize);
                    currentChangeIndex = 0;
                }

                if (pixelsEncoded % (groupSize * refr) < groupSize)
                {
                    // first line of strip
                    if (pixelsEncoded % groupSize == 0)
                    {
                        currentChanges = new int[groupSize + 1];
                    }
                    pixelsEncoded += ScanLine1DOrFirstScanline(colors, startIndex, endIndex, groupSize, writer, currentChanges, currentChangeIndex);
                }
                else if (pixelsEncoded % (groupSize * refr) < groupSize * (refr - 1))
                {
                    // regular 2d scanline
                    if (pixelsEncoded % groupSize == 0)
                    {
                        nextChanges = new int[groupSize + 1];
                        nextChangeIndex = 0;
                    }

                    pixelsEncoded += WriteScanLine(colors, startIndex, endIndex, groupSize, writer, currentChanges, ref currentChangeIndex, nextChanges, ref nextChangeIndex, true);

                    if (pixelsEncoded % groupSize == 0)
                    {
                        currentChanges = nextChanges;
                    }

                }
                else
                {
                    // last scanline of strip
                    pixelsEncoded += WriteScanLine(colors, startIndex, endIndex, groupSize, writer, currentChanges, ref currentChangeIndex, null, ref nextChangeIndex, true);
                }
            }
        }
    }

    /// <summary>
    /// Codes pixels startIndex..count-1, where count is an end index, and returns the number
    /// consumed. The gray sum of r*30+g*59+b*11 reaches at most 25500, and a color change needs a
    /// gap over 12750, which is half of that. When EncodeLineUncompresed refuses a run, the run is
    /// held in currentRunStart and written together with the next run. Open runs survive in
    /// currentRunLength between calls.
    /// </summary>
    private int WriteScanLine(int[] colors, int startIndex, int count, int groupSize, BitPacker stripWriter, int[] currentChanges, ref int currentChangeIndex, int[] nextChanges, ref int nextChangeIndex, bool endLine)
    {
        int grayscale = colorChanger.ReferenceColorGrayscaleValue;
        int run = currentRunLength;
        int currentRunStart = 0;
        bool uncompressed = false;

        for (var i = startIndex; i < count; ++i)
        {
            int pixelColor = colors[i];
            var r = pixelColor >> 16 & 255;
            var g = pixelColor >> 8 & 255;
            var b = pixelColor & 255;

            // convert color to grayscale based on 30% red + 59% green + 11% Blue
            if (Math.Abs(r * 30 + g * 59 + b * 11 - grayscale) > 12750)
            {
                if (nextChanges != null)
                {
                    // Recorded before coding, because EncodeLineUncompresed may shorten run
                    // through its ref argument.
                    nextChanges[nextChangeIndex++] = run;
                }

                if (uncompressed)
                {
                    WriteUncompresedLine(stripWriter, colorChanger, currentRunStart, run);
                    uncompressed = false;
                }
                else
                {
                    uncompressed = EncodeLineUncompresed(currentLineWidth - run, ref run, ref referenceValue, currentChanges, ref currentChangeIndex, stripWriter);
                    if (uncompressed)
                    {
                        // Keeps the possibly shortened run so that the next change writes both
                        // runs in one WriteUncompresedLine.
                        currentRunStart = run;
                    }
                }

                colorChanger.Advance();
                grayscale = colorChanger.ReferenceColorGrayscaleValue;
                run = 0;
            }

            ++run;
            currentLineWidth++;

            // End-of-line steps: the last run is coded, the color resets, the writer flushes the
            // row, and the width and reference position go back to 0.
            if (currentLineWidth == groupSize)
            {
                if (nextChanges != null)
                {
                    nextChanges[nextChangeIndex++] = run;
                }

                if (uncompressed)
                {
                    WriteUncompresedLine(stripWriter, colorChanger, currentRunStart, run);
                    uncompressed = false;
                }
                else
                {
                    uncompressed = EncodeLineUncompresed(currentLineWidth - run, ref run, ref referenceValue, currentChanges, ref currentChangeIndex, stripWriter);
                    if (uncompressed)
                    {
                        // A held run at line end is paired with an empty second run after
                        // advancing the color.
                        colorChanger.Advance();
                        WriteUncompresedLine(stripWriter, colorChanger, run, 0);
                    }
                }

                colorChanger.ResetIndex();
                grayscale = colorChanger.ReferenceColorGrayscaleValue;

                if (endLine)
                {
                    stripWriter.AdvanceByte();
                }

                stripWriter.FlushRow();
                run = 0;
                currentLineWidth = 0;
                referenceValue = 0;
            }
        }

        currentRunLength = run;

        return count - startIndex;
    }

    /// <summary>
    /// Copies the requested pixels into an array of the buffer's element type. An int array is used
    /// as is, and otherwise a long array is converted into a parallel int array. The transfer array
    /// holds the whole range, so the loop runs once for any non-empty range.
    /// </summary>
    private int WriteScanLine(PixelBufferBase processor, int startIndex, int count, int groupSize, BitPacker stripWriter, int[] currentChanges, ref int currentChangeIndex, int[] nextChanges, ref int nextChangeIndex, bool endLine)
    {
        var tempLength = count - startIndex;
        Array transferArray = Array.CreateInstance(processor.GetElementType(), tempLength);
        int[] resultArray = (transferArray as int[]) ?? (new int[tempLength]);
        bool transferNeeded = ((object)transferArray != resultArray);

        var pixelsParsed = 0;
        var processedPixes = 0;
        while (pixelsParsed < tempLength)
        {
            var subLength = Math.Min(transferArray.Length, tempLength - pixelsParsed);
            processor.CopyPixels(startIndex + pixelsParsed, transferArray, 0, subLength);
            if (transferNeeded)
                ArrayConverter.ConvertToInts(transferArray as long[], 0, resultArray, 0, subLength);
            processedPixes += WriteScanLine(resultArray, 0, subLength, groupSize, stripWriter, currentChanges, ref currentChangeIndex, nextChanges, ref nextChangeIndex, endLine);
            pixelsParsed += subLength;
        }
        return processedPixes;
    }

    /// <summary>
    /// RLE path: whole tiles, or the whole colors array, are coded line by line in 1D with no run
    /// recording.
    /// </summary>
    private void WriteGrayscaleAsRunlenghts(int[] colors, Rectangle destRectangle)
    {
        if (IsTiled)
        {
            var tilesProcessor = imageTiler;
            tilesProcessor.StoreInts(colors, destRectangle);
            Rectangle currentRectangle;

            while (tilesProcessor.TryGetRegion(out currentRectangle))
            {
                PixelBufferBase grayTilesProcessor = tilesProcessor.CreateReader(currentRectangle);
                ScanLine1DOrFirstScanline(grayTilesProcessor, 0, tilesProcessor.GetTileWidth() * tilesProcessor.GetTileHeight(), GetLineWidth(), stripWriter, null, 0);
                Reset();
            }
        }
        else
        {
            ScanLine1DOrFirstScanline(colors, 0, colors.Length, GetLineWidth(), stripWriter, null, 0);
        }
    }

    /// <summary>
    /// Writes each run as a code in the current color, then at line end writes the last run, aligns
    /// to a byte and flushes the row. The change index parameter shadows the field and is copied
    /// back at the end.
    /// </summary>
    private int ScanLine1DOrFirstScanline(int[] colors, int startIndex, int count, int groupSize, BitPacker stripWriter, int[] currentChanges, int currentChangeIndex)
    {
        int grayscale = colorChanger.ReferenceColorGrayscaleValue;
        int run = currentRunLength;

        for (var i = startIndex; i < count; ++i)
        {
            int color = colors[i];
            var r = color >> 16 & 255;
            var g = color >> 8 & 255;
            var b = color & 255;

            // convert color to grayscale based on 30% red + 59% green + 11% Blue
            int diff = r * 30 + g * 59 + b * 11 - grayscale;
            if (diff < 0)
            {
                diff = -diff;
            }

            if (diff > 12750)
            {
                if (currentChanges != null)
                {
                    currentChanges[currentChangeIndex++] = run;
                }

                WriteCode(stripWriter, colorChanger.CurrentColorIndex, run);
                colorChanger.Advance();

                grayscale = colorChanger.ReferenceColorGrayscaleValue;
                run = 0;
            }

            ++run;
            currentLineWidth++;

            if (currentLineWidth != groupSize)
            {
                continue;
            }

            if (currentChanges != null)
            {
                currentChanges[currentChangeIndex++] = run;
            }

            WriteCode(stripWriter, colorChanger.CurrentColorIndex, run);

            stripWriter.AdvanceByte();

            stripWriter.FlushRow();

            colorChanger.ResetIndex();
            grayscale = colorChanger.ReferenceColorGrayscaleValue;

            run = 0;
            currentLineWidth = 0;
        }

        currentRunLength = run;
        this.currentChangeIndex = currentChangeIndex;

        return count - startIndex;
    }

    private int ScanLine1DOrFirstScanline(PixelBufferBase processor, int startIndex, int count, int groupSize, BitPacker stripWriter, int[] currentChanges, int currentChangeIndex)
    {
        var tempLength = count - startIndex;
        Array transferArray = Array.CreateInstance(processor.GetElementType(), tempLength);
        int[] resultArray = (transferArray as int[]) ?? (new int[tempLength]);
        bool transferNeeded = ((object)transferArray != resultArray);

        var pixelsParsed = 0;
        var processedPixes = 0;
        while (pixelsParsed < tempLength)
        {
            var subLength = Math.Min(transferArray.Length, tempLength - pixelsParsed);
            processor.CopyPixels(startIndex + pixelsParsed, transferArray, 0, subLength);
            if (transferNeeded)
                ArrayConverter.ConvertToInts(transferArray as long[], 0, resultArray, 0, subLength);
            processedPixes += ScanLine1DOrFirstScanline(resultArray, 0, subLength, groupSize, stripWriter, currentChanges, currentChangeIndex);
            pixelsParsed += subLength;
        }
        return processedPixes;
    }

    private static void WriteStripHeader(BitPacker stripWriter, Group3Options options, int stripCount, int encodedStripIndex)
    {
        var header = new ChannelTriplet();
        header.SetSecond(1);
        header.SetFirst(12);

        if ((options & Group3Options.Encoding2D) == Group3Options.Encoding2D)
        {
            header.SetSecond(header.GetSecond() * 2);
            if ((encodedStripIndex % stripCount) == 0)
            {
                header.SetSecond(header.GetSecond() + 1);
            }

            header.SetFirst(header.GetFirst() + 1);
        }

        stripWriter.WriteBits(header);
    }

    /// <summary>
    /// Table one holds codes for color index 0 and table two for any other. Long runs are cut down
    /// by repeated entry 12 of table three, then by one entry at (run &gt;&gt; 6) - 28, then by one
    /// color entry at (run &gt;&gt; 6) + 63, each used only if the run still reaches that entry's
    /// length. The last code always comes from the color table at the remaining length, e.g. a
    /// remainder of 100 could use index 1 + 63 = 64 first.
    /// </summary>
    private static void WriteCode(BitPacker stripWriter, int colorIndex, int runLength)
    {
        int[] termCode;
        if (colorIndex == 0)
        {
            termCode = LookupTables9.GetTableOne();
        }
        else
        {
            termCode = LookupTables9.GetTableTwo();
        }

        ChannelTriplet makeup64Kode = ChannelTriplet.FromTable(LookupTables9.GetTableThree(), 12);
        while (runLength >= makeup64Kode.GetThird())
        {
            runLength -= makeup64Kode.GetThird();
            stripWriter.WriteBits(makeup64Kode);
        }

        ChannelTriplet makeup64Kode1FirstPart = ChannelTriplet.FromTable(LookupTables9.GetTableThree(), 0);
        if (runLength >= makeup64Kode1FirstPart.GetThird())
        {
            int codeIndex = (runLength >> 6) - 28;
            makeup64Kode1FirstPart = ChannelTriplet.FromTable(LookupTables9.GetTableThree(), codeIndex);

            stripWriter.WriteBits(makeup64Kode1FirstPart);
            runLength -= makeup64Kode1FirstPart.GetThird();
        }

        ChannelTriplet makeup64Kode2 = ChannelTriplet.FromTable(termCode, 64);
        if (runLength >= makeup64Kode2.GetThird())
        {
            int makeup64KodeZeroIndex = (runLength >> 6) + 63;
            makeup64Kode2 = ChannelTriplet.FromTable(termCode, makeup64KodeZeroIndex);

            stripWriter.WriteBits(makeup64Kode2);
            runLength -= makeup64Kode2.GetThird();
        }

        ChannelTriplet currentCode = ChannelTriplet.FromTable(termCode, runLength);
        stripWriter.WriteBits(currentCode);
    }

    /// <summary>
    /// Clears all per-line and per-strip state. It uses stripWriter, so it can only run after
    /// ProcessRows has created the writer.
    /// </summary>
    public void Reset()
    {
        nextChanges = null;
        currentChanges = null;
        nextChangeIndex = currentChangeIndex = pixelsEncoded = currentLineWidth = currentRunLength = referenceValue = 0;
        stripWriter.Reset();
    }
    #endregion
}
