/*
 * Reads a rectangle of a TIFF frame into one flat pixel array: int per pixel normally, long per
 * pixel when NeedsFlip reports high bit depth. ReadRectangle first drains rows already decoded by
 * the ScanlineReader kept from an earlier call. It then alternates between filling rows above
 * recoveryRow with a background color and decoding further blocks from the directory. When needed,
 * it rebuilds the reader using the color map tables built once in the constructor. The finished
 * array, the callback and the optional ICC row processor are passed to ProcessPixels. State shared
 * across calls includes decodedDataQueue, currentRow and the aeny flag.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
/// Loads 32-bit ARGB pixels of a TIFF strip.
/// </summary>
internal sealed class TiffArgb32TileLoader : TiffRasterReader<TiffLoaderBase>
{
    /// <summary>
    /// The pixel loader.
    /// </summary>
    private readonly IPartialArgb32PixelLoader loadingImageCallback;

    /// <summary>
    /// Color map tables.
    /// </summary>
    private readonly int[][] tables;

    /// <summary>
    /// iccTransformParameters
    /// </summary>
    private readonly IRegionReader iccTransformParameters;

    /// <summary>
    /// The decodedDataQueue
    /// </summary>
    private ScanlineReader decodedDataQueue;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffArgb32TileLoader" /> class. </summary>
    /// <param name="stripItemsInfo">Information about block.</param>
    /// <param name="stream">The stream reader.</param>
    /// <param name="loader">The callback loader.</param>
    /// <param name="rectangle">rectangle to read</param>
    /// <param name="iccTransformParameters">Memory tracker instance.</param>
    public TiffArgb32TileLoader(TiffLoaderBase stripItemsInfo, TiffStreamReader stream, IPartialArgb32PixelLoader loader, Rectangle rectangle, MemoryTracker iccTransformParameters)
        : base(stripItemsInfo, stream, rectangle, iccTransformParameters)
    {
        this.loadingImageCallback = loader;
        // These tables are built once here and passed to every row reader created in
        // ReadRectangle.
        this.tables = TiffFrameCodec.CreateColorMap(this.GetFrameInfo());

        // enable color profile conversion
        if (this.loadOptions == null || this.loadOptions.UseIccProfileConversion)
        {
            // The row processor is created only when there are no load options or they ask for ICC
            // conversion. Otherwise it stays null, is passed to ProcessPixels as null, and the
            // null-conditional Dispose skips it.
            this.iccTransformParameters = this.CreateRowProcessor(this.GetFrameInfo(), rectangle, this.loadOptions);
        }
    }

    /// <summary>
    /// Gets a value indicating whether [load 16 bit].
    /// </summary>
    protected override bool NeedsFlip()
    {
        // The result selects the wide path: ReadRectangle allocates long[] and GetTotalSize
        // reports 8 bytes per pixel.
        return TiffRasterReader<TiffLoaderBase>.IsHighBitDepth(this.loadingImageCallback, this.directory);
    }

    /// <summary>
    /// Loads raw data.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <exception cref="NotSupportedException">CMYK + SkipTransparentPixels flags is not supported.</exception>
    public override void ReadRectangle(Rectangle rectangle)
    {
        bool is16Bit = this.NeedsFlip();
        bool skipTransparent = this.RequiresConversion();
        if (is16Bit && skipTransparent)
        {
            // unfortunately this combination is not supported.
            throw new NotSupportedException("Not supported case on loading 16 Bit Cmyk image with SkipTransparentPixels flags");
        }

        // One array element per pixel of the rectangle, for example 100 by 20 gives 2000 elements.
        var pixelsCount = rectangle.Width * rectangle.Height;
        Array arr;
        if (is16Bit)
        {
            arr = new long[pixelsCount];
        }
        else
        {
            arr = new int[pixelsCount];
        }

        int pixelOffset = 0;
        // Drains output left in an existing reader from a previous call, advancing pixelOffset by
        // reference. When no reader exists yet, nothing is read and the loop below does all the
        // work.
        this.decodedDataQueue?.agmc(arr, pixelsCount, ref pixelOffset);
        if (pixelOffset < pixelsCount)
        {
            // The fill color is DataBackgroundColor when load options exist, otherwise black. The
            // wide form serves the long[] path.
            int argb32 = this.loadOptions != null ? this.loadOptions.DataBackgroundColor.ToArgb() : Color.Black.ToArgb();
            long longArgb32 = ColorUtils.ArgbToWide(argb32);
            while (pixelOffset < pixelsCount)
            {
                this.decodedDataQueue?.agmc(arr, pixelsCount, ref pixelOffset);
                // Maps the array offset to an image row. For example, Top 10, width 100 and
                // pixelOffset 250 give row 12.
                int curVirutalRow = pixelOffset / rectangle.Width + rectangle.Top;
                if (curVirutalRow < this.recoveryRow)
                {
                    // Counts pixels up to the start of recoveryRow, capped at the end of the
                    // array. With recoveryRow 15, Top 10, width 100 and pixelOffset 250 this is
                    // min(500 - 250, 2000 - 250) = 250, so filling stops at offset 500.
                    int remPixels = Math.Min((this.recoveryRow - rectangle.Top) * rectangle.Width - pixelOffset, pixelsCount - pixelOffset);
                    if (is16Bit)
                    {
                        long[] Array64 = (long[])arr;
                        for (int i = 0; i < remPixels; i++)
                        {
                            Array64[pixelOffset++] = longArgb32;
                        }
                    }
                    else
                    {
                        int[] Array32 = (int[])arr;
                        for (int i = 0; i < remPixels; i++)
                        {
                            Array32[pixelOffset++] = argb32;
                        }
                    }

                    // Marks that background was written, so the next decoding pass rebuilds the
                    // row reader before reading.
                    this.aeny = true;
                }
                else
                {
                    if (pixelOffset < pixelsCount)
                    {
                        // Builds a fresh row reader when none exists, when aglx() equals
                        // currentRow, or right after a background fill; the flag is cleared again
                        // below.
                        if (this.decodedDataQueue == null || this.decodedDataQueue.aglx() == this.currentRow || this.aeny)
                        {
                            var prevDataLength = this.decoder.ajeb(curVirutalRow);
                            this.directory.WritePixels(this.decoder);
                            // Clamps the row count to what remains of the directory height. For
                            // example, Height 100, prevDataLength 96 and aent 8 give 4 rows.
                            int rowsCount = Math.Min(this.directory.Height - prevDataLength, this.aent);
                            // Holds a byte count, rows times rowBytes, which the check above
                            // compares against aglx().
                            this.currentRow = rowsCount * this.rowBytes;
                            this.decodedDataQueue = this.directory.CreateRowReader(this.GetFrameInfo(), this.tables, this.bounds, is16Bit);
                            this.decodedDataQueue.agmf(prevDataLength);
                            this.aeny = false;
                        }

                        byte[] buf = this.GetBuffer();
                        // Each block read is limited by the length derived from the reader's
                        // aglx() value.
                        var integer = this.GetMaxReadLength(this.decodedDataQueue.aglx());
                        var readBufferResult = this.directory.DecodeBlock(buf, integer);
                        int readByteCount = readBufferResult.Level;
                        // With the skip flag, bytes are decoded only when the read result IsSet,
                        // and pixelOffset advances by the count DecodeRowRange returns. Otherwise
                        // any positive byte count goes to pmx, which advances pixelOffset by
                        // reference.
                        if (skipTransparent)
                        {
                            if (readBufferResult.IsSet)
                            {
                                pixelOffset += this.DecodeRowRange(buf, 0, readByteCount, this.decodedDataQueue, arr, pixelOffset);
                            }
                        }
                        else
                        {
                            if (readByteCount > 0)
                            {
                                this.decodedDataQueue.pmx(buf, readByteCount, arr, pixelsCount, ref pixelOffset);
                            }
                        }

                        // Called after every block read, passing true when the result is not set,
                        // together with the current row and the result's Label.
                        this.HandleDecodeError(!readBufferResult.IsSet, curVirutalRow, readBufferResult.Label);
                    }
                }
            }
        }

        // The array may mix decoded pixels and background fill. is16Bit tells ProcessPixels which
        // element type arr holds.
        TiffRasterReader<TiffLoaderBase>.ProcessPixels(arr, rectangle, this.directory, this.loadingImageCallback, is16Bit, this.iccTransformParameters, this.Context());
    }

    /// <summary>
    /// Gets the number of bytes per pixel.
    /// </summary>
    public override ulong GetTotalSize()
    {
        // Matches the element sizes allocated in ReadRectangle: 8 bytes for long, 4 for int.
        return this.NeedsFlip() ? (ulong)8 : (ulong)4;
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        this.iccTransformParameters?.Dispose();
        base.ReleaseManagedResources();
    }
}
