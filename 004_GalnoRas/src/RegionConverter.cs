/// <summary>
/// Converts a Region2 into a PathBuilder made only of rectangles. It builds a System.Drawing
/// region, reads that region's scans with an identity matrix, and adds one path figure per scan
/// rectangle.
/// </summary>
[MetadataAttribute("Manual porting by design.")]
internal static class RegionConverter
{
    private sealed class RegionHelper : ISettingsApplier
    {
        private System.Drawing.Region region;
    }

    public static PathBuilder RegionToRectangles(Region2 source)
    {
        PathBuilder result = new PathBuilder();
        System.Drawing.RectangleF[] regionScans;
        // The region and the matrix are disposed before the loop; the scan array holds RectangleF
        // values, so it remains usable afterwards.
        using (System.Drawing.Region region = BuildRegion(source))
        {
            using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
            {
                // A new Matrix is the identity, so the scans keep the region's own coordinates.
                regionScans = region.GetRegionScans(matrix);
            }
        }
        foreach (System.Drawing.RectangleF rectangle in regionScans)
        {
            result.Segments().Add(PathFigure.bbvp(rectangle));
        }
        return result;
    }

    private static System.Drawing.Region BuildRegion(Region2 source)
    {
        return new RegionHelper().afpy(source);
    }
}
