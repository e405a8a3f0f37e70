/*
 * Chooses a render tile by size, and sends pixel reads and writes to a new RasterData on each
 * call.
 */
using SelneNo;

internal sealed class RasterCodecSelector : RasterSource
{
    public override RasterSource CropTo(Rectangle bounds)
    {
        int width = bounds.Width;
        int height = bounds.Height;
        RenderTile tile = new RasterData();
        // RasterData is tried first, then SmallTileSettings (156 × 39 by default). The first one
        // whose size fits within the bounds is returned, and null when neither fits.
        if (width >= tile.GetWidth() && height >= tile.GetHeight())
        {
            return tile;
        }
        tile = new SmallTileSettings();
        if (width >= tile.GetWidth() && height >= tile.GetHeight())
        {
            return tile;
        }
        return null;
    }

    public override void WritePixels(Rectangle destinationBounds, byte[] data, Rectangle sourceBounds, RawDataSettings settings, object state, ColorTransformContext context)
    {
        new RasterData().WritePixels(destinationBounds, data, sourceBounds, settings, state, context);
    }

    public override int[] ReadIndexes(Rectangle bounds, IColorPalette palette)
    {
        return new RasterData().ReadIndexes(bounds, palette);
    }
}
