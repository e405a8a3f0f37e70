/// <summary>
/// Reads the raw bytes of a rectangular area from a strip-organized TIFF image and feeds them to a
/// pixel loader, also copying them into the returned buffer. ReadRawTile chooses between plain
/// strip reading and a block-decoding path for YCbCr data that is not JPEG-compressed. Both paths
/// find the strip holding each row through the strip index, read bytes through a buffer reader, and
/// pass them to the pixel loader until the area's pixel count is reached. Two fields carry over
/// between calls: previousTop lets a repeated top row resume from the pixel loader's offset, and
/// skipBeforeRow makes later rows jump past a strip that failed in data recovery mode.
/// </summary>
internal sealed class TiffStripLoader : TiffRawDataLoaderBase
{
    readonly TiffTileLoader2 loader;
    readonly Aspose.PSD.Rectangle region;
    readonly uint[] stripOffsets;
    readonly StripIndex stripIndex;
    /// <summary>
    /// Bytes in one full image row, rounded up to whole bytes; at 1 bit per pixel and width 10 this
    /// is (10 + 7) / 8 = 2.
    /// </summary>
    readonly int rowStride;
    readonly int bitsPerPixel;
    /// <summary>
    /// Index of the byte holding a row's last pixel; with the same numbers (10 - 1) / 8 = 1. An
    /// area that starts at byte 0 and ends here spans whole rows, so several rows can be read in
    /// one pass.
    /// </summary>
    readonly int lastByteInRow;
    readonly IStateMachine2 pixelLoader;
    /// <summary>
    /// Rows above this value are skipped without reading. It is set to the next strip's first row
    /// when a strip fails in recovery mode, and it persists across calls.
    /// </summary>
    int skipBeforeRow;
    int previousTop;

    public TiffStripLoader(
        TiffTileLoader2 loader,
        Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader,
        Aspose.PSD.RawDataSettings settings,
        Aspose.PSD.IPartialRawDataLoader partialLoader,
        Aspose.PSD.Rectangle bounds)
        : base(reader, settings, partialLoader, loader)
    {
        this.loader = loader;
        region = bounds;
        stripOffsets = loader.GetOptions().GetTagValues(Aspose.PSD.FileFormats.Tiff.Enums.TiffTags.StripOffsets);
        // Indexing by strip number gives that strip's first image row, and strip + 1 gives the row
        // where the next strip begins.
        stripIndex = new StripIndex(loader.GetRowsPerStrip(), stripOffsets.Length, loader.GetHeight());
        pixelLoader = loader.CreatePixelLoader(TargetSettings, this.GetTiffData(), bounds);
        bitsPerPixel = this.GetTiffData().BitsPerPixel;
        rowStride = (bitsPerPixel * loader.GetWidth() + 7) / 8;
        lastByteInRow = (bitsPerPixel * loader.GetWidth() - 1) / 8;
    }

    protected override byte[] ReadRawTile(Aspose.PSD.Rectangle rect)
    {
        int top = rect.Top;
        byte[] data;
        // Only YCbCr data without JPEG or OJPEG compression takes the subsampled block path;
        // JPEG-compressed YCbCr goes through ReadStrips.
        if (this.GetTiffData().Photometric == Aspose.PSD.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr
            && loader.GetCompression() != Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Jpeg
            && loader.GetCompression() != Aspose.PSD.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg)
        {
            data = ReadSubsampledStrips(rect);
        }
        else
        {
            data = ReadStrips(rect);
        }

        // Recorded so that a later call with the same top row lets the pixel loader skip pixels it
        // already holds.
        previousTop = top;
        return data;
    }

