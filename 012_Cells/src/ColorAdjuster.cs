/*
 * Picks a label color from a mode and a base color. The result is a fixed color, the base itself,
 * black or white for contrast, or the base shaded darker or lighter by a factor taken from
 * ColorShader. Auto modes are first turned into a dark or light mode by the base color's
 * brightness.
 */
using System.Diagnostics;
using System.Drawing;

internal struct ColorAdjuster
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly float BlackThreshold = 0.4f;

    public static Color Adjust(LabelMode3 value, Color color)
    {
        if (value == LabelMode3.Auto || value == LabelMode3.AutoStrong)
        {
            value = ResolveAuto(color, value);
        }

        // Modes not listed below keep a factor of 0 and still go through ShadeColor.
        var factor = 0f;

        switch (value)
        {
            case LabelMode3.WindowText:
                return ColorPalette.WindowTextColor;
            case LabelMode3.Same:
                return color;
            case LabelMode3.Contrast:
                return GetContrastColor(color);
            case LabelMode3.Dark:
                factor = -ColorShader.ShadeFactor;
                break;
            case LabelMode3.DarkStrong:
                factor = -ColorShader.LightenFactor;
                break;
            case LabelMode3.Light:
                factor = ColorShader.ShadeFactor;
                break;
            case LabelMode3.LightStrong:
                factor = ColorShader.LightenFactor;
                break;
            case LabelMode3.None:
                return Color.Transparent;
        }

        return ColorShader.ShadeColor(color, factor);
    }

    private static LabelMode3 ResolveAuto(Color color, LabelMode3 value)
    {
        // GetBrightness is HSL lightness from 0 to 1. White (1.0) picks Dark, while navy 0,0,128
        // (about 0.25) picks Light.
        if (color.GetBrightness() > BlackThreshold)
        {
            return value == LabelMode3.Auto ? LabelMode3.Dark : LabelMode3.DarkStrong;
        }

        return value == LabelMode3.Auto ? LabelMode3.Light : LabelMode3.LightStrong;
    }

    private static Color GetContrastColor(Color value)
    {
        // Uses the same 0.4 cut as ResolveAuto: bright colors get black and dark ones get white.
        if (value.GetBrightness() > BlackThreshold)
        {
            return Color.Black;
        }
        else
        {
            return Color.White;
        }
    }
}
