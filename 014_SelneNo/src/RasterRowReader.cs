/*
 * Runs a region through two bounds trackers of one image, one for trim bounds and one for raster
 * bounds, and reports their current positions. The operation applies only while both trackers can,
 * and Commit commits the trim tracker before the raster one.
 */
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class RasterRowReader : ImageOperation
{
    private readonly RasterBoundsTracker rasterBounds;

    private readonly TrimBoundsTracker trimBounds;

    internal RasterRowReader(RasterImage image, int topLeftXImage)
        : base(image, topLeftXImage)
    {
        rasterBounds = new RasterBoundsTracker(image, topLeftXImage);
        trimBounds = new TrimBoundsTracker(image, topLeftXImage);
    }

    [SpecialName]
    internal override bool CanApply()
    {
        if (!trimBounds.CanApply())
        {
            return false;
        }
        return rasterBounds.CanApply();
    }

    internal int GetCurrentRow()
    {
        return trimBounds.GetTop();
    }

    internal int GetCurrentColumn()
    {
        return trimBounds.GetLeft();
    }

    internal int GetRasterRow()
    {
        return rasterBounds.GetBottomBound();
    }

    internal int GetRasterColumn()
    {
        return rasterBounds.GetRightBound();
    }

    public override void ProcessRegion(Rectangle rectangle)
    {
        TileProcessor.Process(rectangle, trimBounds, ProgressSource);
        // The raster tracker runs only while the trim tracker can still apply and its top is
        // before the region's last row or its left is before the last column. For a region at (0,
        // 0) sized 100 by 50, that means top below 49 or left below 99.
        if (trimBounds.CanApply() && (GetCurrentRow() < rectangle.Y + rectangle.Height - 1 || GetCurrentColumn() < rectangle.X + rectangle.Width - 1))
        {
            TileProcessor.Process(rectangle, rasterBounds, ProgressSource);
        }
    }

    internal override void Commit()
    {
        trimBounds.Commit();
        rasterBounds.Commit();
    }
}
