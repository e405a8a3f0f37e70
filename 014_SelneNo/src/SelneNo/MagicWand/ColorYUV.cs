/*
 * Holds a colour as Y, U and V components, either given directly or derived from an RGB colour.
 */
using SelneNo;
using aC = SelneNo.Color;

namespace SelneNo.MagicWand;

public struct ColorYUV
{
    private readonly double y;

    private readonly double u;

    private readonly double v;

    public ColorYUV(int Y, int U, int V)
    {
        y = Y;
        u = U;
        v = V;
    }

    /// <summary>
    /// U reads the Y property, so y must be assigned first. Example: pure red (255,0,0) gives Y
    /// 76.245, U about -37.5 and V about 156.8.
    /// </summary>
    public ColorYUV(aC color)
    {
        y = 0.299 * (double)color.R + 0.587 * (double)color.G + 0.114 * (double)color.B;
        u = 0.492 * (double)((int)color.B - Y);
        v = 0.877 * (double)((int)color.R - Y);
    }

    public readonly double Y
    {
        get
        {
            return y;
        }
    }

    public readonly double U
    {
        get
        {
            return u;
        }
    }

    public readonly double V
    {
        get
        {
            return v;
        }
    }

    public override string ToString()
    {
        return $"{"(Y: "}{Y}{", U: "}{U}{", V: "}{V}{")"}";
    }
}
