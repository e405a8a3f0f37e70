/*
 * Connects a raster canvas to a tile source built from the draw options; the constructor gives the
 * source the canvas data and bounds, resets it, and caches the canvas data if the source is dirty.
 * FillRegion copies each tile read for an area onto the canvas. Dispose flushes the remaining
 * tiles the same way before releasing the source, so the last tiles reach the canvas only on
 * disposal.
 */
using ZenviNor;
using ZenviNor.Primitives;
using System.IO;
using System;

internal sealed class TileRenderer5 : IRegionFiller, IDisposable
{
    private readonly RasterCanvas canvas;
    private readonly TileSourceBase tileSource;

    public TileRenderer5(RasterCanvas canvas, Rectangle bounds, IDrawOptions options)
    {
        this.canvas = canvas;
        // The cast throws InvalidCastException if the options produce a shape that is not a
        // TileSourceBase.
        tileSource = (TileSourceBase)ShapeBase.Create(options);
        tileSource.SetData(canvas.GetData());
        tileSource.SetBounds(bounds);
        tileSource.OnReset();
        if (tileSource.GetDirty())
        {
            canvas.CacheData();
        }
    }

    public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
    {
        var tiles = tileSource.ReadTiles(area, pixels);
        if (tiles != null)
        {
            foreach (var tile in tiles)
            {
                canvas.Layout(tile.Bounds(), tile.Values());
            }
        }
    }

    public void Dispose()
    {
        var tiles = tileSource.GetTiles();
        if (tiles != null)
        {
            foreach (var tile in tiles)
            {
                canvas.Layout(tile.Bounds(), tile.Values());
            }
        }

        tileSource.Dispose();
    }
}
