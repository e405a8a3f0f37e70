/// <summary>
/// Holds a view's settings: a rectangle kept as two Offset2D corners, separate double limits and
/// zoom factors, a mode from -1 to 2, and opacity and contrast from 0 to 100. The limits and zooms
/// are set from the corners only at construction and are later changed only by Configure, while Pan
/// moves only the corners, so the two drift apart after a pan. Out-of-range mode, opacity or
/// contrast values are ignored and the previous value is kept.
/// </summary>
internal sealed class ViewportSettings3
{
    private double opacity;

    private double contrast;

    private int mode;

    private double maxY;

    private double minY;

    private double zoomX;

    private double maxX;

    private double minX;

    private double zoomY;

    private Offset2D minPoint;

    private Offset2D maxPoint;

    internal ViewportSettings3()
    {
        SetMinPoint(new Offset2D(0f, 0f));
        // The default rectangle runs from (0, 0) to (7100, 9600).
        SetMaxPoint(new Offset2D(7100f, 9600f));
        // Every new instance starts in mode -1, with zoom 1 and opacity and contrast at 50, except
        // copies, which take the other instance's values.
        SetMode(-1);
        // The double limits are taken from the corners once here; later pans do not update them.
        SetMaxX(GetMaxPoint().GetX());
        SetMaxY(GetMaxPoint().GetY());
        SetMinX(GetMinPoint().GetX());
        SetMinY(GetMinPoint().GetY());
        SetZoomY(1.0);
        SetZoomX(1.0);
        SetOpacity(50.0);
        SetContrast(50.0);
    }

    internal ViewportSettings3(PageSetup2 pageSetup)
    {
        SetMinPoint(pageSetup.GetView().GetLowerLeft());
        SetMaxPoint(pageSetup.GetView().GetUpperRight());
        SetMode(-1);
        SetMaxX(GetMaxPoint().GetX());
        SetMaxY(GetMaxPoint().GetY());
        SetMinX(GetMinPoint().GetX());
        SetMinY(GetMinPoint().GetY());
        SetZoomY(1.0);
        SetZoomX(1.0);
        SetOpacity(50.0);
        SetContrast(50.0);
    }

    internal ViewportSettings3(ViewportSettings3 other)
    {
        SetMinPoint(other.GetMinPoint());
        SetMaxPoint(other.GetMaxPoint());
        SetMode(other.GetMode());
        SetMaxX(other.GetMaxX());
        SetMaxY(other.GetMaxY());
        SetMinX(other.GetMinX());
        SetMinY(other.GetMinY());
        SetZoomY(other.GetZoomY());
        SetZoomX(other.GetZoomX());
        SetOpacity(other.GetOpacity());
        SetContrast(other.GetContrast());
    }

    internal double GetMaxY()
    {
        return maxY;
    }

    private void SetMaxY(double value)
    {
        maxY = value;
    }

    internal double GetMinY()
    {
        return minY;
    }

    private void SetMinY(double value)
    {
        minY = value;
    }

    internal double GetZoomX()
    {
        return zoomX;
    }

    private void SetZoomX(double value)
    {
        zoomX = value;
    }

    internal double GetMaxX()
    {
        return maxX;
    }

    private void SetMaxX(double value)
    {
        maxX = value;
    }

    internal double GetMinX()
    {
        return minX;
    }

    private void SetMinX(double value)
    {
        minX = value;
    }

    internal double GetZoomY()
    {
        return zoomY;
    }

    private void SetZoomY(double value)
    {
        zoomY = value;
    }

    internal int GetMode()
    {
        return mode;
    }

    internal void SetMode(int value)
    {
        // Values outside -1 to 2 are ignored, so for example SetMode(3) keeps the current mode.
        if (value < -1 || value > 2)
        {
            return;
        }
        mode = value;
    }

    internal Offset2D GetMinPoint()
    {
        return minPoint;
    }

    internal void SetMinPoint(Offset2D value)
    {
        minPoint = value;
    }

    internal Offset2D GetMaxPoint()
    {
        return maxPoint;
    }

    internal void SetMaxPoint(Offset2D value)
    {
        maxPoint = value;
    }

    internal double GetOpacity()
    {
        return opacity;
    }

    private void SetOpacity(double value)
    {
        // The range is inclusive, so 0 and 100 are both accepted.
        if (value < 0.0 || value > 100.0)
        {
            return;
        }
        opacity = value;
    }

    internal double GetContrast()
    {
        return contrast;
    }

    private void SetContrast(double value)
    {
        if (value < 0.0 || value > 100.0)
        {
            return;
        }
        contrast = value;
    }

    /// <summary>
    /// In mode 2, right and top are stored as zoom factors instead of maximum limits. levels[0]
    /// sets opacity and levels[1] sets contrast; a shorter array leaves the missing ones unchanged,
    /// and a null array throws.
    /// </summary>
    internal void Configure(double left, double right, double bottom, double top, double[] levels)
    {
        SetMinX(left);
        SetMinY(bottom);
        if (GetMode() == 2)
        {
            SetZoomX(right);
            SetZoomY(top);
        }
        else
        {
            SetMaxX(right);
            SetMaxY(top);
        }
        if (levels.Length != 0)
        {
            SetOpacity(levels[0]);
        }
        if (levels.Length > 1)
        {
            SetContrast(levels[1]);
        }
    }

    internal void Pan(PageSetup2 pageSetup)
    {
        // Moves the rectangle onto the page view's lower-left and upper-right corners.
        Pan(pageSetup.GetView().GetLowerLeft(), pageSetup.GetView().GetUpperRight());
    }

    internal void Pan(Offset2D origin)
    {
        // Keeps the current width and height so the rectangle keeps its size when moved to the new
        // origin.
        float width = GetMaxPoint().GetX() - GetMinPoint().GetX();
        float height = GetMaxPoint().GetY() - GetMinPoint().GetY();
        SetMinPoint(origin);
        float x = GetMinPoint().GetX() + width;
        // A zero width would make max equal min, so it is widened by one unit. Example: corners
        // (0, 0) and (0, 10) panned to (5, 5) give x = 5, raised to 6, and y = 15.
        if (System.Math.Abs(x - GetMinPoint().GetX()) < 0.0001)
        {
            x += 1f;
        }
        float y = GetMinPoint().GetY() + height;
        if (System.Math.Abs(y - GetMinPoint().GetY()) < 0.0001)
        {
            y += 1f;
        }
        SetMaxPoint(new Offset2D(x, y));
    }

    internal void Pan(Offset2D min, Offset2D max)
    {
        SetMinPoint(min);
        float x = max.GetX();
        // Same one-unit widening as in the single-point Pan; only near equality to min is checked,
        // not whether max lies above min.
        if (System.Math.Abs(x - GetMinPoint().GetX()) < 0.0001)
        {
            x += 1f;
        }
        float y = max.GetY();
        if (System.Math.Abs(y - GetMinPoint().GetY()) < 0.0001)
        {
            y += 1f;
        }
        SetMaxPoint(new Offset2D(x, y));
    }
}
