/*
 * Runs two pixel passes over a raster region, a CropTrimmer and a ContentBoundsTracker, and
 * combines their edges. ProcessRegion always feeds the trimmer. It feeds the tracker only when the
 * trimmer found bounds that stop short of the region's last row or column. HasBounds requires
 * both.
 */
using SelneNo;

internal sealed class ScanlineReader2 : RasterVisitorBase
{
    private readonly ContentBoundsTracker contentBounds;

    private readonly CropTrimmer cropTrimmer;

    internal ScanlineReader2(RasterImage image, int index) : base(image, index)
    {
        this.contentBounds = new ContentBoundsTracker(image, index);
        this.cropTrimmer = new CropTrimmer(image, index);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override bool HasBounds()
    {
        return this.cropTrimmer.HasBounds() && this.contentBounds.HasBounds();
    }

    internal int GetLastRow()
    {
        return this.cropTrimmer.GetTopEdge();
    }

    internal int GetLastColumn()
    {
        return this.cropTrimmer.GetLeftEdge();
    }

    internal int GetPlaneStart()
    {
        return this.contentBounds.GetBottom();
    }

    internal int GetPlaneEnd()
    {
        return this.contentBounds.GetRight();
    }

    public override void ProcessRegion(Rectangle rectangle)
    {
        RectangleTiler.ProcessRegion(rectangle, (IPixelSource)this.cropTrimmer, (IProgressSource)base.image);
        if (this.cropTrimmer.HasBounds())
        {
            // For a region at 0,0 of 100×50, the second pass runs if GetLastRow is under 49 or
            // GetLastColumn is under 99.
            if (this.GetLastRow() < rectangle.Y + rectangle.Height - 1 || this.GetLastColumn() < rectangle.X + rectangle.Width - 1)
            {
                RectangleTiler.ProcessRegion(rectangle, (IPixelSource)this.contentBounds, (IProgressSource)base.image);
            }
        }
    }

    internal override void Finish()
    {
        // Both helpers are finished, the trimmer first.
        this.cropTrimmer.Finish();
        this.contentBounds.Finish();
    }
}
