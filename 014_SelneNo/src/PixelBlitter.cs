/*
 * Draws an indexed raster into caller buffers and picks a centered tile for a bounds rectangle.
 * Each Render variant intersects the raster's bounds with the requested bounds and returns on an
 * empty overlap. Otherwise it passes the source bounds, the buffer and the requested bounds to the
 * cache, when there is one, before filling the overlap. The int and long variants read palette
 * colors and copy them row by row; the raw variant hands the bytes to the raster. The raster is
 * built once, from the first source's bounds, and reused on later calls.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class PixelBlitter : PixelBlitterBase
{
    private IndexedRaster2 raster;

    public override void Render(IList<int> pixels, Rectangle bounds, IObjectWithBounds source, IColorPalette palette, BoundsTileCache cache)
    {
        IndexedRaster2 indexedRaster = GetRaster(source);
        Rectangle area = Rectangle.Intersect(indexedRaster.GetBounds(), bounds);
        if (area.Width == 0 || area.Height == 0)
        {
            return;
        }
        cache?.WriteIntListTile(source.Bounds, pixels, bounds);
        int[] indexes = indexedRaster.ReadIndexes(area, palette);
        Point offset = area.Location;
        // Offset is the overlap's position inside the target buffer, whose row stride is
        // bounds.Width. Take bounds at (10, 20) with width 100 and an overlap at (30, 25) with
        // width 40: offset is (20, 5). Row 0 then goes to index 5 × 100 + 20 = 520 from source
        // index 0, and row 1 to 620 from source index 40.
        offset.Offset(-bounds.X, -bounds.Y);
        int targetY = offset.Y;
        int sourceY = 0;
        int width = area.Width;
        for (int row = 0; row < area.Height; row++)
        {
            int targetIndex = targetY++ * bounds.Width + offset.X;
            int sourceIndex = sourceY++ * width;
            PixelArrayCopier.CopyPixels(pixels, targetIndex, indexes, sourceIndex, width, palette);
        }
    }

    public override void Render(byte[] data, RawDataSettings settings, Rectangle bounds, IObjectWithBounds source, BoundsTileCache cache, object state, ColorTransformContext context)
    {
        IndexedRaster2 indexedRaster = GetRaster(source);
        Rectangle area = Rectangle.Intersect(indexedRaster.GetBounds(), bounds);
        if (area.Width == 0 || area.Height == 0)
        {
            return;
        }
        cache?.WriteRawTile(source.Bounds, data, bounds, settings);
        indexedRaster.WritePixels(area, data, bounds, settings, state, context);
    }

    public override void RenderLongs(long[] pixels, Rectangle bounds, IObjectWithBounds source, IColorPalette palette, BoundsTileCache cache)
    {
        IndexedRaster2 indexedRaster = GetRaster(source);
        Rectangle area = Rectangle.Intersect(indexedRaster.GetBounds(), bounds);
        if (area.Width == 0 || area.Height == 0)
        {
            return;
        }
        cache?.WriteLongTile(source.Bounds, pixels, bounds);
        // The 32-bit ARGB values are widened to 64-bit to match the long target buffer.
        long[] indexes = Argb64PixelLoaderAdapter.Argb32ToArgb64(indexedRaster.ReadIndexes(area, palette));
        Point offset = area.Location;
        offset.Offset(-bounds.X, -bounds.Y);
        int targetY = offset.Y;
        int sourceY = 0;
        int width = area.Width;
        for (int row = 0; row < area.Height; row++)
        {
            int targetIndex = targetY++ * bounds.Width + offset.X;
            int sourceIndex = sourceY++ * width;
            PixelArrayCopier.CopyPixels(pixels, targetIndex, indexes, sourceIndex, width, palette);
        }
    }

    public override Rectangle GetBoundsFor(Rectangle bounds)
    {
        Rectangle result = bounds;
        // For a large image the tile starts at the threshold size. It becomes a square with
        // GetTileSide of the longer side only when that fits both dimensions.
        if (RasterizerProvider.IsLargeImage(bounds))
        {
            result.Size = RasterizerProvider.LargeImageThreshold;
            int side = GetTileSide(Math.Max(bounds.Width, bounds.Height));
            if (side <= bounds.Width && side <= bounds.Height)
            {
                result.Size = new Size(side, side);
            }
        }
        else
        {
            // Otherwise the tile is a square of the shorter side. Each dimension is replaced by
            // its GetTileSide only when that exceeds the threshold width.
            int side = Math.Min(result.Width, result.Height);
            result.Height = side;
            result.Width = side;
            if (GetTileSide(bounds.Width) > RasterizerProvider.LargeImageThreshold.Width)
            {
                result.Width = GetTileSide(bounds.Width);
            }
            if (GetTileSide(bounds.Height) > RasterizerProvider.LargeImageThreshold.Width)
            {
                result.Height = GetTileSide(bounds.Height);
            }
        }
        Size size = result.Size;
        // Centers the tile inside bounds: a 300 × 300 tile in 400 × 300 bounds moves 50 right and
        // 0 down.
        result.X += (bounds.Width - size.Width) / 2;
        result.Y += (bounds.Height - size.Height) / 2;
        return result;
    }

    private static int GetTileSide(int length)
    {
        // Uses 4% of the length when that reaches the threshold width, otherwise the threshold,
        // capped by the length itself. With a threshold width of 100: 5000 gives 200, 1000 gives
        // 100 and 60 gives 60.
        double scaled = length * 0.04;
        int threshold = RasterizerProvider.LargeImageThreshold.Width;
        if (scaled >= threshold)
        {
            return (int)(length * 0.04);
        }
        return length >= threshold ? threshold : length;
    }

    private IndexedRaster2 GetRaster(IObjectWithBounds source)
    {
        if (raster != null)
        {
            return raster;
        }
        return raster = new IndexedRaster2().CropTo(source.Bounds) as IndexedRaster2;
    }
}
