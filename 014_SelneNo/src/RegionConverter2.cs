/// <summary>
/// Converts a Region into EMF region data, a WMF region, or its bounding rectangle. Each method
/// turns the region into a GDI+ region, reads its scan rectangles, and builds its output from them.
/// EMF gets integer rectangles plus their union, while WMF gets one scan object per rectangle plus
/// the result of GetBounds. EMF coordinates are truncated by int casts, while WMF coordinates go
/// through Math.Round.
/// </summary>
internal static class RegionConverter2
{
    /// <summary>
    /// Serves as the bounds GetBounds returns when a region yields no scans.
    /// </summary>
    private static SelneNo.RectangleF unboundedRect = new SelneNo.RectangleF(-3.4028235E+38f, -3.4028235E+38f, 3.4028235E+38f, 3.4028235E+38f);

    public static SelneNo.RectangleF GetUnbounded()
    {
        return unboundedRect;
    }

    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionData ToEmfRegionData(SelneNo.Region region)
    {
        System.Drawing.RectangleF[] scans;
        using (var gdiRegion = SelneNo.Extensions.RegionExtensions.ToGdiRegion(region))
        {
            // The scans are read inside the using block, before the GDI region is disposed.
            scans = gdiRegion.GetRegionScans(MatrixHelper3.GetIdentityMatrix());
        }
        int index;
        SelneNo.Rectangle[] rects;
        System.Drawing.RectangleF bounds;
        int count;
        // An empty region produces zero rectangles and empty bounds.
        if (scans == null || scans.Length == 0)
        {
            count = 0;
            bounds = System.Drawing.RectangleF.Empty;
            rects = new SelneNo.Rectangle[0];
        }
        else
        {
            count = scans.Length;
            if (scans.Length == 1)
            {
                bounds = scans[0];
                rects = new SelneNo.Rectangle[]
                {
                    new SelneNo.Rectangle((int)scans[0].X, (int)scans[0].Y, (int)scans[0].Width, (int)scans[0].Height)
                };
            }
            else
            {
                bounds = scans[0];
                rects = new SelneNo.Rectangle[count];
                // int casts truncate toward zero, so a scan at X 2.7 with width 3.9 becomes X 2
                // with width 3.
                rects[0] = new SelneNo.Rectangle((int)scans[0].X, (int)scans[0].Y, (int)scans[0].Width, (int)scans[0].Height);
                for (index = 1; index < scans.Length; index++)
                {
                    // The bounds grow to the union of all scans: (0, 0, 10, 5) and (2, 5, 4, 3)
                    // give (0, 0, 10, 8).
                    bounds = System.Drawing.RectangleF.Union(bounds, scans[index]);
                    rects[index] = new SelneNo.Rectangle((int)scans[index].X, (int)scans[index].Y, (int)scans[index].Width, (int)scans[index].Height);
                }
            }
        }

        // CountRects equals the number of rectangles in Data, and the bounds are truncated the
        // same way.
        return new SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionData()
        {
            Data = rects, RegionDataHeader = new SelneNo.FileFormats.Emf.Emf.Objects.EmfRegionDataHeader()
            {
                CountRects = count, Bounds = new SelneNo.Rectangle((int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height)
            }
        };
    }

    public static SelneNo.FileFormats.Wmf.Objects.WmfRegion ToWmfRegion(SelneNo.Region region)
    {
        System.Drawing.RectangleF[] scans;
        using (var gdiRegion = SelneNo.Extensions.RegionExtensions.ToGdiRegion(region))
        using (var matrix = new System.Drawing.Drawing2D.Matrix())
        {
            // A new Matrix is the identity, so the scan coordinates are those of the region
            // itself.
            scans = gdiRegion.GetRegionScans(matrix);
        }
        // GetBounds converts the region again rather than reusing these scans, and for an empty
        // region it yields the unbounded rectangle.
        SelneNo.RectangleF bounds = GetBounds(region);
        SelneNo.FileFormats.Wmf.Objects.WmfRegion result = new SelneNo.FileFormats.Wmf.Objects.WmfRegion();
        result.BoundingRectangle = SelneNo.Rectangle.Round(bounds);
        result.ObjectType = 6;
        // An empty region returns with only the bounding rectangle and the object type set.
        if (scans.Length == 0)
        {
            return result;
        }

        // AScans holds one entry per scan rectangle.
        result.AScans = new SelneNo.FileFormats.Wmf.Objects.WmfScanObject[scans.Length];
        for (int index = 0; index < scans.Length; index++)
        {
            result.AScans[index] = new SelneNo.FileFormats.Wmf.Objects.WmfScanObject();
            // Each WMF scan stores a single scan line, the scan's left and right edges, together
            // with its top and bottom.
            result.AScans[index].ScanLines = new SelneNo.Point[1];
            SelneNo.Point location = new SelneNo.Point((int)System.Math.Round((double)scans[index].Left), (int)System.Math.Round((double)scans[index].Right));
            result.AScans[index].ScanLines[0] = location;
            // Math.Round uses banker's rounding here, so 2.5 becomes 2 and 3.5 becomes 4.
            result.AScans[index].Top = (int)System.Math.Round((double)scans[index].Top);
            result.AScans[index].Bottom = (int)System.Math.Round((double)scans[index].Bottom);
        }

        return result;
    }

    public static SelneNo.RectangleF GetBounds(SelneNo.Region region)
    {
        System.Drawing.RectangleF[] scans;
        using (var gdiRegion = SelneNo.Extensions.RegionExtensions.ToGdiRegion(region))
        using (var matrix = new System.Drawing.Drawing2D.Matrix())
        {
            scans = gdiRegion.GetRegionScans(matrix);
        }
        if (scans == null || scans.Length == 0)
        {
            return unboundedRect;
        }

        // A single scan is its own bounds.
        if (scans.Length == 1)
        {
            return new SelneNo.RectangleF(scans[0].X, scans[0].Y, scans[0].Width, scans[0].Height);
        }

        System.Drawing.RectangleF bounds = scans[0];
        for (int index = 1; index < scans.Length; index++)
        {
            bounds = System.Drawing.RectangleF.Union(bounds, scans[index]);
        }

        return new SelneNo.RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }
}
