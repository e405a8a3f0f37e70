/// <summary>
/// Holds a pixel rectangle together with its horizontal and vertical resolution, and is built only
/// through the static factories. The values are set once in the private constructor. A zero
/// resolution on either axis switches both axes to 96 and sets the default flag. Right and Bottom
/// are computed as origin plus size. The scaled, pixel and device sizes pass width or height with
/// the matching resolution to UnitConversion, so they always use the substituted 96 when the
/// default applies.
/// </summary>
internal sealed class ImageBounds2
{
    private readonly int x;

    private readonly int y;

    private readonly int width;

    private readonly int height;

    private double dpiX;

    private double dpiY;

    private bool defaultResolution;

    private ImageBounds2(int x, int y, int width, int height, double dpiX, double dpiY)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
        this.dpiX = dpiX;
        this.dpiY = dpiY;
        // Both axes are replaced even if only one is zero; for example, (300, 0) becomes (96, 96)
        // with defaultResolution true.
        if (dpiX == 0.0 || dpiY == 0.0)
        {
            defaultResolution = true;
            this.dpiX = 96.0;
            this.dpiY = 96.0;
        }
    }

    public static ImageBounds2 Empty()
    {
        return new ImageBounds2(0, 0, 0, 0, 0.0, 0.0);
    }

    public static ImageBounds2 Create(int width, int height, double dpiX, double dpiY)
    {
        return new ImageBounds2(0, 0, width, height, dpiX, dpiY);
    }

    public static ImageBounds2 Create(int left, int top, int right, int bottom, double dpiX, double dpiY)
    {
        // Width and height are plain differences, so right 50 and left 10 give 40. Reversed edges
        // are not checked and produce a negative size.
        int width = right - left;
        int height = bottom - top;
        return new ImageBounds2(left, top, width, height, dpiX, dpiY);
    }

    public static ImageBounds2 CreateScaled(int left, int top, int right, int bottom, int physicalWidth, int physicalHeight)
    {
        int width = right - left;
        int height = bottom - top;
        // The resolution is pixels divided by the physical extent converted by EmuToInches; 960
        // pixels over an extent worth 10 inches gives 96. A zero extent yields 0, which the
        // constructor turns into the 96 default.
        double dpiX = ((physicalWidth != 0) ? ((double)width / UnitConversion.EmuToInches(physicalWidth)) : 0.0);
        double dpiY = ((physicalHeight != 0) ? ((double)height / UnitConversion.EmuToInches(physicalHeight)) : 0.0);
        return new ImageBounds2(left, top, width, height, dpiX, dpiY);
    }

    public int X()
    {
        return x;
    }

    public int Y()
    {
        return y;
    }

    public int Right()
    {
        return X() + Width();
    }

    public int Bottom()
    {
        return Y() + Height();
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

    public bool IsDefaultResolution()
    {
        return defaultResolution;
    }

    public double ScaledWidth()
    {
        return UnitConversion.ToPoints(width, dpiX);
    }

    public double ScaledHeight()
    {
        return UnitConversion.ToPoints(height, dpiY);
    }

    /// <summary>
    /// Converts the point size from ScaledWidth again through PointsToEmuRounded, so it depends on
    /// dpiX as well as width.
    /// </summary>
    public int PixelWidth()
    {
        return UnitConversion.PointsToEmuRounded(ScaledWidth());
    }

    public int PixelHeight()
    {
        return UnitConversion.PointsToEmuRounded(ScaledHeight());
    }

    public int DeviceWidth()
    {
        return UnitConversion.RatioToTwipsRounded(Width(), DpiX());
    }

    public int DeviceHeight()
    {
        return UnitConversion.RatioToTwipsRounded(Height(), DpiY());
    }

    public PixelPoint ToSize()
    {
        return new PixelPoint(width, height);
    }
}
