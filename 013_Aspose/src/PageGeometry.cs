/// <summary>
/// Holds a page rectangle in integer units with a horizontal and a vertical resolution, and derives
/// physical and converted sizes from them through UnitConverter2. Instances come only from the
/// static factories, which all feed one private constructor. A zero resolution on either axis
/// replaces both with 96 and marks the geometry as defaulted.
/// </summary>
internal sealed class PageGeometry
{
    private readonly int originX;
    private readonly int originY;
    private readonly int width;
    private readonly int height;
    private double dpiX;
    private double dpiY;
    private bool isDefaultDpi;

    private PageGeometry(int x, int y, int width, int height, double dpiX, double dpiY)
    {
        originX = x;
        originY = y;
        this.width = width;
        this.height = height;
        this.dpiX = dpiX;
        this.dpiY = dpiY;
        // Example: dpiX 300 with dpiY 0 stores 96 on both axes and drops the 300.
        if (dpiX == 0.0 || dpiY == 0.0)
        {
            isDefaultDpi = true;
            this.dpiX = 96.0;
            this.dpiY = 96.0;
        }
    }

    public static PageGeometry Empty()
    {
        return new PageGeometry(0, 0, 0, 0, 0.0, 0.0);
    }

    public static PageGeometry FromSize(int width, int height, double dpiX, double dpiY)
    {
        return new PageGeometry(0, 0, width, height, dpiX, dpiY);
    }

    public static PageGeometry FromBounds(int left, int top, int right, int bottom, double dpiX, double dpiY)
    {
        // Width and height are right minus left and bottom minus top; nothing checks the order, so
        // reversed bounds give negative sizes.
        int width = right - left;
        int height = bottom - top;
        return new PageGeometry(left, top, width, height, dpiX, dpiY);
    }

    public static PageGeometry FromPixels(int left, int top, int right, int bottom, int physicalWidth, int physicalHeight)
    {
        int width = right - left;
        int height = bottom - top;
        // Resolution is width divided by the inches returned for the physical size; a physical
        // size of 0 yields 0, which the constructor turns into the 96 default.
        double dpiX = ((physicalWidth != 0) ? (width / UnitConverter2.EmuToInches(physicalWidth)) : 0.0);
        double dpiY = ((physicalHeight != 0) ? (height / UnitConverter2.EmuToInches(physicalHeight)) : 0.0);
        return new PageGeometry(left, top, width, height, dpiX, dpiY);
    }

    public int OriginX()
    {
        return originX;
    }

    public int OriginY()
    {
        return originY;
    }

    public int Right()
    {
        return this.OriginX() + this.Width();
    }

    public int Bottom()
    {
        return this.OriginY() + this.Height();
    }

    public int Width()
    {
        return width;
    }

    public int Height()
    {
        return height;
    }

    public double DpiX()
    {
        return dpiX;
    }

    public double DpiY()
    {
        return dpiY;
    }

    public bool IsDefaultDpi()
    {
        return isDefaultDpi;
    }

    public double PhysicalWidth()
    {
        // Converts at the stored resolution, so a defaulted geometry converts at 96.
        return UnitConverter2.ToPointsAtDpi((double)width, dpiX);
    }

    public double PhysicalHeight()
    {
        return UnitConverter2.ToPointsAtDpi((double)height, dpiY);
    }

    public int PixelWidth()
    {
        // Rounds the result of PhysicalWidth, so it depends on the same resolution.
        return UnitConverter2.PointsToEmuRounded(PhysicalWidth());
    }

    public int PixelHeight()
    {
        return UnitConverter2.PointsToEmuRounded(PhysicalHeight());
    }

    public int DrawWidth()
    {
        return UnitConverter2.InchesToTwipsAtDpi((double)this.Width(), DpiX());
    }

    public int DrawHeight()
    {
        return UnitConverter2.InchesToTwipsAtDpi((double)this.Height(), DpiY());
    }

    public Aspose.Drawing.Size ToSize()
    {
        return new Aspose.Drawing.Size(width, height);
    }
}