    byte[] ReadStrips(Aspose.PSD.Rectangle rect)
    {
        int row, strip, top, loaded;
        int width = rect.Width;
        int height = rect.Height;
        int left, written, startByte, right, bottom;
        byte[] buffer;
        int total;
        int rowCount;
        Aspose.PSD.Multithreading.InterruptMonitor monitor;
        int endByte;
        left = rect.Left;
        right = rect.Right;
        top = rect.Top;
        bottom = rect.Bottom;
        total = width * height;
        loaded = 0;
        buffer = CreateBuffer(rect);
        written = 0;
        // ApplyOffset may raise loaded by pixels already delivered for this top row, so reading
        // resumes after them.
        if (previousTop == top)
        {
            pixelLoader.ApplyOffset(total, ref loaded);
        }

        monitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        if (loaded < total)
        {
            // Including loaded makes a resumed read start past pixels already delivered. At 24
            // bits per pixel, left 2 and loaded 0, startByte is 6; with right 5, endByte is (120 -
            // 1) / 8 = 14, giving 9 bytes per row.
            startByte = bitsPerPixel * (left + loaded) / 8;
            endByte = (bitsPerPixel * right - 1) / 8;
            var rowBytes = endByte - startByte + 1;
            strip = 0;
            if (top > 0)
            {
                strip = stripIndex.FindStrip(top);
            }

            row = top;
            while (loaded < total && row < bottom)
            {
                long stripOffset, rowOffset, position, target, length;
                TiffBufferReader reader;
                int nextStripRow;
                // Rows are read in increasing order, so the next strip begins exactly when row
                // reaches its first row.
                if (row == stripIndex[strip + 1])
                {
                    strip++;
                }

                // Skipped rows count as loaded, so the target and total checks still advance past
                // the failed strip.
                if (row < skipBeforeRow)
                {
                    row = System.Math.Min(skipBeforeRow, bottom);
                    loaded = (row - top) * width;
                    continue;
                }

                if (left == region.Left)
                {
                    pixelLoader.ApplyRange(left, row);
                }

                stripOffset = stripOffsets[strip];
                // Byte position is the strip's file offset, plus whole rows already passed inside
                // the strip, plus the area's first byte in the row.
                rowOffset = (row - stripIndex[strip]) * rowStride;
                position = stripOffset + rowOffset + startByte;
                rowCount = 1;
                // Only full-width rows are contiguous in the file, so only then can rows up to the
                // end of the strip or area be read at once; otherwise each row is read on its own.
                if (startByte == 0 && endByte == lastByteInRow)
                {
                    rowCount = System.Math.Min(stripIndex[strip + 1] - row, bottom - row);
                }

                // Pixel count to reach after these rows; with top 10, row 12, three rows and width
                // 100, this is 500.
                target = (row + rowCount - top) * width;
                length = rowCount * rowBytes * pixelLoader.GetLevel();
                reader = new TiffBufferReader(StreamReader, position, length);
                // Chunks are read until the pixel loader reports the target reached. Each chunk
                // goes to the pixel loader and is appended to the output buffer at the running
                // write position.
                do
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
                    }

                    var entry = reader.Read();
                    if (entry.Source != DecodeStatus.Success)
                    {
                        // A closed stream ends this row group without an error, and the outer loop
                        // moves on.
                        if (entry.Source == DecodeStatus.FileClosed)
                        {
                            break;
                        }

                        // In recovery mode, the rest of this strip is skipped on this call and on
                        // later calls by moving skipBeforeRow to the next strip's start.
                        if (LoadOptions != null && LoadOptions.DataRecoveryMode != Aspose.PSD.DataRecoveryMode.Disabled)
                        {
                            nextStripRow = stripIndex[strip + 1];
                            skipBeforeRow = nextStripRow;
                            break;
                        }

                        throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(
                            StringTable.DecodeString(2109496631) + strip + StringTable.DecodeString(2109495491) + entry.Label);
                    }

                    pixelLoader.ApplyBuffer(entry.Data, entry.Count, total, ref loaded);
                    System.Buffer.BlockCopy(entry.Data, 0, buffer, written, entry.Count);
                    written += entry.Count;
                } while (loaded < target);

                row += rowCount;
            }
        }

        return buffer;
    }

    byte[] ReadSubsampledStrips(Aspose.PSD.Rectangle rect)
    {
        int row, strip, top, left, written, rowCount;
        System.Collections.Generic.IList<byte> rowData;
        int total, loaded, subX, subY;
        int width = rect.Width;
        int right, firstBlock;
        byte[] buffer;
        int blockWidth;
        long chunkLength;
        int copyLength;
        int height = rect.Height;
        System.Collections.Generic.IList<byte> decoded;
        int blockRow;
        bool wholeStrip;
        int line;
        left = rect.Left;
        right = rect.Right;
        top = rect.Top;
        int bottom = rect.Bottom;
        total = width * height;
        loaded = 0;
        subX = this.GetTiffData().Subsampling[0];
        subY = this.GetTiffData().Subsampling[1];
        Aspose.PSD.Multithreading.InterruptMonitor monitor;
        int startByte, endByte, rowBytes, blockHeight;
        IByteFilter encoder;
        int blockSize;
        bool direct;
        int count;
        // Number of subsampled blocks across the image, rounded up; width 10 with subX 2 gives 5.
        var blocksPerRow = ((int)this.GetTiffData().Width + subX - 1) / subX;
        firstBlock = left / subX;
        // Max keeps lastBlock at or after firstBlock when the area is empty. For left 3, right 7
        // and subX 2, blocks 1 through 3 cover the area.
        var lastBlock = System.Math.Max(left, right - 1) / subX;
        buffer = CreateBuffer(rect);
        written = 0;
        if (previousTop == top)
        {
            pixelLoader.ApplyOffset(total, ref loaded);
        }

        monitor = Aspose.PSD.Multithreading.InterruptMonitor.ThreadLocalInstance;
        if (loaded < total)
        {
            startByte = bitsPerPixel * (left + loaded) / 8;
            endByte = (bitsPerPixel * right - 1) / 8;
            rowBytes = endByte - startByte + 1;
            strip = 0;
            if (top > 0)
            {
                strip = stripIndex.FindStrip(top);
            }

            row = top;
            while (loaded < total && row < bottom)
            {
                long stripOffset;
                int lastBlockRow;
                long position, length, target, stripBytes;
                TiffBufferReader reader;
                int nextStripRow, lineCount;
                long sourceOffset;
                if (row == stripIndex[strip + 1])
                {
                    strip++;
                }

                if (row < skipBeforeRow)
                {
                    row = System.Math.Min(skipBeforeRow, bottom);
                    loaded = (row - top) * width;
                    continue;
                }

                if (left == region.Left)
                {
                    pixelLoader.ApplyRange(left, row);
                }

                blockRow = row / subY;
                stripOffset = stripOffsets[strip];
                _ = stripIndex[strip];
                // By default, reading stops at the end of the current block row or at the area's
                // last row. With subY 2, row 5 and bottom 10, block row 2 ends at row 6, so one
                // row is read.
                rowCount = System.Math.Min(System.Math.Max(top, bottom - 1) + 1 - row, (blockRow + 1) * subY - row);
                wholeStrip = false;
                // Full-width areas instead read up to the end of the strip or the area, and the
                // decoded bytes are taken as one chunk.
                if (startByte == 0 && endByte == lastByteInRow)
                {
                    rowCount = System.Math.Min(stripIndex[strip + 1] - row, bottom - row);
                    wholeStrip = true;
                }

                lastBlockRow = (row + rowCount - 1) / subY;
                // Decoded area size in pixels, padded out to whole blocks; blocks 1 through 3 with
                // subX 2 give a width of 6.
                blockWidth = (lastBlock - firstBlock + 1) * subX;
                blockHeight = (lastBlockRow - blockRow + 1) * subY;
                // The encoder is sized to the block area, and its block size sets both the file
                // offset and the read length.
                encoder = YCbCrSubsampledImage.CreateEncoder(loader.GetOptions(), blockWidth, blockHeight, Options());
                blockSize = encoder.GetBlockSize();
                position = stripOffset + (blockRow * blocksPerRow + firstBlock) * blockSize - stripIndex[strip] * rowStride;
                length = blockWidth * blockHeight * blockSize;
                target = (row + rowCount - top) * width;
                stripBytes = rowCount * rowBytes;
                reader = new TiffBufferReader(StreamReader, position, length);
                do
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new Aspose.PSD.CoreExceptions.OperationInterruptedException(StringTable.DecodeString(2109497000));
                    }

                    var entry = reader.Read();
                    if (entry.Source != DecodeStatus.Success)
                    {
                        if (entry.Source == DecodeStatus.FileClosed)
                        {
                            break;
                        }

                        if (LoadOptions != null && LoadOptions.DataRecoveryMode != Aspose.PSD.DataRecoveryMode.Disabled)
                        {
                            nextStripRow = stripIndex[strip + 1];
                            skipBeforeRow = nextStripRow;
                            break;
                        }

                        throw new Aspose.PSD.CoreExceptions.ImageFormats.TiffImageException(
                            StringTable.DecodeString(2109496631) + strip + StringTable.DecodeString(2109495491) + entry.Label);
                    }

                    decoded = encoder.Filter(entry.Data);
                    chunkLength = wholeStrip ? stripBytes : rowBytes;
                    lineCount = wholeStrip ? 1 : rowCount;
                    // Decoded output whose length matches the whole-strip byte count exactly is
                    // used as is. Otherwise each row's bytes are copied out of the decoded block
                    // area into a scratch array, which is reused for every line.
                    direct = wholeStrip && decoded.Count == chunkLength;
                    rowData = direct ? decoded : new byte[chunkLength];
                    if (direct)
                    {
                        count = decoded.Count;
                        pixelLoader.ApplyBuffer(rowData, rowData.Count, total, ref loaded);
                        ArrayHelper2.Copy(decoded, 0, buffer, written, count);
                        written += count;
                    }
                    else
                    {
                        for (line = 0; line < lineCount; line++)
                        {
                            // Offset of this row's first pixel inside the decoded block area. For
                            // row 5 with block row 2 and subY 2, blockWidth 6, left 3, firstBlock
                            // 1, subX 2 and 3 bytes per pixel, this is (1 * 6 + 1) * 3 = 21.
                            sourceOffset = ((row + line - blockRow * subY) * blockWidth + left - firstBlock * subX) * this.GetTiffData().BytesPerPixel;
                            copyLength = (int)chunkLength;
                            ArrayHelper2.Copy(decoded, (int)sourceOffset, rowData, 0, copyLength);
                            pixelLoader.ApplyBuffer(rowData, rowData.Count, total, ref loaded);
                            ArrayHelper2.Copy(rowData, 0, buffer, written, copyLength);
                            written += copyLength;
                        }
                    }
                } while (loaded < target);

                row += rowCount;
            }
        }

        return buffer;
    }
}
