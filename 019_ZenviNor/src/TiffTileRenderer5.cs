/*
 * Renders a TIFF region tile by tile. SetBounds builds a TileSplitter from the image width, tile
 * width and tile height and passes itself to it as the IRectangleMapper. It does not call the base
 * SetBounds. MapRectangle produces the pixel array for one rectangle through Source.
 */
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffTileRenderer5 : TiffTileRenderer4, IRectangleMapper
{
    private readonly TiffRasterReader _reader;

    public TiffTileRenderer5(TiffRasterReader reader, TiffStreamReader streamReader, IRegionFiller filler, ZenviNor.Rectangle portion) : base(reader, streamReader, filler, portion)
    {
        _reader = reader;
    }

    public override void SetBounds(ZenviNor.Rectangle portion)
    {
        int imageWidth = _reader.GetImageWidth();
        int tileWidth = _reader.GetTileWidth();
        TileSplitter splitter = new TileSplitter(imageWidth, tileWidth, _reader.GetTileHeight(), Output);
        splitter.SplitRegion(portion, this);
    }

    public int[] MapRectangle(int component, int tileWidth, int tileLength, ZenviNor.Rectangle portion)
    {
        // The final argument is true only when the directory's photometric interpretation is
        // MinIsWhite.
        ScanlineFiller filler = new ScanlineFiller(portion, _reader.GetTileWidth(), 0, _reader.GetDirectory().cfgb() == TiffPhotometrics.MinIsWhite);
        // The filler is bound first and the component selected next, both ahead of the fmyr call
        // that returns the result.
        Source.Bind(filler);
        Source.bxnc(component);
        int[] result = Source.fmyr(portion);
        return result;
    }
}
