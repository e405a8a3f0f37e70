/*
 * Decodes a rectangular region of TIFF raw data into a newly allocated byte array. ReadSourceBytes
 * loops until a linear pixel position reaches the region's pixel count, decoding blocks into a
 * shared buffer through the directory and copying their rows into the result at the region's
 * place. The glyphRun field persists between calls, advances that position, and is rebuilt from
 * the directory when its count equals currentRow or the aeny flag is set. A thread-local interrupt
 * monitor is checked on each pass so a long decode can be cancelled.
 */
using System;
using SelneNo;
using SelneNo.Sources;

internal sealed class TiffRegionDecoder : TiffRawTileReader<TiffLoaderBase>
{
    private IGlyphRun glyphRun;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRegionDecoder"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    /// <param name="rawDataSettings">Raw data settings.</param>
    /// <param name="partialRawDataLoader">The partial raw data loader.</param>
    /// <param name="boundsRectangle">The bounds rectangle.</param>
    public TiffRegionDecoder(TiffLoaderBase loader, SelneNo.FileFormats.Tiff
        .FileManagement.TiffStreamReader reader, Aspose.
        Imaging.RawDataSettings rawDataSettings, SelneNo.
        IPartialRawDataLoader partialRawDataLoader, Rectangle boundsRectangle) : base
        (reader, rawDataSettings, partialRawDataLoader, loader, boundsRectangle)
    {
    }

    protected override byte[] ReadSourceBytes(Rectangle
        area)
    {
        int pixelCount;
        byte[] buffer;
        Flags3 flags;
        int length;
        // Selects between splitting each decoded block into chunks and copying the decoded buffer
        // directly.
        bool requiresConversion = RequiresConversion();
        byte[] result = AllocateBuffer(
            area);
        // The loop's end condition; a 100 by 20 area gives 2000.
        pixelCount = area.Width * area.Height;
        int position = 0;
        // A glyph run kept from an earlier read first moves the position forward for this area.
        if (glyphRun != null)
        {
            glyphRun.GetGlyph(pixelCount, ref position);
        }

        buffer = GetBuffer();
        // The buffer holds whole rows: 4096 bytes with rowBytes 512 gives 8, the initial height of
        // sourceRect.
        int bufferRows = buffer.Length /
            rowBytes;
        var bufferCalculator = new LineSizeCalculator(buffer);
        var sourceRect = new Rectangle(
            0, 0, directory.dqib, bufferRows);
        var monitor = SelneNo.Multithreading.InterruptMonitor.ThreadLocalInstance;

        while (position < pixelCount)
        {
            if (monitor != null && monitor.IsInterrupted)
            {
                throw new
                    SelneNo.CoreExceptions.
                    OperationInterruptedException(
                    StringTable.GetString(1523010674));
            }

            if (glyphRun != null)
            {
                glyphRun.GetGlyph(pixelCount, ref position);
            }

            // Maps the linear position to an absolute row: with width 100 and top 40, position 250
            // gives row 42.
            int row = position / area.Width +
                area.Top;
            // Rows above recoveryRow are not decoded; they only set aeny so the glyph run is
            // rebuilt once a later row is reached.
            if (row < recoveryRow)
            {
                aeny = true;
            }
            else if (position < pixelCount)
            {
                if (glyphRun == null || glyphRun.
                    GetGlyphCount() == currentRow || aeny)
                {
                    int startRow = decoder.ajeb(
                        row);
                    sourceRect.Y = startRow;
                    directory.WritePixels(decoder);
                    // Clamps to the rows left in the directory: dqic 100, startRow 96 and aent 8
                    // give 4, so currentRow becomes 4 times rowBytes.
                    int rowCount = System.Math
                        .Min(directory.dqic - startRow, aent);
                    currentRow = rowCount * rowBytes;
                    glyphRun = directory
                        .czwk(bcax,
                        GetFrameInfo(), bounds);
                    glyphRun.SetStart(startRow);
                    aeny = false;
                }

                int maxLength = GetMaxReadLength(glyphRun
                    .GetGlyphCount());
                flags = directory.DecodeBlock(buffer, maxLength);
                // Level is taken as the number of decoded bytes in the buffer.
                length = flags.Level;

                if (requiresConversion)
                {
                    // When conversion is needed but the flags are not set, nothing is copied on
                    // this pass.
                    if (flags.IsSet)
                    {
                        System.Collections
                            .Generic.IEnumerable
                            <byte[]> chunks = GetDecoder()
                            .avjw(buffer, 0, length);

                        // Loaded with each chunk in turn, so the copy reads that chunk's rows and
                        // sourceRect's height follows the chunk's row count.
                        var chunkCalculator = new LineSizeCalculator(buffer);
                        foreach (var chunk in chunks)
                        {
                            glyphRun.ReadGlyphs(chunk, chunk
                                .Length, pixelCount, ref position);
                            chunkCalculator.OcPeq0AbuRTbU2QYn4EoWYwH34srP(chunk);
                            sourceRect.Height = chunk.
                                Length / rowBytes;
                            ArrayHelper2.CopyRegionToStream(chunkCalculator,
                                sourceRect, result, area, (long)
                                GetFrameInfo().chnn);
                            // Moving Y down by each height stacks successive chunks in source
                            // order.
                            sourceRect.Y += sourceRect.Height;
                        }
                    }
                }
                else
                {
                    // A zero-length decode copies nothing, yet the error handling below still runs
                    // for this row.
                    if (length > 0)
                    {
                        glyphRun.ReadGlyphs(buffer, length, pixelCount,
                            ref position);
                        sourceRect.Height = length /
                            rowBytes;
                        ArrayHelper2.CopyRegionToStream(bufferCalculator, sourceRect, result, area,
                            (long)GetFrameInfo()
                            .chnn);
                        sourceRect.Y += sourceRect.Height;
                    }
                }

                // Passes whether the block failed, meaning the flags are not set, together with
                // the current row and the flags' label.
                HandleDecodeError(!flags.IsSet, row, flags.
                    Label);
            }
        }

        return result;
    }
}
