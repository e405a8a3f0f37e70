/*
 * Decodes the JPEG-compressed segments of a TIFF image one after another and hands the pixels that
 * fall in a requested rectangle to an IPartialRawDataLoader. DecodeTiles reads each entry of
 * tiffLoader.dqii as a stream offset, parses the JPEG there with options built from the image's
 * photometric mode and any shared table bytes, and stacks the segments vertically by their
 * heights. OffsetPartialLoader shifts each segment's local coordinates back to image coordinates
 * before forwarding.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageLoadOptions;
using SelneNo.ProgressManagement;
using System;
using System.IO;

internal sealed class TiffJpegTileLoader : IPixelSource, IDisposableRaster
{
    private readonly RawDataSettings rawDataSettings;
    private readonly IPartialRawDataLoader partialRawDataLoader;
    private readonly TiffStreamReader reader;
    private readonly byte[] jpegTablesData;
    private readonly TiffPhotometrics tiffPhotometrics;
    private readonly TiffPartialLoader tiffLoader;
    private readonly MemoryTracker memoryTracker;

    public TiffJpegTileLoader(TiffPartialLoader tiffLoader, TiffStreamReader reader, byte[] jpegTablesData, RawDataSettings rawDataSettings, IPartialRawDataLoader partialRawDataLoader, MemoryTracker memoryTracker)
    {
        this.tiffLoader = tiffLoader;
        this.reader = reader;
        this.jpegTablesData = jpegTablesData;
        this.rawDataSettings = rawDataSettings;
        this.partialRawDataLoader = partialRawDataLoader;
        this.memoryTracker = memoryTracker;
        // Read once here; every segment's JPEG options take their color mode from this value.
        this.tiffPhotometrics = tiffLoader.dqid.Photometric;
    }

    public MemoryTracker LoadOptions
    {
        get
        {
            return this.memoryTracker;
        }
        set
        {
        }
    }

    public void DecodeTiles(Rectangle area)
    {
        // Running y position of the current segment: it starts at 0 and grows by each decoded
        // height, so with heights 16 and 16 the second segment starts at y = 16.
        int top = 0;
        IProgressSource progressSource = this.tiffLoader.czwh();
        // Progress is scaled to the number of segments, one step per offset.
        ProgressEventAdapter progress = ProgressEventAdapter.Create(this.tiffLoader.dqii.Length, progressSource);
        for (int i = 0; i < this.tiffLoader.dqii.Length; i++)
        {
            long offset = (long)this.tiffLoader.dqii[i];
            JpegLoadOptions jpegOptions = new JpegLoadOptions();
            jpegOptions.SetColorMode(PhotometricMapper.uqo(this.tiffPhotometrics));
            // The table bytes go into two separate streams so entropy and quantization tables are
            // each read from position 0; this repeats for every segment, since each iteration
            // builds a fresh JpegLoadOptions.
            if (this.jpegTablesData != null)
            {
                using (BigEndianWriter3 entropyStream = new BigEndianWriter3(new MemoryStream(this.jpegTablesData), true))
                using (BigEndianWriter3 quantizationStream = new BigEndianWriter3(new MemoryStream(this.jpegTablesData), true))
                {
                    EntropyTable[] entropyTables = JpegDecoder.ReadEntropyTables(entropyStream);
                    QuantizationTable[] quantizationTables = JpegDecoder.ReadQuantTables(quantizationStream);
                    jpegOptions.SetEntropyTables(entropyTables);
                    jpegOptions.SetQuantizationTables(quantizationTables);
                }
            }

            ProgressHelper.HasEvent((IProgressSource2)progress, EventType.RelativeProgress);
            using (StreamContainer container = this.reader.ToStreamContainer(offset))
            {
                // Parsing and decoding of this segment hold the container's SyncRoot, so other
                // code locking the same root waits until the segment is done.
                lock (container.SyncRoot)
                {
                    object customData = null;
                    // When czwh() returns null, dqvr on the options stays null.
                    if (this.tiffLoader.czwh() != null)
                    {
                        customData = this.tiffLoader.czwh().dqvr;
                    }
                    jpegOptions.dqvr = customData;
                    if (progressSource != null)
                    {
                        jpegOptions.ProgressEventHandler = progressSource.ProgressEventHandler;
                    }

                    JpegState state = JpegImageLoader2.ParseJpegStructure(container, jpegOptions, false, this.LoadOptions);
                    try
                    {
                        // Lossless JPEG data in separate-plane TIFF images is rejected before any
                        // pixels are loaded.
                        if (state.GetColorModel().axsl() == JpegCompressionMode.Lossless && this.tiffLoader.dqid.PlanarConfiguration == TiffPlanarConfigs.Separate)
                        {
                            throw new NotSupportedException(StringTable.GetString(1523047584));
                        }

                        Rectangle stripBounds = new Rectangle(0, top, state.GetWidth(), state.GetHeight());
                        OffsetPartialLoader loader = new OffsetPartialLoader(new Point(0, top), this.partialRawDataLoader);
                        // Segments outside the area are still parsed, because their height is
                        // needed to place the next segment.
                        if (stripBounds.IntersectsWith(area))
                        {
                            Rectangle intersection = Rectangle.Intersect(stripBounds, area);
                            // Converts the overlap to segment-local rows by subtracting top: with
                            // area rows 20 to 40 and a 16-row segment at top 16, the overlap is
                            // rows 20 to 32, loaded as local row 4 with height 12.
                            Rectangle stripArea = new Rectangle(intersection.X, intersection.Location.Y - top, intersection.Width, intersection.Height);
                            state.GetColorModel().LoadRawData(stripArea, this.rawDataSettings, loader);
                        }
                    }
                    finally
                    {
                        // Runs even when the mode check or loading throws, disposing any Exif or
                        // JFIF thumbnail the parse produced.
                        if (state.GetExifData() != null && state.GetExifData().Thumbnail != null)
                        {
                            state.GetExifData().Thumbnail.Dispose();
                        }
                        if (state.GetJfifData() != null && state.GetJfifData().Thumbnail != null)
                        {
                            state.GetJfifData().Thumbnail.Dispose();
                        }
                    }

                    top += state.GetHeight();
                }
            }
        }
    }

    private sealed class OffsetPartialLoader : IPartialRawDataLoader
    {
        private readonly Point origin;
        private readonly IPartialRawDataLoader innerLoader;

        public OffsetPartialLoader(Point origin, IPartialRawDataLoader innerLoader)
        {
            this.origin = origin;
            this.innerLoader = innerLoader;
        }

        public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            // Forwards with null load options.
            this.Process(rectangle, data, start, end, null);
        }

        /// <summary>
        /// Moves rectangle, start and end by origin, which has x 0 and y at the segment's top,
        /// turning segment-local positions into image positions.
        /// </summary>
        public void Process(Rectangle rectangle, byte[] data, Point start, Point end, SelneNo.LoadOptions loadOptions)
        {
            rectangle.Offset(this.origin);
            start.Offset(this.origin);
            end.Offset(this.origin);
            this.innerLoader.Process(rectangle, data, start, end, loadOptions);
        }
    }
}
