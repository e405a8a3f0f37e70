/*
 * Decodes tiled TIFF image data. Construction derives the packed byte width of one image row and a
 * strip reader over the directory's strip offsets and byte counts. For YCbCr data with neither
 * JPEG compression it also builds a color transformer. SetBounds passes the reader itself to a
 * TileRenderer for the requested region, and ReadPixels reads one tile in contiguous or separate
 * planar layout before converting it.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffTileReader3 : TiffRasterDecoder, IImageReader
{
    private readonly TiffDecoderBase decoder;
    private readonly TiffStripReader2 stripReader;
    private readonly int bytesPerRow;
    private readonly bool convertsYCbCr;
    private readonly IByteTransformer colorTransformer;
    private StripDecompressor decompressor;

    public TiffTileReader3(TiffDecoderBase decoder, TiffStreamReader reader, RenderOptions6 options, IRenderOptions2 output) : base(reader, options, output, decoder)
    {
        this.decoder = decoder;
        int rowsPerStrip = decoder.GetRowsPerStrip();
        int bitsPerPixel = this.GetLayerSettings().BitsPerPixel;

        // Bits are rounded up to whole bytes: a 10-pixel row at 1 bit per pixel needs (10 + 7) / 8
        // = 2 bytes.
        this.bytesPerRow = (this.decoder.GetImageWidth() * bitsPerPixel + 7) / 8;

        this.stripReader = new TiffStripReader2(
            reader,
            decoder.GetDirectory(),
            decoder.GetImageHeight(),
            decoder.GetStripOffsets(),
            decoder.GetStripByteCounts(),
            rowsPerStrip);

        this.convertsYCbCr = this.GetLayerSettings().Photometric == TiffPhotometrics.Ycbcr
            && this.decoder.GetCompression() != TiffCompressions.Jpeg
            && this.decoder.GetCompression() != TiffCompressions.Ojpeg;

        // For any other photometric value, or either JPEG scheme, colorTransformer stays null.
        if (this.convertsYCbCr)
        {
            this.colorTransformer = TiffTileLayout.CreateDecoder(
                this.decoder.GetDirectory(),
                this.decoder.GetTileWidth(),
                this.decoder.GetTileHeight(),
                this.GetData());
        }
    }

    public override void SetBounds(ZenviNor.Rectangle bounds)
    {
        int width = this.decoder.GetImageWidth();
        int tileWidth = this.decoder.GetTileWidth();
        int tileHeight = this.decoder.GetTileHeight();

        IRenderOptions2 output = this.Output;
        // Target options take precedence; Source is used only when Target is null.
        RenderOptions6 options = this.Target != null
            ? this.Target
            : this.Source;

        TileRenderer renderer = new TileRenderer(width, tileWidth, tileHeight, output, options, this.ColorMap);

        renderer.RenderTiles(bounds, this);
    }

    public byte[] ReadPixels(
        int column,
        int row,
        int tileIndex,
        ZenviNor.Rectangle bounds)
    {
        byte[] bitmapBytes = this.GetLayerSettings().PlanarConfiguration == TiffPlanarConfigs.Contiguous
            ? this.ReadContiguous(column, row, tileIndex, bounds)
            : this.ReadSeparate(column, row, tileIndex, bounds);

        return this.ConvertRegion(bitmapBytes, bounds);
    }

    protected override byte[] ReadRegion(ZenviNor.Rectangle bounds)
    {
        // Whole-region reads are not supported by this reader; SetBounds goes through the tile
        // renderer instead.
        throw new NotSupportedException();
    }
}
