/*
 * Pixel rectangle with horizontal and vertical resolution, built only through static factories
 * because the constructor is private; nothing changes it afterwards. A zero resolution on either
 * axis switches both axes to 96 and marks the result as default. Physical and converted sizes are
 * derived from the pixel size and resolution through UnitConverter2.
 */
using System.Drawing;

internal sealed class ResolutionRect
{
    readonly int m_left;
    readonly int m_top;
    readonly int m_width;
    readonly int m_height;
    double m_dpiX;
    double m_dpiY;
    bool m_isDefaultDpi;

    ResolutionRect(int leftPixels, int topPixels, int widthPixels, int heightPixels, double dpiX, double dpiY)
    {
        this.m_left = leftPixels;
        this.m_top = topPixels;
        this.m_width = widthPixels;
        this.m_height = heightPixels;

        this.m_dpiX = dpiX;
        this.m_dpiY = dpiY;

        // Both axes are reset even if only one is zero: dpiX 300 with dpiY 0 gives 96 by 96,
        // dropping the 300.
        if (dpiX == 0d || dpiY == 0d)
        {
            m_isDefaultDpi = true;
            this.m_dpiX = 96d; //default dpi
            this.m_dpiY = 96d; //default dpi
        }
    }

    public static ResolutionRect Empty()
    {
        return new ResolutionRect(0, 0, 0, 0, 0d, 0d);
    }

    public static ResolutionRect FromSizeAndResolution(int widthPixels, int heightPixels, double dpiX, double dpiY)
    {
        return new ResolutionRect(0, 0, widthPixels, heightPixels, dpiX, dpiY);
    }

    public static ResolutionRect FromBoundsAndResolution(int left, int top, int right, int bottom, double dpiX, double dpiY)
    {
        // Right and bottom become sizes by subtraction: left 10 and right 110 give width 100, and
        // a right below left gives a negative width.
        int w = right - left;
        int h = bottom - top;
        return new ResolutionRect(left, top, w, h, dpiX, dpiY);
    }

    /// <param name="left">x coordinate, in pixels</param>
    /// <param name="top">y coordinate, in pixels</param>
    /// <param name="right">right, in pixels</param>
    /// <param name="bottom">bottom, in pixels</param>
    public static ResolutionRect FromBoundsAndPixelCounts(int left, int top, int right, int bottom, int horzResolution, int vertResolution)
    {
        int w = right - left;
        int h = bottom - top;
        // A zero resolution yields 0 dpi instead of a division, and the constructor then replaces
        // it with 96 on both axes.
        double dpixf = horzResolution != 0 ? (double)w / UnitConverter2.aexj(horzResolution) : 0d;
        double dpiyf = vertResolution != 0 ? (double)h / UnitConverter2.aexj(vertResolution) : 0d;

        return new ResolutionRect(left, top, w, h, dpixf, dpiyf);
    }

    public int GetLeft()
    {
        return this.m_left;
    }

    public int GetTop()
    {
        return this.m_top;
    }

    /// <summary>
    /// Right and bottom are derived from origin plus size, so they match the values passed to
    /// FromBoundsAndResolution.
    /// </summary>
    public int GetRight()
    {
        return this.GetLeft() + this.GetWidth();
    }

    public int GetBottom()
    {
        return this.GetTop() + this.GetHeight();
    }

    public int GetWidth()
    {
        return this.m_width;
    }

    public int GetHeight()
    {
        return this.m_height;
    }

    public double GetHorizontalDpi()
    {
        return this.m_dpiX;
    }

    public double GetVerticalDpi()
    {
        return this.m_dpiY;
    }

    public bool IsDefaultResolution()
    {
        return this.m_isDefaultDpi;
    }

    public double GetPhysicalWidth()
    {
        // Uses the resolution as stored, so a defaulted rectangle computes with 96.
        return UnitConverter2.atss((double)m_width, m_dpiX);
    }

    public double GetPhysicalHeight()
    {
        return UnitConverter2.atss((double)m_height, m_dpiY);
    }

    public int GetRoundedPhysicalWidth()
    {
        return UnitConverter2.attb(GetPhysicalWidth());
    }

    public int GetRoundedPhysicalHeight()
    {
        return UnitConverter2.attb(GetPhysicalHeight());
    }

    public int GetConvertedWidth()
    {
        return UnitConverter2.aexe((double)GetWidth(), GetHorizontalDpi());
    }

    public int GetConvertedHeight()
    {
        return UnitConverter2.aexe((double)GetHeight(), GetVerticalDpi());
    }

    /// <summary>
    /// The left and top offsets are dropped.
    /// </summary>
    public Size ToSize()
    {
        return new Size(m_width, m_height);
    }
}
