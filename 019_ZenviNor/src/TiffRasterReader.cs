/*
 * Decodes a TIFF region by choosing a tile-based or a whole-region renderer and handing it to
 * TileWriter2.WriteTiles along with the decoder info. For tiled images, the renderer gets a single
 * tile-sized rectangle at the origin; otherwise it gets the requested bounds.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffRasterReader : TiffTileDecoderBase
{
    public override void Decode(TiffStreamReader reader, Rectangle bounds, IRegionFiller filler)
    {
        Rectangle rect = (IsTiled() ? new Rectangle(0, 0, GetTileWidth(), GetTileHeight()) : bounds);
        IBoundsMeasurable source = (IsTiled() ? (IBoundsMeasurable)new TiffTileRenderer5(this, reader, filler, rect) : new TiffTileRenderer4(this, reader, filler, bounds));
        // Only the region-filler path sets the image data's memory strategy on its source.
        source.SetData(GetImageData().GetMemoryStrategy());
        TileWriter2.WriteTiles(bounds, (IBoundsAware)source, (IContentSource)GetDecoderInfo());
    }

    public override void Decode(TiffStreamReader reader, Rectangle bounds, RenderOptions6 options, IRenderOptions2 renderer)
    {
        Rectangle rect = (IsTiled() ? new Rectangle(0, 0, GetTileWidth(), GetTileHeight()) : bounds);
        TiffRasterDecoder decoder = (IsTiled() ? (TiffRasterDecoder)new TiffRenderer(this, reader, options, renderer, rect) : new TiffTileImage(this, reader, options, renderer, rect));
        // The decoder is disposed after WriteTiles returns or throws.
        using (decoder)
        {
            TileWriter2.WriteTiles(bounds, (IBoundsAware)decoder, (IContentSource)GetDecoderInfo());
        }
    }
}
