internal abstract partial class ClippedRasterSource : ClippedSourceBase {
    protected readonly SelneNo.Rectangle Bounds;

    protected readonly SelneNo.Point Offset;

    protected readonly bool NeedsClipping;

    private int processedRows;

    /// <summary>
    /// Stays -1 until AcceptRegion sees its first region; that region's width then becomes the
    /// required width for every later region.
    /// </summary>
    protected int ExpectedWidth = -1;

    public ClippedRasterSource(SelneNo.RasterImage image, SelneNo.Rectangle bounds, SelneNo.ImageOptionsBase options, bool allowClipping = true) : base(image, bounds)
    {
        // The negated bounds origin: adding it moves an image-space point into bounds-relative
        // space, so bounds at (50, 20) turn (60, 25) into (10, 5).
        Offset = new SelneNo.Point(-bounds.X, -bounds.Y);
        Bounds = bounds;
        SelneNo.Rectangle visible = SelneNo.Rectangle.Intersect(image.Bounds, bounds);
        // True when the image covers only part of bounds; a false allowClipping forces it off. For
        // example, a 100x100 image with bounds (50, 50, 100, 100) is visible over only 50x50.
        NeedsClipping = (visible.Width < bounds.Width || visible.Height < bounds.Height) & allowClipping;
    }

    public int GetProcessedRows()
    {
        return processedRows;
    }

    protected void SetProcessedRows(int rows)
    {
        processedRows = rows;
    }

    public virtual void FlushRemainingRows()
    {
        SelneNo.Rectangle bounds = Bounds;
        // Rows after the processed count go to ProcessRows only when clipping is needed. With
        // Height 10 and 6 rows processed, this passes rows from y 6 with height 4.
        int remaining = bounds.Height - GetProcessedRows();
        if (NeedsClipping && remaining > 0)
        {
            int x = 0;
            int y = GetProcessedRows();
            bounds = Bounds;
            SelneNo.Rectangle rows = new SelneNo.Rectangle(x, y, bounds.Width, remaining);
            ProcessRows(rows);
        }
    }

    protected SelneNo.IObjectWithBounds CreateClippedView()
    {
        SelneNo.Rectangle view = SelneNo.Rectangle.Intersect(bers().Bounds, base.Bounds);
        view.Offset(Offset);
        return new BoundedObjectWrapper(view);
    }

    protected void AcceptRegion(SelneNo.Rectangle region)
    {
        if (ExpectedWidth < 0)
        {
            ExpectedWidth = region.Width;
        }
        else if (ExpectedWidth != region.Width)
        {
            throw new SelneNo.CoreExceptions.FrameworkException(StringTable.GetString(1522786567));
        }

        // A gap between the processed count and the region's top is passed to ProcessRows before
        // returning.
        if (GetProcessedRows() < region.Y)
        {
            SelneNo.Rectangle missing = new SelneNo.Rectangle(0, GetProcessedRows(), Bounds.Width, region.Y - GetProcessedRows());
            ProcessRows(missing);
        }
    }
}
