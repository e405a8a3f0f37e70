/*
 * Reads TIFF pixel data region by region. The constructor gathers everything from the decoder up
 * front: the per-row byte size, a strip reader, a color lookup, an optional YCbCr converter and an
 * optional raster layer. SetBounds splits the requested rectangle into tiles using this object as
 * the rectangle mapper, and MapRectangle branches on the planar configuration.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffRasterImage2 : RasterLayerBase2, IRectangleMapper
{
    private readonly TiffDecoderBase decoder;
    private readonly IRegionFiller regionFiller;
    private readonly TiffStripReader2 stripReader;
    private readonly Rectangle sourceRectangle;
    
    private readonly int rowByteCount;
    private readonly int[][] colorLookup;
    private readonly EntityAppearance appearance;
    private readonly bool convertYCbCr;
    private readonly IByteTransformer byteTransformer;
    private readonly IClippable rasterLayer;
    private IBinaryEntry currentEntry;
    public TiffRasterImage2(TiffDecoderBase source, TiffStreamReader reader, IRegionFiller options, Rectangle srcRectangle, CacheNode forceYCbCrMode)
        : base(source.GetDirectory(), forceYCbCrMode)
    {
        sourceRectangle = srcRectangle;
        regionFiller = options;
        decoder = source;
        int tileID = source.GetRowsPerStrip();
        // The row size rounds bits up to whole bytes: a width of 10 at 1 bit per pixel gives (10 +
        // 7) / 8 = 2 bytes.
        int bits = GetLayerSettings().BitsPerPixel;
        /* Extra 7 bits added to round up to byte boundary */
        rowByteCount = (((decoder.GetImageWidth() * bits) + 7) / 8);
        stripReader = new TiffStripReader2(reader, source.GetDirectory(), source.GetImageHeight(), source.GetStripOffsets(), source.GetStripByteCounts(), tileID);
        colorLookup = TiffRasterBase.BuildColorLookup(GetLayerSettings());
        appearance = source.GetDecoderInfo();

        //YCbCr to RGB for JPEG compression is supported by tiff stream decodeTile data
        convertYCbCr = (GetLayerSettings().Photometric == TiffPhotometrics.Ycbcr &&
                                   (decoder.GetCompression() != TiffCompressions.Jpeg) && (decoder.GetCompression() != TiffCompressions.Ojpeg));
        // The converter is built only for YCbCr data that is not compressed as JPEG or old-style
        // JPEG; in every other case byteTransformer stays null.
        if (convertYCbCr)
        {
            byteTransformer = TiffTileLayout.CreateDecoder(decoder.GetDirectory(), decoder.GetTileWidth(), decoder.GetTileHeight(), GetData());
        }

        // A null appearance counts as visible. A hidden one leaves rasterLayer null, which is why
        // the release step uses a null-conditional call.
        if ((appearance == null) || appearance.IsVisible())
        {
            rasterLayer = CreateRasterLayer(GetLayerSettings(), srcRectangle, appearance);
        }
    }
    public override void SetBounds(Rectangle rectangle)
    {
        // The splitter gets the image width, the tile size and the region filler, and this object
        // is passed as the mapper for each piece.
        TileSplitter tiledImage = new TileSplitter(decoder.GetImageWidth(), decoder.GetTileWidth(), decoder.GetTileHeight(), regionFiller);
        tiledImage.SplitRegion(rectangle, this);
    }
    public override ulong MeasureArea()
    {
        return 4ul;
    }
    public int[] MapRectangle(int column, int row, int tile, Rectangle rectangle)
    {
        if (GetLayerSettings().PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            return MapContiguous(column, row, tile, rectangle);
        }
        else
        {
            return MapPlanar(column, row, tile, rectangle);
        }
    }
    protected override void ReleaseManagedResources()
    {
        rasterLayer?.Dispose();
        // The layer is disposed before the base class releases its own resources.
        base.ReleaseManagedResources();
    }
}
