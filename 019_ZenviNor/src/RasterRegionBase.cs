using System;
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Base for sinks that fill a pixel region from tiles produced by the owner's quality setting.
/// </summary>
internal abstract class RasterRegionBase : ResamplerBase
{
    private ExportOptions2 owner;

    /// <summary>
    /// Gets the export options.
    /// </summary>
    /// <returns>The export options.</returns>
    public ExportOptions2 GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Sets the export options.
    /// </summary>
    /// <param name="value">The export options.</param>
    public void SetOwner(ExportOptions2 value)
    {
        owner = value;
    }

    /// <summary>
    /// Copies a boundary area.
    /// </summary>
    /// <param name="rectangle">The rectangle.</param>
    /// <param name="pixels">An array of integers that represents colors.</param>
    /// <param name="location">The location.</param>
    /// <param name="end">The end point.</param>
    /// <returns>An array of integers that represent colors.</returns>
    protected int[] CopyRegion(Rectangle rectangle, int[] pixels, Point location, Point end)
    {
        // With no owner, or no tile source for the quality, the pixels are returned unchanged.
        if (GetOwner() == null) return pixels;
        var tileSource = (TileSourceBase)ShapeBase.Create(GetOwner().GetQuality());
        if (tileSource == null) return pixels;
        tileSource.SetBounds(rectangle);
        tileSource.OnReset();
        IEnumerable<BoundsBuffer> tiles = tileSource.ReadTiles(rectangle, pixels);
        // When ReadTiles returns null, the source's own tiles are used instead.
        if (tiles == null)
        {
            tiles = tileSource.GetTiles();
        }
        foreach (BoundsBuffer tile in tiles)
        {
            var rect = tile.Bounds();
            // A tile spanning the full row width is copied in one block; any other tile is copied
            // row by row. For example, a tile at left 10 and top 5 in a rectangle at 0,0 that is
            // 100 wide starts at offset 5*100+10 = 510.
            if (rect.Left == rectangle.Left && rect.Width == rectangle.Width)
            {
                Array.Copy(tile.Values(), 0, pixels, (rect.Top - rectangle.Top) * rectangle.Width, rect.Width * rect.Height);
            }
            else
            {
                for (var i = 0; i < tile.Bounds().Height; i++)
                {
                    Array.Copy(tile.Values(), i * tile.Bounds().Width, pixels,
                        (i + tile.Bounds().Top - rectangle.Top) * rectangle.Width
                        + tile.Bounds().Left - rectangle.Left, tile.Bounds().Width);
                }
            }
        }
        // The tile source is not disposed if a copy throws.
        tileSource.Dispose();
        return pixels;
    }
}
