/*
 * Decodes the JPEG data of TIFF tiles one tile at a time and delivers their pixels to a partial
 * pixel loader in whole-image coordinates. SetRegion hands the requested rectangle to a
 * TiledPixelProcessor, with this object as the indexer. GetIndices decodes the tile at a given
 * index, column and row. Each decoded tile goes through OffsetRegionLoader, which shifts its
 * coordinates by the tile's origin before calling the shared loader.
 */
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Decodes JPEG compressed TIFF tiles and hands the pixels to a partial pixel loader.
/// </summary>
internal sealed class TiffTileDecoder : ColorSpaceHolder, IRegionSetter, IRegionIndexer
{
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly TiffStreamReader streamReader;
    private readonly uint[] tileOffsets;
    private readonly byte[] jpegTables;
    private readonly TiffPhotometrics photometric;
    private readonly int tilesAcross;
    private readonly int tileWidth;
    private readonly int tileHeight;
    /// <summary>
    /// Kept for its load options and as the image source holder given to each tile's color model,
    /// so it must implement IImageSourceHolder.
    /// </summary>
    private readonly IBinaryMetadata metadata;

    public TiffTileDecoder(IBinaryMetadata metadata, TiffStreamReader streamReader, IPartialArgb32PixelLoader pixelLoader, byte[] jpegTables)
    {
        this.streamReader = streamReader;
        this.pixelLoader = pixelLoader;
        this.jpegTables = jpegTables;
        this.tileOffsets = metadata.GetTileOffsets();
        this.tilesAcross = metadata.GetTilesAcross();
        this.tileWidth = metadata.GetTileWidth();
        this.tileHeight = metadata.GetTileHeight();
        this.photometric = metadata.GetOptions().Photometric;
        this.metadata = metadata;
    }

    public void SetRegion(Rectangle rectangle)
    {
        TiledPixelProcessor processor = new TiledPixelProcessor(this.tilesAcross, this.tileWidth, this.tileHeight, this.pixelLoader);
        processor.ProcessTiles(rectangle, this);
    }

    public int[] GetIndices(int tileIndex, int column, int row, Rectangle region)
    {
        // A tile's origin is its column and row times the tile size; with 256 by 256 tiles, column
        // 2 and row 1 start at (512, 256).
        int left = column * this.tileWidth;
        int top = row * this.tileHeight;

        JpegLoadOptions loadOptions = new JpegLoadOptions();
        loadOptions.SetColorMode(PhotometricMapper.GetColorMode(this.photometric));

        // Shared JPEG tables, when present, supply the Huffman and quantization tables; each
        // reader gets its own MemoryStream over the same bytes, so both start at the first byte.
        if (this.jpegTables != null)
        {
            using (BigEndianStreamContainer huffmanStream = new BigEndianStreamContainer(new MemoryStream(this.jpegTables), true))
            using (BigEndianStreamContainer quantizationStream = new BigEndianStreamContainer(new MemoryStream(this.jpegTables), true))
            {
                EntropyTable[] entropyTables = JpegScanDecoder.ReadHuffmanTables(huffmanStream);
                QuantizationTable[] quantizationTables = JpegScanDecoder.ReadQuantTables(quantizationStream);
                loadOptions.SetEntropyTables(entropyTables);
                loadOptions.SetQuantizationTables(quantizationTables);
            }
        }

        // The tile index selects the stream offset of that tile's JPEG data; the uint widens to
        // long without change.
        long offset = this.tileOffsets[tileIndex];
        using (StreamContainer container = this.streamReader.ToStreamContainer(offset))
        {
            object customState = null;
            ProgressEventHandler progressHandler = null;
            // Without load options, the custom state and progress handler stay null.
            if (this.metadata.GetLoadOptions() != null)
            {
                customState = this.metadata.GetLoadOptions().GetCustomState();
                progressHandler = this.metadata.GetLoadOptions().ProgressEventHandler;
            }

            loadOptions.SetCustomState(customState);
            loadOptions.ProgressEventHandler = progressHandler;

            JpegImageInfo imageInfo = JpegLoader.ReadJpegContent(container, loadOptions, this.Options());
            try
            {
                imageInfo.ColorModel().SetSourceHolder((IImageSourceHolder)this.metadata);
                OffsetRegionLoader offsetLoader = new OffsetRegionLoader(new Point(left, top), this.pixelLoader);
                imageInfo.ColorModel().LoadPartialArgb32Pixels(region, offsetLoader);
            }
            finally
            {
                // Thumbnails in the Exif and JFIF data are disposed here even when pixel loading
                // throws.
                if (imageInfo.ExifData() != null && imageInfo.ExifData().Thumbnail != null)
                {
                    imageInfo.ExifData().Thumbnail.Dispose();
                }

                if (imageInfo.JfifData() != null && imageInfo.JfifData().Thumbnail != null)
                {
                    imageInfo.JfifData().Thumbnail.Dispose();
                }
            }
        }

        // Returns null; the pixels leave through the loader, not through a return value.
        return null;
    }

    /// <summary>
    /// Forwards decoded tile pixels to the target loader, shifted by the tile offset.
    /// </summary>
    private sealed class OffsetRegionLoader : IPartialArgb32PixelLoader
    {
        private readonly Point offset;
        private readonly IPartialArgb32PixelLoader target;

        public OffsetRegionLoader(Point offset, IPartialArgb32PixelLoader target)
        {
            this.offset = offset;
            this.target = target;
        }

        /// <summary>
        /// The rectangle and points of each call are moved by the tile offset, from the tile's
        /// coordinates into the whole image's.
        /// </summary>
        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            // For a tile at (512, 256), a 256 by 16 rectangle at (0, 0) becomes one at (512, 256),
            // and start and end move by the same amount; the pixel array is passed on unchanged.
            Rectangle moved = new Rectangle(pixelsRectangle.X + this.offset.X, pixelsRectangle.Y + this.offset.Y,
                pixelsRectangle.Width, pixelsRectangle.Height);
            this.target.Process(moved, pixels, new Point(start.X + this.offset.X, start.Y + this.offset.Y),
                new Point(end.X + this.offset.X, end.Y + this.offset.Y));
        }
    }
}
