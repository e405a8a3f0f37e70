/*
 * Decodes a TIFF image region by picking a renderer according to IsTiled, handing it the stored
 * payload, and passing it with the decoder info to TileWriter2.WriteTiles.
 */
using ZenviNor.FileFormats.Tiff.FileManagement;

namespace ZenviNor
{
    internal sealed class TiffImageDecoder : TiffTileDecoderBase
    {
        private byte[] payload;

        public byte[] GetPayload()
        {
            return payload;
        }

        public void SetPayload(byte[] palette)
        {
            payload = palette;
        }

        public override void Decode(TiffStreamReader reader, Rectangle tileBounds, IRegionFiller tiffTile)
        {
            IBoundsAware renderer;
            // Untiled images use TiffImageLoader and tiled ones TiffTileRenderer6; a renderer that
            // is an IDataHolder gets the memory strategy after construction.
            if (!IsTiled())
            {
                renderer = new TiffImageLoader(this, reader, tiffTile, payload);
            }
            else
            {
                renderer = new TiffTileRenderer6(this, reader, tiffTile, payload);
            }

            if (renderer is IDataHolder dataHolder)
            {
                dataHolder.SetData(GetImageData().GetMemoryStrategy());
            }

            TileWriter2.WriteTiles(tileBounds, renderer, GetDecoderInfo());
        }

        public override void Decode(TiffStreamReader reader, Rectangle tileBounds, RenderOptions6 decoder, IRenderOptions2 imageNumber)
        {
            IBoundsAware renderer;
            // This overload passes the memory strategy into the renderer constructors, together
            // with both option objects, instead of through IDataHolder.
            if (!IsTiled())
            {
                renderer = new TiffTileRenderer3(this, reader, payload, decoder, imageNumber, GetImageData().GetMemoryStrategy());
            }
            else
            {
                renderer = new TiffFrameReader(this, reader, payload, GetTileInfo(), decoder, imageNumber, GetImageData().GetMemoryStrategy());
            }

            TileWriter2.WriteTiles(tileBounds, renderer, GetDecoderInfo());
        }
    }
}
