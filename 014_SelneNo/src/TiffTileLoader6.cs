/*
 * Decodes JPEG-compressed TIFF segments into a requested region. Invalidate walks every offset of
 * the raster loader in order and decodes each one as a JPEG whose rows sit below the previous
 * segment's. Only the part that overlaps the rectangle is loaded. OffsetPixelLoader shifts the
 * decoded coordinates back into image space before they reach the shared pixel loader. The
 * progress handler, license property and memory manager are passed to each decode.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageLoadOptions;
using SelneNo.ProgressManagement;

internal sealed class TiffTileLoader6 : MemoryManagedItem, IRegionInvalidator
{
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly TiffStreamReader streamReader;
    private readonly byte[] jpegTables;
    private readonly TiffPhotometrics photometric;
    private readonly TiffRasterLoader rasterLoader;
    public TiffTileLoader6(
      TiffRasterLoader loader,
      TiffStreamReader reader,
      IPartialArgb32PixelLoader pixelLoader,
      byte[] jpegTables)
    {
        this.streamReader = reader;
        this.pixelLoader = pixelLoader;
        this.jpegTables = jpegTables;
        this.photometric = loader.Options.Photometric;
        this.rasterLoader = loader;
    }

    /// <summary>
    /// Segments are treated as strips stacked from row 0 and starting at column 0, and rowOffset
    /// holds the top row of the current one. E.g. with 16-row segments and a rectangle covering Y
    /// 20 to 29, segment 0 (rows 0 to 15) is skipped; segment 1 starts at row 16, so its local rows
    /// 4 to 13 are loaded and shifted back to 20 to 29.
    /// </summary>
    public void Invalidate(Rectangle rectangle)
    {
        int rowOffset = 0;
        IProgressSource2 progressSource = this.rasterLoader.GetLoadOptions();
        ProgressHandlerWrapper2 progress = ProgressHandlerWrapper2.Create(this.rasterLoader.Offsets.Length, progressSource);
        for (int index = 0; index < this.rasterLoader.Offsets.Length; ++index)
        {
            var offset = (long)this.rasterLoader.Offsets[index];
            var jpegLoadOptions = new JpegLoadOptions();
            jpegLoadOptions.SetColorMode(BitMasks.ToJpegColorMode(this.photometric));
            // MinIsWhite photometry asks the decoder for reversed values.
            bool isReversed = this.photometric == TiffPhotometrics.MinIsWhite;
            if (this.jpegTables != null)
            {
                // Each table reader gets its own stream over the same bytes, so both parse from
                // the start of the shared tables.
                using var tablesStream = new BigEndianStreamWriter(new MemoryStream(this.jpegTables), true);
                using var quantizationStream = new BigEndianStreamWriter(new MemoryStream(this.jpegTables), true);
                var huffmanTables = JpegTileDecoder.ReadHuffmanTables(tablesStream);
                var quantizationTables = JpegTileDecoder.ReadQuantizationTables(quantizationStream);
                jpegLoadOptions.SetQuantizationTables(huffmanTables);
                jpegLoadOptions.SetHuffmanTables(quantizationTables);
            }
            // One progress event is raised per segment, before that segment is decoded.
            ProgressTracker.TryRaiseProgressEvent(progress, EventType.RelativeProgress);
            using var container = this.streamReader.ToStreamContainer(offset);
            // The container's SyncRoot lock is held for the whole decode of the segment.
            lock (container.SyncRoot)
            {
                jpegLoadOptions.VentureLicense = this.rasterLoader.GetLoadOptions()?.VentureLicense;
                if (progressSource != null)
                    jpegLoadOptions.ProgressEventHandler = progressSource.ProgressEventHandler;
                // Every segment is parsed even when it misses the rectangle, because its height is
                // needed to advance rowOffset.
                JpegDecodeContext jpegImage = JpegImageLoader.ReadJpegStructure(container, jpegLoadOptions, this.MemoryMgr, isReversed);
                try
                {
                    // Lossless JPEG combined with a separate planar configuration is rejected with
                    // NotSupportedException.
                    if (jpegImage.GetLoader().CompressionMode == JpegCompressionMode.Lossless && this.rasterLoader.Options.PlanarConfiguration == TiffPlanarConfigs.Separate)
                        throw new NotSupportedException(StringDecoder.DecodeString(312639558));
                    var offsetLoader = new TiffTileLoader6.OffsetPixelLoader(new Point(0, rowOffset), this.pixelLoader);
                    var area = new Rectangle(0, rowOffset, jpegImage.GetWidth(), jpegImage.GetHeight());
                    if (area.IntersectsWith(rectangle))
                    {
                        var intersectedArea = Rectangle.Intersect(area, rectangle);
                        // The overlap is converted to segment-local rows by subtracting rowOffset.
                        // X needs no change because every segment starts at column 0.
                        var part = new Rectangle(intersectedArea.X, intersectedArea.Location.Y - rowOffset, intersectedArea.Width, intersectedArea.Height);
                        jpegImage.GetLoader().LoadPartialArgb32Pixels(part, offsetLoader);
                    }
                }
                finally
                {
                    // Thumbnails created during parsing are disposed whether or not loading
                    // succeeded.
                    if (jpegImage.GetExifData()?.Thumbnail != null)
                        jpegImage.GetExifData().Thumbnail.Dispose();
                    if (jpegImage.GetJfifData()?.Thumbnail != null)
                        jpegImage.GetJfifData().Thumbnail.Dispose();
                }
                rowOffset += jpegImage.GetHeight();
            }
        }
    }

    /// <summary>
    /// Wraps the caller's loader and adds a fixed offset to every rectangle and point it receives,
    /// turning segment coordinates into image coordinates.
    /// </summary>
    private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
    {
        private readonly Point offset;
        private readonly IPartialArgb32PixelLoader innerLoader;
        public OffsetPixelLoader(Point offset, IPartialArgb32PixelLoader innerLoader)
        {
            this.offset = offset;
            this.innerLoader = innerLoader;
        }

        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            pixelsRectangle.Offset(this.offset);
            start.Offset(this.offset);
            end.Offset(this.offset);
            this.innerLoader.Process(pixelsRectangle, pixels, start, end);
        }
    }
}
