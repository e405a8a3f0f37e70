using System.IO;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageLoadOptions;

/// <summary>
/// Decodes JPEG-compressed TIFF tiles for a requested region and hands their pixels to a partial
/// ARGB32 pixel loader. The rectangle method passes the region to a TiledPixelLoader, with this
/// reader as the pixel extractor. ExtractPixels builds JPEG load options from the photometric
/// interpretation and any shared JPEG tables, and opens the stream at the tile's offset. It then
/// decodes the requested area through a wrapper that shifts coordinates by the tile origin. Pixels
/// reach the caller only through the loader, and the method returns null.
/// </summary>
internal sealed class TiffTileReader3 : MemoryManagedItem, IRegionInvalidator, IPixelExtractor
{
    private readonly IPartialArgb32PixelLoader pixelLoader;
    private readonly TiffStreamReader streamReader;
    private readonly ulong[] tileOffsets;
    private readonly byte[] jpegTables;
    private readonly TiffPhotometrics photometric;
    private readonly int width;
    private readonly int tileWidth;
    private readonly int tileHeight;
    private readonly TiffRasterLoader rasterLoader;

    public TiffTileReader3(
        TiffRasterLoader loader,
        TiffStreamReader reader,
        IPartialArgb32PixelLoader pixelLoader,
        byte[] jpegTables)
    {
        streamReader = reader;
        this.pixelLoader = pixelLoader;
        this.jpegTables = jpegTables;
        tileOffsets = loader.Offsets;
        width = loader.Width;
        tileWidth = loader.TileWidth;
        tileHeight = loader.TileHeight;
        photometric = loader.Options.Photometric;
        rasterLoader = loader;
    }

    public void __ncde202f9ef21f9d6f31775b1(Rectangle rectangle)
    {
        TiledPixelLoader tiledLoader = new TiledPixelLoader(width, tileWidth, tileHeight, pixelLoader);
        tiledLoader.ProcessTiles(rectangle, this);
    }

    public int[] ExtractPixels(int tileIndex, int column, int row, Rectangle area)
    {
        JpegDecodeContext decodeContext;

        // The tile origin is the tile's column and row times the tile size: column 2 and row 1
        // with 256×256 tiles start at (512, 256).
        int x = column * tileWidth;
        int y = row * tileHeight;
        JpegLoadOptions loadOptions = new JpegLoadOptions();
        loadOptions.SetColorMode(BitMasks.arsp(photometric));
        if (jpegTables != null)
        {
            // Two readers over separate MemoryStreams on the same bytes let the Huffman and
            // quantization tables each be read from the start.
            using (BigEndianStreamWriter huffmanReader = new BigEndianStreamWriter(new MemoryStream(jpegTables), true))
            using (BigEndianStreamWriter quantizationReader = new BigEndianStreamWriter(new MemoryStream(jpegTables), true))
            {
                HuffmanTable[] huffmanTables = JpegTileDecoder.ReadHuffmanTables(huffmanReader);
                JpegQuantTable[] quantizationTables = JpegTileDecoder.ReadQuantizationTables(quantizationReader);
                loadOptions.SetQuantizationTables(huffmanTables);
                loadOptions.SetHuffmanTables(quantizationTables);
            }
        }

        long offset = (long)tileOffsets[tileIndex];
        // The stream starts at this tile's stored offset, so tileIndex must fall within
        // tileOffsets.
        using (var container = streamReader.ToStreamContainer(offset))
        {
            object license = null;
            ProgressEventHandler progressHandler = null;
            // Without load options, the license and the progress handler stay null.
            if (rasterLoader.GetLoadOptions() != null)
            {
                license = rasterLoader.GetLoadOptions().VentureLicense;
                progressHandler = rasterLoader.GetLoadOptions().ProgressEventHandler;
            }

            loadOptions.VentureLicense = license;
            loadOptions.ProgressEventHandler = progressHandler;
            // The last argument is true only for MinIsWhite photometry.
            decodeContext = JpegImageLoader.ReadJpegStructure(
                container,
                loadOptions,
                MemoryMgr,
                photometric == TiffPhotometrics.MinIsWhite);

            try
            {
                decodeContext.GetLoader().Container = rasterLoader;

                // Wrapping pixelLoader moves the decoder's tile-relative coordinates by (x, y)
                // into image space.
                OffsetPixelLoader offsetLoader = new OffsetPixelLoader(new Point(x, y), pixelLoader);
                decodeContext.GetLoader().LoadPartialArgb32Pixels(area, offsetLoader);
            }
            finally
            {
                // The EXIF and JFIF thumbnails are disposed whether or not loading throws, and
                // nothing here keeps them.
                if (decodeContext.GetExifData() != null && decodeContext.GetExifData().Thumbnail != null)
                {
                    decodeContext.GetExifData().Thumbnail.Dispose();
                }

                if (decodeContext.GetJfifData() != null && decodeContext.GetJfifData().Thumbnail != null)
                {
                    decodeContext.GetJfifData().Thumbnail.Dispose();
                }
            }
        }

        return null;
    }


    /// <summary>
    /// Moves the tile-relative rectangle and points of each call by the tile origin before passing
    /// pixels on.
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
            pixelsRectangle.Offset(offset);
            start.Offset(offset);
            end.Offset(offset);
            innerLoader.Process(pixelsRectangle, pixels, start, end);
        }
    }
}
