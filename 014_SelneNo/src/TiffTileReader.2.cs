/*
 * Loads a tiled TIFF whose tiles are JPEG streams. The constructor copies tile count, size,
 * offsets and photometric from the TiffPartialLoader. ReadImageData hands a TileLoader the
 * requested rectangle together with this reader. GetPixels decodes one tile from its file offset,
 * reusing shared JPEG tables when present. It pushes the pixels to the raw-data loader, shifted to
 * the tile's place in the image, and returns null instead of a buffer.
 */
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageLoadOptions;

/// <summary>
/// Sequentially load data from TIFF file.
/// </summary>
internal sealed class TiffTileReader : IPixelSource, IPixelSource3, IDisposableRaster
{
    #region Fields

    private readonly RawDataSettings defaultSettings;
    /// <summary>
    /// Used when non-null; otherwise defaultSettings applies, in both ReadImageData and GetPixels.
    /// </summary>
    private readonly RawDataSettings rawDataSettings;

    private readonly IPartialRawDataLoader rawDataLoader;

    private readonly TiffStreamReader streamReader;

    private readonly byte[] jpegTables;
    /// <summary>
    /// Indexed by tile index; each entry is the file offset of that tile's JPEG stream.
    /// </summary>
    private readonly ulong[] tileOffsets;
    private readonly TiffPhotometrics photometric;

    // tile parameters
    private readonly int tileCount;

    private readonly int tileWidth;
    private readonly int tileHeight;

    private readonly TiffPartialLoader tileInfo;

    private readonly MemoryTracker memoryTracker;

    #endregion Fields

    #region Field updaters

    public MemoryTracker GetOptions()
    {
        return memoryTracker;
    }

    /// <summary>
    /// Ignores the value: the tracker stays the one given to the constructor.
    /// </summary>
    public void SetOptions(MemoryTracker value)
    {
    }

    #endregion Field updaters

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffTileReader"/> class
    /// and populates all the required fields from the TiffStreamReader
    /// </summary>
    public TiffTileReader(TiffPartialLoader tileInfo, TiffStreamReader streamReader, byte[] jpegTables, RawDataSettings defaultSettings, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader, MemoryTracker memoryTracker)
    {
        this.tileInfo = tileInfo;
        this.streamReader = streamReader;
        this.jpegTables = jpegTables;
        this.defaultSettings = defaultSettings;
        this.rawDataSettings = rawDataSettings;
        this.rawDataLoader = rawDataLoader;
        this.memoryTracker = memoryTracker;
        tileOffsets = tileInfo.dqii;

        tileCount = tileInfo.dqib;
        tileWidth = tileInfo.dqig;
        tileHeight = tileInfo.dqih;
        photometric = tileInfo.dqid.Photometric;
    }

    public void ReadImageData(SelneNo.Rectangle rectangle)
    {
        // A new TileLoader is built on each call from the same stored tile geometry.
        TileLoader loader = new TileLoader(tileCount, tileWidth, tileHeight, rawDataLoader, rawDataSettings ?? defaultSettings, tileInfo.czwh());
        loader.ProcessTiles(rectangle, this);
    }

    /// <summary>
    /// Reads raw image data from TIFF file
    /// </summary>
    public byte[] GetPixels(int tileIndex, int column, int row, SelneNo.Rectangle bounds)
    {
        // Pixel origin of the tile in the image: column 2, row 1 with 256 by 256 tiles gives (512,
        // 256).
        int x = column * tileWidth;
        int y = row * tileHeight;

        JpegLoadOptions options = new JpegLoadOptions();
        options.SetColorMode(PhotometricMapper.uqo(photometric));

        if (jpegTables != null)
        {
            // Two readers over separate MemoryStreams on the same table bytes let each table
            // parser start from the beginning. The using statement disposes one reader and the
            // finally block disposes the other.
            using (BigEndianWriter3 entropyReader = new BigEndianWriter3(new MemoryStream(jpegTables), true))
            {
                BigEndianWriter3 quantizationReader = new BigEndianWriter3(new MemoryStream(jpegTables), true);
                try
                {
                    EntropyTable[] entropyTables = JpegDecoder.ReadEntropyTables(entropyReader);
                    QuantizationTable[] quantizationTables = JpegDecoder.ReadQuantTables(quantizationReader);

                    options.SetEntropyTables(entropyTables);
                    options.SetQuantizationTables(quantizationTables);
                }
                finally
                {
                    if (quantizationReader != null) { quantizationReader.Dispose(); }
                }
            }
        }

        long offset = (long)tileOffsets[tileIndex];
        using (StreamContainer container = streamReader.ToStreamContainer(offset))
        {
            // If czwh returns null, both options stay null.
            options.dqvr = tileInfo.czwh()?.dqvr;
            options.ProgressEventHandler = tileInfo.czwh()?.ProgressEventHandler;

            // The MinIsWhite flag and the memory tracker go to the JPEG parser along with the
            // options.
            JpegState state = JpegImageLoader2.ParseJpegStructure(container, options, photometric == TiffPhotometrics.MinIsWhite, GetOptions());
            try
            {
                state.GetColorModel().axsk(tileInfo);

                // Wrapping the loader moves the tile-local output into image coordinates by (x,
                // y).
                OffsetRawDataLoader loader = new OffsetRawDataLoader(new SelneNo.Point(x, y), rawDataLoader);

                state.GetColorModel().LoadRawData(bounds, rawDataSettings ?? defaultSettings, loader);
            }
            finally
            {
                // Thumbnails from EXIF or JFIF data are disposed even when loading throws.
                if (state.GetExifData() != null && state.GetExifData().Thumbnail != null)
                {
                    state.GetExifData().Thumbnail.Dispose();
                }

                if (state.GetJfifData() != null && state.GetJfifData().Thumbnail != null)
                {
                    state.GetJfifData().Thumbnail.Dispose();
                }
            }
        }

        // Pixels reach the caller through rawDataLoader, so no buffer is returned.
        return null;
    }

    /// <summary>
    /// Adapter that shifts every rectangle and point by a fixed offset before passing them to the
    /// wrapped loader.
    /// </summary>
    private sealed class OffsetRawDataLoader : IPartialRawDataLoader
    {
        private readonly SelneNo.Point offset;
        private readonly IPartialRawDataLoader innerLoader;
        public OffsetRawDataLoader(SelneNo.Point offset, IPartialRawDataLoader innerLoader)
        {
            this.offset = offset;
            this.innerLoader = innerLoader;
        }

        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end)
        {
            // The short overload forwards with null load options.
            Process(rectangle, data, start, end, null);
        }

        public void Process(SelneNo.Rectangle rectangle, byte[] data, SelneNo.Point start, SelneNo.Point end, LoadOptions loadOptions)
        {
            // The given rectangle and points are moved by the tile offset into image coordinates.
            rectangle.Offset(offset);
            start.Offset(offset);
            end.Offset(offset);
            innerLoader.Process(rectangle, data, start, end, loadOptions);
        }
    }
}
