/*
 * Contract for blitters: compute a rectangle from given bounds, and render from a palette and tile
 * cache into a bitmap, an int list, a long array or raw bytes.
 */
using System.Collections.Generic;
using SelneNo;

internal abstract class PixelBlitterBase {
    public abstract Rectangle GetBoundsFor(Rectangle bounds);
    public abstract void Render(System.Drawing.Bitmap bitmap, IColorPalette palette, BoundsTileCache cache);
    public abstract void Render(IList<int> pixels, Rectangle bounds, IObjectWithBounds target, IColorPalette palette, BoundsTileCache cache);
    public abstract void RenderLongs(long[] pixels, Rectangle bounds, IObjectWithBounds target, IColorPalette palette, BoundsTileCache cache);
    public abstract void Render(byte[] data, RawDataSettings settings, Rectangle bounds, IObjectWithBounds target, BoundsTileCache cache, object state, ColorTransformContext context);
}
