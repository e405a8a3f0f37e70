/*
 * Decodes rectangular parts of a strip-organised TIFF frame into pixel arrays and passes them to a
 * region filler. SetBounds chooses either a general decoder or a block-based YCbCr decoder. Each
 * decoder finds the strip that holds each requested row through the strip offset and strip row
 * tables, streams the needed bytes, and lets the segment block reader turn them into 32-bit or
 * 64-bit pixels. The result is then clipped, alpha-blended and filled. Two fields carry over
 * between calls: currentLine decides whether pixels the block reader already holds are flushed
 * first, and skipUntilLine keeps rows of an unreadable strip in the background colour.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// <summary>
/// Provides methods to process strips in Tiff file.
/// </summary>
internal sealed class TiffStripImageReader : RasterLayerBase2
{
    #region Fields

    /// <summary>
    /// Byte reader of image file.
    /// </summary>
    private readonly TiffStreamReader byteReader;

    /// <summary>
    /// Strip offsets.
    /// </summary>
    private readonly uint[] stripOffsets;

    /// <summary>
    /// Receives the decoded pixels.
    /// </summary>
    private readonly IRegionFiller regionFiller;

    /// <summary>
    /// First rows of the strips.
    /// </summary>
    private readonly OffsetTable stripRows;

    /// <summary>
    /// Bytes count of a single image line.
    /// </summary>
    private readonly int bytesPerLineCount;

    /// <summary>
    /// Segment block reader.
    /// </summary>
    private readonly IBinaryEntry segmentBlockReader;

    /// <summary>
    /// Decoder information of the frame.
    /// </summary>
    private readonly EntityAppearance decoderInfo;

    /// <summary>
    /// The frame being read.
    /// </summary>
    private readonly TiffTileReader4 frame;

    /// <summary>
    /// The clipping layer.
    /// </summary>
    private readonly IClippable clipper;

    /// <summary>
    /// Bits count of a single pixel.
    /// </summary>
    private readonly int pixelBitsCount;

    /// <summary>
    /// Right bound of user requested area.
    /// </summary>
    private readonly int rightBoundOfRequestedArea;

    /// <summary>
    /// Left bound of user requested area.
    /// </summary>
    private readonly int leftBoundOfRequestedArea;

    /// <summary>
    /// Index of the last byte of an image line.
    /// </summary>
    private readonly int lastLineBytesCount;

    /// <summary>
    /// The current line
    /// </summary>
    private int currentLine;

    /// <summary>
    /// Lines before this one are filled with the background color.
    /// </summary>
    private int skipUntilLine;

    /// <summary>
    /// Indicates, that pixels are decoded as long values.
    /// </summary>
    private bool carryOutPartialAccess;

    /// <summary>
    /// Stores background color value
    /// </summary>
    private readonly int backgroundColor = ColorUtilities.GetWhiteArgb();

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffStripImageReader" /> class.
    /// </summary>
    /// <param name="imageFrame">The frame being read.</param>
    /// <param name="byteStreamReader">The image byte stream reader.</param>
    /// <param name="pixelFiller">Receives the decoded pixels.</param>
    /// <param name="userArea">Area that was requested by user.</param>
    /// <param name="cache">The cache node.</param>
    public TiffStripImageReader(TiffTileReader4 imageFrame, TiffStreamReader byteStreamReader, IRegionFiller pixelFiller, Rectangle userArea, CacheNode cache)
        : base(imageFrame.GetDirectory(), cache)
    {
        // Each decoded rectangle is compared with both bounds. The left bound decides whether the
        // block reader is repositioned with SetSize. The right bound decides whether reaching the
        // next strip's first row advances the strip index.
        this.leftBoundOfRequestedArea = userArea.Left;
        this.rightBoundOfRequestedArea = userArea.Right;

        this.regionFiller = pixelFiller;
        this.byteReader = byteStreamReader;
        this.frame = imageFrame;

        // Fixed for the reader's lifetime. True selects long[] pixels, the 16-bit blend and the
        // IClipper hand-off, and makes the YCbCr path throw. False selects int[] pixels.
        this.CarryOutPartialAccess = AreAllCodesSixteen(this.regionFiller, this.frame);

        this.stripOffsets = imageFrame.GetDirectory().GetUIntArray(TiffTags.StripOffsets);

        // Decoding reads entry k of this table as the first row of strip k and entry k + 1 as the
        // row where that strip ends.
        this.stripRows = new OffsetTable(imageFrame.GetImageHeight(), this.stripOffsets.Length, imageFrame.GetRowsPerStrip());

        int[][] colorLookup = TiffRasterBase.BuildColorLookup(this.GetLayerSettings());
        this.segmentBlockReader = imageFrame.CreateDecoder(this.GetLayerSettings(), colorLookup, userArea, this.CarryOutPartialAccess);

        this.pixelBitsCount = this.GetLayerSettings().BitsPerPixel;

        // Rounds a row up to whole bytes. At 1 bit per pixel and width 10 this gives (10 + 7) / 8
        // = 2 bytes; at 24 bits and width 10 it gives (240 + 7) / 8 = 30.
        this.bytesPerLineCount = (this.pixelBitsCount * imageFrame.GetImageWidth() + 7) / 8;

        this.decoderInfo = imageFrame.GetDecoderInfo();

        // Index of the byte that holds a row's last bit. At 24 bits and width 10 this is 239 / 8 =
        // 29. A request that starts at byte 0 and ends at this byte spans full rows, so several
        // rows can be read in one stream.
        this.lastLineBytesCount = (this.pixelBitsCount * imageFrame.GetImageWidth() - 1) / 8;

        if (this.decoderInfo != null)
        {
            // A nonzero line weight has two effects: here it replaces the white default background
            // with the decoder info colour, and during decoding it turns an unreadable strip into
            // background rows instead of a TiffImageException.
            if ((int)this.decoderInfo.GetLineWeight() != 0)
            {
                this.backgroundColor = this.decoderInfo.GetColor().ToArgb();
            }
        }

        // The clipping layer is created only when there is no decoder info or the info reports
        // visible. Otherwise the field stays null, and SetBounds and ReleaseManagedResources skip
        // it.
        if (this.decoderInfo == null || this.decoderInfo.IsVisible())
        {
            this.clipper = this.CreateRasterLayer(this.GetLayerSettings(), userArea, this.decoderInfo);
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether pixels are decoded as long values.
    /// </summary>
    private bool CarryOutPartialAccess
    {
        get { return this.carryOutPartialAccess; }
        set { this.carryOutPartialAccess = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Performs decoding of part of strip specified with the rectangle.
    /// </summary>
    /// <param name="decodingRectangle">The area of image data that must be decoded.</param>
    public override void SetBounds(Rectangle decodingRectangle)
    {
        object pixels = null;
        // The top row is stored into currentLine after decoding. The decode methods compare
        // currentLine with the next rectangle's top to decide whether the block reader first
        // writes out pixels it already holds.
        int i = decodingRectangle.Top;

        // JPEG and old-style JPEG data take the common path even when photometric is YCbCr; only
        // other compressions use the block-based decoder.
        if (this.GetLayerSettings().Photometric == TiffPhotometrics.Ycbcr
            && this.frame.GetCompression() != TiffCompressions.Jpeg
            && this.frame.GetCompression() != TiffCompressions.Ojpeg)
        {
            pixels = this.DecodeImageSegmentYCbCr(decodingRectangle);
        }
        else
        {
            pixels = this.DecodeImageSegmentCommon(decodingRectangle);
        }

        long[] longPixels;
        // The long path skips the clipping layer and hands the pixels over through
        // IClipper.ClipSegment. The filler must therefore implement IClipper, or the cast throws
        // InvalidCastException.
        if (this.CarryOutPartialAccess)
        {
            longPixels = (long[])pixels;
            if (this.decoderInfo != null)
            {
                this.decoderInfo.IsVisible();
            }

            if (this.frame.HasAssociatedAlpha())
            {
                this.frame.BlendWithBackground16(longPixels, 0, longPixels.Length);
            }

            this.currentLine = i;

            ((IClipper)this.regionFiller).ClipSegment(decodingRectangle, longPixels, decodingRectangle.Location, new Point(decodingRectangle.Right, decodingRectangle.Bottom));
            return;
        }

        int[] intPixels = (int[])pixels;
        if (this.decoderInfo == null || this.decoderInfo.IsVisible())
        {
            // Clipping runs only while the layer reports open, and each clip is followed by the
            // data's garbage collection.
            if (this.clipper != null && this.clipper.IsOpen())
            {
                this.clipper.Clip(intPixels, decodingRectangle);
                this.GetData().CollectGarbage();
            }
        }

        // Blending comes after clipping, so the clipper sees the pixels exactly as decoded.
        if (this.frame.HasAssociatedAlpha())
        {
            this.frame.BlendWithBackground(intPixels, 0, intPixels.Length);
        }

        // currentLine is set before the filler runs, so the next decode compares its top with this
        // rectangle's top.
        this.currentLine = i;
        this.regionFiller.FillRegion(decodingRectangle, intPixels, decodingRectangle.Location, new Point(decodingRectangle.Right, decodingRectangle.Bottom));
    }

    /// <summary>
    /// Measures the bytes needed per pixel.
    /// </summary>
    /// <returns>The bytes count.</returns>
    public override ulong MeasureArea()
    {
        // Gives 8 × 2 = 16 for 64-bit pixels and 4 × 2 = 8 for 32-bit pixels.
        int pixelSize = this.CarryOutPartialAccess ? 8 : 4;
        return (ulong)pixelSize * 2ul;
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this.clipper != null)
        {
            this.clipper.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Fills the pixels with the background color.
    /// </summary>
    /// <param name="pixels">The pixels array.</param>
    /// <param name="pixelCount">The pixels count.</param>
    /// <param name="fillCount">The position to fill up to.</param>
    /// <param name="counter">The current position.</param>
    private void FillArray(object pixels, int pixelCount, int fillCount, ref int counter)
    {
        // Writes from counter up to fillCount, never past pixelCount, and advances counter by the
        // same amount. With pixelCount 100, counter 30 and fillCount 60, entries 30 to 59 are
        // filled and counter ends at 60. When fillCount is at or below counter, nothing is
        // written.
        int count = Math.Min(pixelCount - counter, fillCount - counter);
        int[] intPixels = pixels as int[];
        if (intPixels != null)
        {
            int color = this.backgroundColor;
            for (int j = 0; j < count; j++)
            {
                intPixels[counter++] = color;
            }

            return;
        }

        // A long array receives the background widened by ExpandToLong; an array of any other type
        // is left untouched.
        long[] longPixels = pixels as long[];
        if (longPixels != null)
        {
            long color = ColorUtilities.ExpandToLong(this.backgroundColor);
            for (int k = 0; k < count; k++)
            {
                longPixels[counter++] = color;
            }
        }
    }

    /// <summary>
    /// Performs decoding of the used image strip.
    /// </summary>
    /// <param name="locationDiapason">The height and width of the strip partial to read.</param>
    /// <returns>Pixels array of image strip.</returns>
    private object DecodeImageSegmentCommon(Rectangle locationDiapason)
    {
        int width = locationDiapason.Width;
        int left = locationDiapason.Left;
        int height = locationDiapason.Height;

        int right = locationDiapason.Right;
        int top = locationDiapason.Top;
        int bottom = locationDiapason.Bottom;

        long predictedSize;
        // Memory is checked before allocating: 8 bytes per pixel for long arrays, or 4 per pixel
        // plus any carry-over reported by an ILongConverter filler. A 100 × 50 rectangle on the
        // int path needs 5000 × 4 = 20000 bytes before carry-over.
        int pixelCount = width * height;
        if (this.CarryOutPartialAccess)
        {
            predictedSize = pixelCount * sizeof(long);
        }
        else
        {
            predictedSize = pixelCount * sizeof(int);
            ILongConverter carryOverConverter = this.regionFiller as ILongConverter;
            if (carryOverConverter != null)
            {
                long carryOverSize = carryOverConverter.GetCarryOverSize(pixelCount);
                predictedSize += carryOverSize;
            }
        }

        this.frame.CheckMemoryLimit(predictedSize);

        int counter = 0;
        object pixels;
        if (this.CarryOutPartialAccess)
        {
            pixels = new long[pixelCount];
        }
        else
        {
            pixels = new int[pixelCount];
        }

        // When the rectangle starts at currentLine, the block reader first writes the pixels it
        // holds and advances counter. Row reading then produces only what is still missing.
        if (this.currentLine == top)
        {
            this.segmentBlockReader.WriteFrom(pixels, pixelCount, ref counter);
        }

        // Fetched once per call and polled before every block read. A pending interruption ends
        // decoding with OperationInterruptedException.
        IToggleable interruptMonitor = AmbientContextHolder.GetCurrent();

        if (counter < pixelCount)
        {
            // Byte range of the requested columns within one row; counter is added to left so that
            // pixels already written are skipped. At 24 bits per pixel with left 10, right 20 and
            // counter 0, wBytes is 240 / 8 = 30 and rightBytes is 479 / 8 = 59, so each row
            // contributes 30 bytes.
            int wBytes = this.pixelBitsCount * (left + counter) / 8;
            int rightBytes = (this.pixelBitsCount * right - 1) / 8;
            int wBytesCount = rightBytes - wBytes + 1;

            int lineArrayInd = 0;
            // A rectangle starting at row 0 begins in strip 0; any other start row finds its strip
            // through FindNearestIndex.
            if (top > 0)
            {
                lineArrayInd = this.stripRows.FindNearestIndex(top);
            }

            int lineToRead = top;
            while (counter < pixelCount && lineToRead < bottom)
            {
                // The strip index moves at most one step per row, and only for rectangles whose
                // right edge equals the requested right bound.
                if (lineToRead == this.stripRows[lineArrayInd + 1] && this.rightBoundOfRequestedArea == right)
                {
                    lineArrayInd++;
                }

                // Rows before skipUntilLine belong to a strip found unreadable, possibly during an
                // earlier call, so they are filled with background. lineToRead is then recomputed
                // from counter: with top 10, width 100 and skipUntilLine 16, the fill stops at
                // counter 600 and lineToRead becomes 600 / 100 + 10 = 16.
                if (lineToRead < this.skipUntilLine)
                {
                    int counterIncrement = width * (this.skipUntilLine - top);
                    this.FillArray(pixels, pixelCount, counterIncrement, ref counter);
                    lineToRead = counter / width + top;
                    continue;
                }

                if (left == this.leftBoundOfRequestedArea)
                {
                    this.segmentBlockReader.SetSize(left, lineToRead);
                }

                // The offset is the strip start, plus whole rows into the strip, plus the column
                // byte offset. For a strip at byte 1000 that starts at row 8, reading row 10 with
                // 30 bytes per row and wBytes 30 gives 1000 + 2 × 30 + 30 = 1090.
                ulong lineOffsetBeginning = this.stripOffsets[lineArrayInd];
                long offsetRelative = (lineToRead - this.stripRows[lineArrayInd]) * this.bytesPerLineCount;
                long byteOffset = (long)lineOffsetBeginning + offsetRelative + wBytes;

                int linesCount = 1;

                // read the whole strip
                if (wBytes == 0 && rightBytes == this.lastLineBytesCount)
                {
                    // Full-width requests read on to the strip end or the rectangle bottom in one
                    // stream, because the row offsets above place rows back to back. Narrower
                    // requests read one row at a time.
                    linesCount = Math.Min(this.stripRows[lineArrayInd + 1] - lineToRead, bottom - lineToRead);
                }

                // The counter value at which this stream's rows are complete. With top 10,
                // lineToRead 10, linesCount 6 and width 100, this is 600.
                long pixelsProceed = (lineToRead + linesCount - top) * width;
                long byteStreamLength = linesCount * wBytesCount * this.segmentBlockReader.GetRequiredItemLength();
                var byteProgress = new TiffStreamBlockReader(this.byteReader, byteOffset, byteStreamLength);

                do
                {
                    if (interruptMonitor != null && interruptMonitor.IsInterruptionRequested())
                    {
                        throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }

                    ChunkInfo result = byteProgress.ReadNextBlock();

                    // if current block is unreadable
                    if ((int)result.Kind != 0)
                    {
                        // With a nonzero line weight, the rest of the strip up to the next strip's
                        // first row becomes background. skipUntilLine keeps this in effect for
                        // later rows and calls, and break leaves the block loop before
                        // pixelsProceed is reached. Otherwise the read fails with the strip index
                        // and block offset in the message.
                        if (this.decoderInfo != null && (int)this.decoderInfo.GetLineWeight() != 0)
                        {
                            this.skipUntilLine = this.stripRows[lineArrayInd + 1];
                            int toAdd = width * (this.skipUntilLine - top);
                            this.FillArray(pixels, pixelCount, toAdd, ref counter);
                            break;
                        }

                        throw new TiffImageException(ResourceStrings2.GetString(-923658002) + lineArrayInd.ToString() + ResourceStrings2.GetString(-923663304) + result.Offset);
                    }

                    // Decodes the block payload into pixels and advances counter; blocks are read
                    // until counter reaches pixelsProceed.
                    this.segmentBlockReader.ReadInto(result.Payload, result.PayloadLength, pixels, pixelCount, ref counter);
                }
                while (counter < pixelsProceed);

                lineToRead += linesCount;
            }
        }

        return pixels;
    }

    /// <summary>
    /// Decodes pixels of image encoded with YCbCr color type.
    /// </summary>
    /// <param name="locationDiapason">The location diapason.</param>
    /// <returns>The counted pixels array.</returns>
    private object DecodeImageSegmentYCbCr(Rectangle locationDiapason)
    {
        // Only int pixel arrays are produced on this path, so a reader using long pixels throws
        // NotImplementedException.
        if (this.CarryOutPartialAccess)
        {
            throw new NotImplementedException(ResourceStrings2.GetString(-923662625));
        }

        int width = locationDiapason.Width;
        int left = locationDiapason.Left;
        int height = locationDiapason.Height;
        int right = locationDiapason.Right;
        int top = locationDiapason.Top;
        int bottom = locationDiapason.Bottom;

        int pixelCount = width * height;

        int bytesPerPixel = this.GetLayerSettings().BytesPerPixel;
        int horizontalSubsampling = this.GetLayerSettings().YCbCrSubsampling[0];
        int verticalSubsampling = this.GetLayerSettings().YCbCrSubsampling[1];
        // Subsampling blocks per image row, rounded up: width 10 with horizontal factor 2 gives 5.
        // The first and last block columns cover the rectangle's columns, and Math.Max keeps the
        // last column at or after the first when the width is zero. With left 3, right 8 and
        // factor 2, the columns run from 1 to 3.
        int blocksPerRow = ((int)this.GetLayerSettings().ImageWidth + horizontalSubsampling - 1) / horizontalSubsampling;
        int firstBlockColumn = left / horizontalSubsampling;
        int lastBlockColumn = Math.Max(left, right - 1) / horizontalSubsampling;

        long predictedSize;
        if (this.CarryOutPartialAccess)
        {
            predictedSize = pixelCount * sizeof(long);
        }
        else
        {
            predictedSize = pixelCount * sizeof(int);
            ILongConverter carryOverConverter = this.regionFiller as ILongConverter;
            if (carryOverConverter != null)
            {
                predictedSize += carryOverConverter.GetCarryOverSize(pixelCount);
            }
        }

        this.frame.CheckMemoryLimit(predictedSize);

        int counter = 0;
        object pixels;
        if (this.CarryOutPartialAccess)
        {
            pixels = new long[pixelCount];
        }
        else
        {
            pixels = new int[pixelCount];
        }

        // The pending-pixel flush and the column byte range work the same way as in
        // DecodeImageSegmentCommon.
        if (this.currentLine == top)
        {
            this.segmentBlockReader.WriteFrom(pixels, pixelCount, ref counter);
        }

        if (counter < pixelCount)
        {
            int wBytes = this.pixelBitsCount * (left + counter) / 8;
            int rightBytes = (this.pixelBitsCount * right - 1) / 8;
            int wBytesCount = rightBytes - wBytes + 1;

            int lineArrayInd = 0;
            if (top > 0)
            {
                lineArrayInd = this.stripRows.FindNearestIndex(top);
            }

            int lineToRead = top;
            while (counter < pixelCount && lineToRead < bottom)
            {
                if (lineToRead == this.stripRows[lineArrayInd + 1] && this.rightBoundOfRequestedArea == right)
                {
                    lineArrayInd++;
                }

                if (lineToRead < this.skipUntilLine)
                {
                    int counterIncrement = width * (this.skipUntilLine - top);
                    this.FillArray(pixels, pixelCount, counterIncrement, ref counter);
                    lineToRead = counter / width + top;
                    continue;
                }

                if (left == this.leftBoundOfRequestedArea)
                {
                    this.segmentBlockReader.SetSize(left, lineToRead);
                }

                int blockRow = lineToRead / verticalSubsampling;
                ulong lineOffsetBeginning = this.stripOffsets[lineArrayInd];

                // Without a full-width request, reading stops at the end of the current block row
                // or at the bottom, whichever comes first; Math.Max handles a zero-height
                // rectangle. With top 5, bottom 20, lineToRead 5 and vertical factor 2, block row
                // 2 ends at row 6, so min(15, 1) gives 1 line.
                int linesCount = Math.Min(Math.Max(top, bottom - 1) + 1 - lineToRead, (blockRow + 1) * verticalSubsampling - lineToRead);
                bool wholeStrip = false;

                // read the whole strip
                if (wBytes == 0 && rightBytes == this.lastLineBytesCount)
                {
                    // Full-width requests read to the strip end or the bottom and set wholeStrip,
                    // so the decoded bytes can be passed on without copying.
                    linesCount = Math.Min(this.stripRows[lineArrayInd + 1] - lineToRead, bottom - lineToRead);
                    wholeStrip = true;
                }

                int lastBlockRow = (lineToRead + linesCount - 1) / verticalSubsampling;
                int tileWidth = (lastBlockColumn - firstBlockColumn + 1) * horizontalSubsampling;
                int tileHeight = (lastBlockRow - blockRow + 1) * verticalSubsampling;
                IByteTransformer transformer = TiffTileLayout.CreateDecoder(this.frame.GetDirectory(), tileWidth, tileHeight, this.GetData());
                int blockSize = transformer.GetBlockSize();

                // Adds the blocks that come before the tile's first block, counted from image row
                // zero and multiplied by blockSize, to the strip offset. It then subtracts the
                // strip's first row times bytesPerLineCount.
                long byteOffset = (long)lineOffsetBeginning + (blockRow * blocksPerRow + firstBlockColumn) * blockSize - this.stripRows[lineArrayInd] * this.bytesPerLineCount;
                long byteStreamLength = tileWidth * tileHeight * blockSize;
                long pixelsProceed = (lineToRead + linesCount - top) * width;
                long wholeStripBytes = linesCount * wBytesCount;
                var byteProgress = new TiffStreamBlockReader(this.byteReader, byteOffset, byteStreamLength);

                do
                {
                    ChunkInfo result = byteProgress.ReadNextBlock();

                    // if current block is unreadable
                    if ((int)result.Kind != 0)
                    {
                        if (this.decoderInfo != null && (int)this.decoderInfo.GetLineWeight() != 0)
                        {
                            this.skipUntilLine = this.stripRows[lineArrayInd + 1];
                            int toAdd = width * (this.skipUntilLine - top);
                            this.FillArray(pixels, pixelCount, toAdd, ref counter);
                            break;
                        }

                        throw new TiffImageException(ResourceStrings2.GetString(-923658002) + lineArrayInd.ToString() + ResourceStrings2.GetString(-923663304) + result.Offset);
                    }

                    IList<byte> decoded = transformer.Transform(result.Payload);
                    // Decoded bytes go straight to the block reader only for a full-width read
                    // whose length equals linesCount × wBytesCount. Otherwise rows are copied out
                    // of the tile into a new buffer of the row byte length, and a full-width read
                    // that did not match copies only one row.
                    long lineBytes = wholeStrip ? wholeStripBytes : wBytesCount;
                    int rowsToCopy = wholeStrip ? 1 : linesCount;
                    bool useDecoded = wholeStrip && decoded.Count == lineBytes;

                    IList<byte> lineBuffer;
                    if (!useDecoded)
                    {
                        lineBuffer = new byte[lineBytes];
                    }
                    else
                    {
                        lineBuffer = decoded;
                    }

                    if (useDecoded)
                    {
                        this.segmentBlockReader.ReadInto(lineBuffer, lineBuffer.Count, pixels, pixelCount, ref counter);
                    }
                    else
                    {
                        for (int row = 0; row < rowsToCopy; row++)
                        {
                            // Offset of the rectangle's left column within the current tile row.
                            // With lineToRead 7, row 0, blockRow 3 and factor 2, the tile row is
                            // 1. With left 3 and a tile starting at column 2, the column is 1. At
                            // 3 bytes per pixel and tileWidth 6, the offset is (1 × 6 + 1) × 3 =
                            // 21.
                            long sourceOffset = ((lineToRead + row - blockRow * verticalSubsampling) * tileWidth + left - firstBlockColumn * horizontalSubsampling) * bytesPerPixel;
                            MemoryUtility.CopyList<byte>(decoded, (int)sourceOffset, lineBuffer, 0L, lineBuffer.Count);
                            this.segmentBlockReader.ReadInto(lineBuffer, lineBuffer.Count, pixels, pixelCount, ref counter);
                        }
                    }
                }
                while (counter < pixelsProceed);

                lineToRead += linesCount;
            }
        }

        return pixels;
    }

    #endregion
}
