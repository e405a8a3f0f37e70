/*
 * Shades a color toward black or toward white by a factor, keeping its alpha; a factor of zero
 * returns the color unchanged.
 */
using System.Diagnostics;
using System.Drawing;

internal struct ColorShade
{
    public static Color Shade(Color color, float factor)
    {
        if (factor == 0f)
        {
            return color;
        }
        float red = (float)color.R;
        float green = (float)color.G;
        float blue = (float)color.B;
        // A negative factor darkens. For example, -0.25 scales each channel by 0.75, so 200
        // becomes 150; below -1 the channels turn negative and FromArgb throws.
        if (factor < 0f)
        {
            factor = 1f + factor;
            red *= factor;
            green *= factor;
            blue *= factor;
        }
        else
        {
            // A positive factor moves each channel toward 255. For example, factor 0.5 turns 100
            // into 177.5, which the int cast truncates to 177.
            red = (255f - red) * factor + red;
            green = (255f - green) * factor + green;
            blue = (255f - blue) * factor + blue;
        }
        return Color.FromArgb((int)color.A, (int)red, (int)green, (int)blue);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float LightFactor = 0.3f;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly float DarkFactor = 0.5f;
}
