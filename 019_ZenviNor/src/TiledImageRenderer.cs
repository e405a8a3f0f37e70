/*
 * Renders a tiled, JPEG-compressed TIFF frame one tile at a time. SetBounds hands the requested
 * region to a tile splitter with this object as its rectangle mapper. MapRectangle decodes one
 * tile from its offset and byte count in the owner's tables, using the frame's shared
 * quantization, DC and AC tables. It passes the resulting tile image and bounds to the subclass's
 * ProcessTile.
 */
using ZenviNor;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff.Enums;

internal abstract class TiledImageRenderer : TiffFrameBase2, IRectangleMapper
{
    /// <summary>
    /// Created on the first SetBounds from the owner's image and tile sizes, then reused.
    /// </summary>
    private TileSplitter tileSplitter;
    protected abstract void ProcessTile(JpegImageWriter tileImage, Rectangle bounds);
    public override void SetBounds(Rectangle ovrBnds)
    {
        if (tileSplitter == null)
        {
            tileSplitter = new TileSplitter(Owner.GetImageSize(), Owner.GetTileWidth(), Owner.GetTileHeight(), null);
        }
        tileSplitter.SplitRegion(ovrBnds, this);
    }
    public override ulong MeasureArea()
    {
        return 4UL;
    }
    public int[] MapRectangle(int tileIndex, int column, int row, Rectangle bounds)
    {
        // Tile origin in pixels: column 2 with tiles 256 wide starts at x 512.
        int tileLeft = column * Owner.GetTileWidth();
        int tileTop = row * Owner.GetTileHeight();
        int offset = (int)Owner.GetTileOffsets()[tileIndex];
        int count = (int)Owner.GetTileByteCounts()[tileIndex];
        JpegCompressionColorMode colorMode = TiffJpegMapper.ToJpegColorMode(Owner.GetFrameOptions().GetPhotometric());
        // The container is disposed as soon as ProcessTile returns, so ProcessTile has to finish
        // with the tile image before then.
        using (StreamContainer container = new ByteSink(Reader.ToStreamContainer(0L).Stream))
        {
            JpegSegmentReader segmentReader = new JpegSegmentReader(container);
            JpegDecoder decoder = new JpegDecoder();
            DecoderState2 state = new DecoderState2(segmentReader);
            state.SetSource(new JpegSegmentStream(container, Owner.GetFrameOptions(), Owner.GetTileWidth(), Owner.GetTileHeight(), offset, count, new long[][] { Owner.GetJpegQTables(), Owner.GetJpegDcTables(), Owner.GetJpegAcTables() }));
            decoder.SetPalette(state);
            RenderOptions6 options = new RenderOptions6();
            options.SetExportSettings(ToColorValue(colorMode));
            decoder.SetPen(options);
            // The last argument is true only for frames with min-is-white photometric.
            JpegImageWriter tileImage = new JpegImageWriter(decoder, Owner.GetImageInfo(), Owner.GetFrameOptions().GetPhotometric() == TiffPhotometrics.MinIsWhite);
            tileImage.SetData(CacheNode.Root);
            tileImage.SetBuffer(Owner);
            tileImage.SetOrigin(new Point(tileLeft, tileTop));
            ProcessTile(tileImage, bounds);
        }
        // Always returns null; the tile's output goes only through ProcessTile.
        return null;
    }
    private ColorValue ToColorValue(JpegCompressionColorMode mode)
    {
        // Rgb and any unlisted mode fall back to the RGB default.
        switch (mode)
        {
            case JpegCompressionColorMode.Grayscale:
                return ColorValue.GetGray1();
            case JpegCompressionColorMode.YCbCr:
                return ColorValue.GetYcbcrDefault();
            case JpegCompressionColorMode.Cmyk:
                return ColorValue.GetCmykDefault();
            case JpegCompressionColorMode.Ycck:
                return ColorValue.GetYcckDefault();
            case JpegCompressionColorMode.Rgb:
            default:
                return ColorValue.GetRgbDefault();
        }
    }
}
