/*
 * Decodes rectangular regions of a TIFF image through a strip reader built from the directory's
 * strip offsets, byte counts and rows per strip. The constructor finds the strip holding the
 * region's top row. It gives the run-length bit writer a flag that is true for any photometric
 * interpretation except MinIsBlack. ReadRegion has the decoder produce the region's bytes and
 * passes them through the lookup table.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// <summary>
/// Reads regions of a TIFF image strip by strip.
/// </summary>
internal class TiffTileImage : TiffRasterDecoder
{
    protected readonly RectangleCodec tileReader;

    public TiffTileImage(TiffRasterReader reader, TiffStreamReader streamReader, RenderOptions6 options, IRenderOptions2 renderOptions, Rectangle bounds)
        : base(streamReader, options, renderOptions, reader)
    {
        int rowsPerStrip = reader.GetRowsPerStrip();
        var stripReader = new TiffStripReader2(streamReader, reader.GetDirectory(), reader.GetImageHeight(), reader.GetStripOffsets(), reader.GetStripByteCounts(), rowsPerStrip);
        int startStrip = stripReader.SeekStrip(bounds.Y);
        IBitState bitWriter = new RunLengthBitWriter(bounds, reader.GetImageWidth(), startStrip, reader.GetDirectory().GetPhotometric() != TiffPhotometrics.MinIsBlack);
        this.tileReader = DecoderFactory2.CreateDecoder(reader, stripReader, bounds, bitWriter);
    }

    public override ulong MeasureArea()
    {
        return 8ul;
    }

    protected override byte[] ReadRegion(Rectangle rectangle)
    {
        byte[] data = this.tileReader.EncodeRectangle(rectangle);
        TiffRasterBase.ApplyLookupTable(data, 0, data.Length);
        return data;
    }
}
