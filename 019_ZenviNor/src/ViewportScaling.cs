/*
 * Converts between a layer's pixel view bounds and scaled units, using TileSize over GridSize with
 * a fixed factor of 100, and sets a new viewport from a rectangle given in those units.
 */
using ZenviNor;
using System;

internal static class ViewportScaling
{
    /// <summary>
    /// Gets the view bounds in scaled units.
    /// </summary>
    public static RectangleF GetScaledBounds(ImageLayerState container)
    {
        float offsetUnits = ScaleValue(container.ViewBounds2().Left,
                container.TileSize2().Width, container.GridSize2().Width);
        float offsetScreen = ScaleValue(container.ViewBounds2().Top,
            container.TileSize2().Height, container.GridSize2().Height);
        // Width and height get 1 added before scaling; SetViewport and ScaleRectangle subtract 1
        // when converting the other way.
        float widthUnits = ScaleValue(container.ViewBounds2().Width + 1,
            container.TileSize2().Width, container.GridSize2().Width);
        float heightUnits = ScaleValue(container.ViewBounds2().Height + 1,
             container.TileSize2().Height, container.GridSize2().Height);
        return new RectangleF(offsetUnits,
            offsetScreen,
            widthUnits,
            heightUnits
            );
    }

    public static void SetViewport(ImageLayerState container, Rectangle bounds, bool checkBounds)
    {
        // The requested bounds are checked against the scaled size moved to the origin, so
        // bounds.X and bounds.Y act as offsets.
        RectangleF containerRect = GetScaledBounds(container);
        containerRect.X = 0;
        containerRect.Y = 0;
        if (checkBounds)
        {
            if (!containerRect.Contains(bounds))
            {
                throw new ArgumentOutOfRangeException(
                    ResourceStrings2.GetString(-923685151),
                    ResourceStrings2.GetString(-923685130)
                );
            }
        }

        Rectangle bpb = container.ClipBounds();
        container.ViewBounds2();

        // The offsets are added to the clip origin, and the sum becomes the new clip bounds.
        Rectangle newBounds = new Rectangle(bpb.X + bounds.X, bpb.Y + bounds.Y,
            bounds.Width, bounds.Height);

        double scaleX = container.TileSize2().Width / (double)container.GridSize2().Width;
        double scaleY = container.TileSize2().Height / (double)container.GridSize2().Height;

        // This is the inverse of ScaleValue without rounding up: a scale of 300/1000 = 0.3 maps X
        // 3 to 3 * 100 / 0.3 = 1000, and width 4 to round(300 / 0.3) = 1000.
        Rectangle pixelBounds = new Rectangle(
            (int)((newBounds.X * 100) / scaleX), (int)((newBounds.Y * 100) / scaleY),
            (int)Math.Round(((newBounds.Width - 1) * 100d) / scaleX),
            (int)Math.Round(((newBounds.Height - 1) * 100d) / scaleY));

        container.SetClipBounds(newBounds);
        container.SetViewBounds(pixelBounds);
    }
    public static Rectangle ScaleRectangle(Rectangle rect, Size container, Size source)
    {
        // The ratios keep their fractional part; for example 1000/300 gives about 3.33.
        double scaleX = (double)container.Width / source.Width;
        double scaleY = (double)container.Height / source.Height;
        // Same mapping as pixelBounds, run the other way: with container 300 and source 1000, X
        // 1000 gives 10 * 0.3 = 3 and width 1001 gives round(10 * 0.3) = 3.
        return new Rectangle(
        (int)(rect.X / 100d * scaleX),
        (int)(rect.Y / 100d * scaleY),
        (int)Math.Round((rect.Width - 1) / 100d * scaleX),
        (int)Math.Round((rect.Height - 1) / 100d * scaleY));
    }
    /// <summary>
    /// Rounds up: pixelPath 250, scaleFactor 300 and contUnits 1000 give 75000 / 100000 = 0.75,
    /// which becomes 1.
    /// </summary>
    private static int ScaleValue(float pixelPath, int scaleFactor, int contUnits)
    {
        return (int)Math.Ceiling((pixelPath * scaleFactor) / (contUnits * 100d));
    }
}
