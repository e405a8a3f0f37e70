/*
 * Decodes the JPEG-compressed tiles of a tiff image that fall within a requested region. SetRegion
 * creates a tile processor for the image bounds and tile size on first use and passes itself as
 * the IRegionIndexer. GetIndices handles one tile: it builds a JPEG decoder over the image stream
 * for that tile's offset and byte count, using quantization and Huffman tables taken from the
 * image. It then hands the prepared loader to the subclass's RenderTile.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// Decodes JPEG compressed tiles of a tiff image.
/// </summary>
internal abstract class TiffJpegTileDecoder : TiffImageReaderBase, IRegionIndexer
{
    /// <summary>
    /// Created on the first SetRegion and kept, so later calls reuse the bounds and tile size read
    /// at that time.
    /// </summary>
    private TiledPixelProcessor processor;

    protected TiffJpegTileDecoder(TiffStreamReader streamReader, long offset, ITiffMetadata metadata)
        : base(streamReader, offset, metadata)
    {
    }

    protected abstract void RenderTile(JpegRawDataLoader loader, Rectangle region);

    public override void SetRegion(Rectangle region)
    {
        if (this.processor == null)
        {
            this.processor = new TiledPixelProcessor(this.image.GetImageBounds(), this.image.GetTileWidth(), this.image.GetTileHeight(), null);
        }

        this.processor.ProcessTiles(region, this);
    }

    public override ulong GetRequiredBytes()
    {
        return 4ul;
    }

    public int[] GetIndices(int tileIndex, int column, int row, Rectangle region)
    {
        // Tile origin in image pixels: column 2 with a tile width of 256 starts at x 512.
        int originX = column * this.image.GetTileWidth();
        int originY = row * this.image.GetTileHeight();
        int tileOffset = (int)this.image.GetTileOffsets()[tileIndex];
        int tileByteCount = (int)this.image.GetTileByteCounts()[tileIndex];
        JpegCompressionColorMode colorMode = PhotometricMapper.ToJpegColorMode(this.image.GetOptions().Photometric);

        // The container wraps the reader's stream from position 0 and is disposed after the tile
        // is rendered, so RenderTile must finish with the loader inside this block.
        using (StreamContainer container = new BigEndianStreamContainer(this.reader.ToStreamContainer(0L).Stream))
        {
            JpegStreamReader jpegReader = new JpegStreamReader(container);
            JpegScanDecoder decoder = new JpegScanDecoder();
            FrameHeader2 frameHeader = new FrameHeader2(jpegReader);

            // Order is quantization, DC, then AC tables, the order in which they are handed to
            // TiffTileReader.
            long[][] tables = new long[3][];
            tables[0] = this.image.GetJpegQTables();
            tables[1] = this.image.GetJpegDcTables();
            tables[2] = this.image.GetJpegAcTables();
            frameHeader.SetStreamReader(new TiffTileReader(
                container,
                this.image.GetOptions(),
                this.image.GetTileWidth(),
                this.image.GetTileHeight(),
                tileOffset,
                tileByteCount,
                tables));
            decoder.SetDescriptor(frameHeader);

            RawDataSettings settings = new RawDataSettings();
            settings.PixelDataFormat = GetPixelDataFormat(colorMode);
            decoder.SetRawSettings(settings);

            JpegRawDataLoader loader = new JpegRawDataLoader(decoder, this.image.GetSize());
            loader.Options = BlockKind.Tile;
            loader.SetClipRegion(this.image);
            loader.SetOrigin(new Point(originX, originY));
            this.RenderTile(loader, region);
        }

        // Pixels are delivered through RenderTile, so no index array is returned.
        return null;
    }

    /// <summary>
    /// Any color mode other than the four listed falls back to 24-bit RGB.
    /// </summary>
    private static PixelDataFormat GetPixelDataFormat(JpegCompressionColorMode colorMode) =>
        colorMode switch
        {
            JpegCompressionColorMode.Grayscale => PixelDataFormat.Grayscale,
            JpegCompressionColorMode.YCbCr => PixelDataFormat.YCbCr,
            JpegCompressionColorMode.Cmyk => PixelDataFormat.Cmyk,
            JpegCompressionColorMode.Ycck => PixelDataFormat.Ycck,
            _ => PixelDataFormat.Rgb24BppPng
        };
}
