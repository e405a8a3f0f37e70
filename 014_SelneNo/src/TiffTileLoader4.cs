/*
 * Loads a region of a TIFF whose image data is a series of JPEG streams at the offsets in
 * imageData, stacked one under another from x 0. Invalidate visits every offset in order. It reads
 * each stream with JPEG options built from the photometric setting, the shared JPEG tables and the
 * load options. It then asks the decoder only for the part that overlaps the requested rectangle.
 * TileOffsetLoader shifts the decoder's stream-local coordinates back into image coordinates
 * before the caller's raw-data loader sees them.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageLoadOptions;
using SelneNo.ProgressManagement;
using System;
using System.IO;
using Point = SelneNo.Point;
using Rectangle = SelneNo.Rectangle;

internal sealed class TiffTileLoader4 : IRegionInvalidator, IPixelSource
{
    public TiffTileLoader4(TiffRasterLoader imageData, TiffStreamReader reader, byte[] jpegTables, RawDataSettings dataSettings, IPartialRawDataLoader dataLoader, BufferPool2 memMgr)
    {
        this.imageData = imageData;
        this.reader = reader;
        this.jpegTables = jpegTables;
        this.dataSettings = dataSettings;
        this.dataLoader = dataLoader;
        this.memMgr = memMgr;
        // Read once and used to set the JPEG color mode of every stream.
        this.photometric = imageData.Options.Photometric;
    }

    public BufferPool2 MemoryMgr
    {
        get
        {
            return this.memMgr;
        }

        set
        {
        }
    }

    public void Invalidate(Rectangle rect)
    {
        // Top row of the current stream in image coordinates; it grows by each decoded height, so
        // streams of 16 rows start at 0, 16, 32 and so on.
        int unitOffset = 0;
        {
            IProgressSource2 container = imageData.GetLoadOptions();
            ProgressHandlerWrapper2 bar = ProgressHandlerWrapper2.Create(imageData.Offsets.Length, container);
            for (int i = 0; i < imageData.Offsets.Length; ++i)
            {
                long offset = imageData.Offsets[i];

                JpegLoadOptions ops = new JpegLoadOptions();
                ops.SetColorMode(BitMasks.arsp(this.photometric));
                if (this.jpegTables != null)
                {
                    // Each reader starts at the beginning of the shared table bytes, and both are
                    // parsed again for every stream.
                    using (var jpegTablesStream = new BigEndianStreamWriter(new MemoryStream(this.jpegTables), true))
                    using (var duplicateJpegTablesStream = new BigEndianStreamWriter(new MemoryStream(this.jpegTables), true))
                    {
                        HuffmanTable[] dqt = JpegTileDecoder.ReadHuffmanTables(jpegTablesStream);
                        JpegQuantTable[] dht = JpegTileDecoder.ReadQuantizationTables(duplicateJpegTablesStream);

                        ops.SetQuantizationTables(dqt);
                        ops.SetHuffmanTables(dht);
                    }
                }

                // notify that we go to the next image frame
                ProgressTracker.TryRaiseProgressEvent(bar, EventType.RelativeProgress);

                // read data
                using (var imageDataStream = reader.ToStreamContainer(offset))
                {
                    // Threads that lock the same SyncRoot wait until this stream's decode
                    // finishes.
                    lock (imageDataStream.SyncRoot)
                    {
                        // load
                        object license = null;
                        if (imageData.GetLoadOptions() != null)
                        {
                            license = imageData.GetLoadOptions().VentureLicense;
                        }
                        ops.VentureLicense = license;
                        if (container != null)
                        {
                            ops.ProgressEventHandler = container.ProgressEventHandler;
                        }
                        JpegDecodeContext image = JpegImageLoader.ReadJpegStructure(imageDataStream, ops, this.MemoryMgr, false);
                        try
                        {
                            // load is not yet supported for JPEGs in lossless compression with separate planes
                            if (image.GetLoader().CompressionMode == JpegCompressionMode.Lossless
                                && this.imageData.Options.PlanarConfiguration == TiffPlanarConfigs.Separate)
                            {
                                // This check runs before the overlap test, so one such stream
                                // stops the whole load even if it lies outside rect.
                                throw new NotSupportedException(StringDecoder.DecodeString(312639558));
                            }

                            // Stream rectangle in image coordinates: with unitOffset 32, a 256×16
                            // stream covers rows 32–47.
                            var target = new Rectangle(0, unitOffset, image.GetWidth(), image.GetHeight());
                            var adapter = new TileOffsetLoader(new Point(0, unitOffset), this.dataLoader);

                            if (target.IntersectsWith(rect))
                            {
                                var update = Rectangle.Intersect(target, rect);
                                // Turns the overlap back into stream-local rows: rect rows 40–59
                                // against rows 32–47 overlap at 40–47, which become local rows
                                // 8–15.
                                var tilePart = new Rectangle(update.X, (update.Location.Y - unitOffset), update.Width, update.Height);

                                image.GetLoader().LoadRawData(tilePart, this.dataSettings, adapter);
                            }
                        }
                        finally
                        {
                            // dispose thumbnails
                            if (image.GetExifData() != null && image.GetExifData().Thumbnail != null) image.GetExifData().Thumbnail.Dispose();
                            if (image.GetJfifData() != null && image.GetJfifData().Thumbnail != null) image.GetJfifData().Thumbnail.Dispose();
                        }
                        // Advanced for every stream, overlapping or not, so later streams keep
                        // their positions; an exception leaves the loop before this line.
                        unitOffset += image.GetHeight();
                    }
                }
            }
        }
    }

    private readonly RawDataSettings dataSettings;
    private readonly IPartialRawDataLoader dataLoader;
    private readonly TiffStreamReader reader;
    private readonly byte[] jpegTables;
    private readonly TiffPhotometrics photometric;
    private readonly TiffRasterLoader imageData;
    private readonly BufferPool2 memMgr;

    private sealed class TileOffsetLoader : IPartialRawDataLoader
    {
        private readonly Point offset;
        private readonly IPartialRawDataLoader innerLoader;

        public TileOffsetLoader(Point offset, IPartialRawDataLoader innerLoader)
        {
            this.offset = offset;
            this.innerLoader = innerLoader;
        }

        public void Process(Rectangle area, byte[] data, Point src, Point dst)
        {
            this.Process(area, data, src, dst, null);
        }

        public void Process(Rectangle area, byte[] data, Point src, Point dst, LoadOptions options)
        {
            // Area, source and destination are all moved by the stream's top offset, so a
            // destination at local row 8 in a stream starting at 32 reaches the inner loader as
            // row 40.
            area.Offset(this.offset);
            src.Offset(this.offset);
            dst.Offset(this.offset);

            this.innerLoader.Process(area, data, src, dst, options);
        }
    }
}
